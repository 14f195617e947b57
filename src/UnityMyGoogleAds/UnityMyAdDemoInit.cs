/*
 * Initializes ad services in Awake, which runs before Start, then moves on to the next scene in
 * build order.
 */
using GoogleMobileAds.Api.Mediation.AppLovin;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityMyGoogleAds
{
    public class UnityMyAdDemoInit : MonoBehaviour
    {
        private void Awake()
        {
            AdMobManager.Init();
            AppLovin.Initialize();
        }

        private void Start()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
