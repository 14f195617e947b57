/*
 * On start, loads the scene that follows this one in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityMyMultiLanguage;

public class MLDemoInit : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
