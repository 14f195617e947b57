/*
 * Plays the common button-click sound through the SaveManager singleton's sound manager whenever
 * this GameObject's Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSE : MonoBehaviour
{
    Button btn;

    void Awake()
    {
        this.btn = this.GetComponent<Button>();

        this.btn.onClick.AddListener(Onclick);
    }

    void Onclick()
    {
        SaveManager.Instance._soundManager.PlayCommonSE(SoundManager.CommonSEType.ButtonClick);
    }
}
