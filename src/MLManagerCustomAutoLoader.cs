/*
 * On Awake, prepares the language manager and loads the language at a fixed position in its list.
 */
using UnityEngine;
using UnityMyMultiLanguage;

public class MLManagerCustomAutoLoader : MonoBehaviour
{
    // ## 게임 첫 실행 시 기본값 설정.
    public int _autoLoadLanguageIndex = 0;

    private void Awake()
    {
        MLManager.Init();
        MLManager._Instance.LoadLanguage(_autoLoadLanguageIndex);
        Debug.Log("My Multi-Language Auto loaded !!");
    }
}
