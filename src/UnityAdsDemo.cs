/*
 * Requests a video ad on start and shows one of three objects for a finished, skipped or failed
 * result; Reset hides them again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityMyUnityAds;

public class UnityAdsDemo : MonoBehaviour
{
    public GameObject Finish;
    public GameObject Skip;
    public GameObject Fail;

    private void Start()
    {
        // If the ad isn't ready yet, the failure object appears at once.
        OnSkipAdClick();
    }

    public void AdsFinishSusses()
    {
        Finish.SetActive(true);
    }

    public void AdsSkipHandle()
    {
        Skip.SetActive(true);
    }

    public void AdsFailHandle()
    {
        Fail.SetActive(true);
    }

    /// <summary>
    /// Unity also calls this in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        Finish.SetActive(false);
        Skip.SetActive(false);
        Fail.SetActive(false);
    }

    public void OnSkipAdClick()
    {
        UnityAdsManager.ShowAd(UnityAdsManager.ZoneId.video, AdsFinishSusses, AdsSkipHandle, AdsFailHandle);
    }

    public void OnNoSkipAdClick()
    {
        UnityAdsManager.ShowAd(UnityAdsManager.ZoneId.rewardedVideo, AdsFinishSusses, AdsSkipHandle, AdsFailHandle);
    }
}
