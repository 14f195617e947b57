using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage button of the stage menu.
/// </summary>
public class StageObject : MonoBehaviour
{
    public Button m_StageButton;
    public Text m_StageText;
    public GameObject m_LockObject;

    private int _stageIndex;

    /// <summary>
    /// 1-based stage number, shown on the button.
    /// </summary>
    public int m_StageIndex
    {
        get { return _stageIndex; }
        set
        {
            _stageIndex = value;
            m_StageText.text = value.ToString();
        }
    }

    void Awake()
    {
        m_StageButton.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// A locked stage shows the lock and its button takes no clicks.
    /// </summary>
    public void SetStageState(StageStateType state)
    {
        m_LockObject.SetActive(state == StageStateType.Lock);
        m_StageButton.interactable = state == StageStateType.Open;
    }

    void OnClick()
    {
        // GameManager reads the stage to play from here.
        PlayerPrefs.SetInt("StageIndex", m_StageIndex);
        SceneManagerSE.instance.LoadScene(SceneManagerSE.Scene.Game);
    }
}
