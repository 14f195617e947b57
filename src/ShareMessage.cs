using System;
using UnityEngine;
using UnityMyMultiLanguage;

/// <summary>
/// Opens a tweet with the localized result text of the current stage.
/// </summary>
public class ShareMessage : MonoBehaviour
{
    const string TwitterUrl = "https://twitter.com/intent/tweet?text=";

    public void ShareToTwitter(bool isClear)
    {
        string format = isClear
            ? MLManager._Instance.Texts.SHARETEXT_TWITTER_STAGE_CLEAR
            : MLManager._Instance.Texts.SHARETEXT_TWITTER_STAGE_OVER;
        // The texts hold {0} for the 1-based stage number.
        string text = string.Format(format, PlayerPrefs.GetInt("StageIndex"));
        Application.OpenURL(TwitterUrl + Uri.EscapeDataString(text));
    }
}
