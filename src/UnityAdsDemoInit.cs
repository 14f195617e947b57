/*
 * Starts Unity Ads, then loads the scene that follows the current one in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityMyUnityAds;

public class UnityAdsDemoInit : MonoBehaviour
{
    private void Start()
    {
        // ## iOS & Android Game ID: 웹에서 생성
        UnityAdsManager.Init("YOUR_UNITY_GAME_ID", "YOUR_UNITY_GAME_ID");

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
