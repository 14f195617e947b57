/*
 * Toggles the shared sound manager's mute state when this GameObject's Button is clicked. It keeps
 * the button image on the off icon while muted and on the on icon otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.Button))]
public class MuteButton : MonoBehaviour
{
    Button btn;
    /// <summary>
    /// 音がなってるときのアイコン
    /// </summary>
    public Sprite _soundOn;
    /// <summary>
    ///音がなってないときのアイコン
    /// </summary>
    public Sprite _soundOff;

    void Awake()
    {
        this.btn = this.GetComponent<Button>();

        this.btn.onClick.AddListener(Onclick);
    }

    /// <summary>
    /// Sets the starting icon from the current mute state; after that, each click updates it.
    /// </summary>
    void Start()
    {
        btn.image.sprite = SaveManager.Instance._soundManager.isMute ? _soundOff : _soundOn;
    }

    void Onclick()
    {
        SaveManager.Instance._soundManager.ToggleMute();
        // Reads isMute after the toggle, so the icon shows the new state.
        btn.image.sprite = SaveManager.Instance._soundManager.isMute ? _soundOff : _soundOn;
    }
}
