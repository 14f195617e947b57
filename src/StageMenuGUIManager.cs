/*
 * Fills the stage-select list on Start: loads saved progress, or an all-open set when
 * SaveManager's debug flag is on, then clones one menu entry per stage file name, numbered from 1,
 * with that stage's saved state. When ads are allowed, only the footer banner is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityMyGoogleAds;

public class StageMenuGUIManager : MonoBehaviour {
    public GameObject m_MenuStagePrefab;
    public Transform m_MenuContent;

    private bool m_DebugMod;

    public void Start() {
        m_DebugMod = SaveManager.Instance.m_DebugMod;
        SetMenuButtoons();
        if(SaveManager.Instance.canShowAd) {
            AdMobManager.HideBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
            AdMobManager.HideBannerView(AdMobManager.BannerType.TOP_BANNER);
            AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_BANNER);
        }
    }

    public void BackHomeScene() {
        SceneManagerSE.instance.LoadScene(SceneManagerSE.Scene.Home);
    }

    private void SetMenuButtoons() {
        StageSaveDatas stageSaveDatas;
        // 각 스테이지 진행도 가져오기
        if(!m_DebugMod) {
            stageSaveDatas = StageSaveData.LoadGameData();
        } else {
            Debug.Log("Debug Mod");
            stageSaveDatas = StageSaveData.LoadOpenAllStageSaveDatas();
        }

        for(int i = 0; i < SaveManager.Instance.stageFileNames.Count; i ++) {
            // m_StageIndex는 보여지는 인덱스지 실제 인덱스는 0 베이스니까 하나 올려줌 
            var go = Instantiate(m_MenuStagePrefab, m_MenuContent, false);
            var stage = go.GetComponent<StageObject>();
            stage.m_StageIndex = i + 1;
            // StageSaveObjects must hold at least as many entries as there are stage file names.
            stage.SetStageState(stageSaveDatas.StageSaveObjects[i].stageStateType);
        }
    }
}
