/*
 * Keeps one instance alive across scene loads and switches scenes by the name of a Scene enum
 * value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagerSE : MonoBehaviour
{
    public enum Scene
    {
        Home,       // ホーム画面
        StageMenu,  // ステージ選択
        Game,       // ゲーム場面
    }
    public static SceneManagerSE instance { get; private set; }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }
    /// <summary>
    /// 指定した名前でシーンを読み込む
    /// </summary>
    /// <param name="sceneState"></param>
    public void LoadScene(Scene sceneState)
    {
        // The enum name is the scene name, so Scene.StageMenu loads "StageMenu", and renaming a
        // member needs a matching scene.
        SceneManager.LoadScene(sceneState.ToString());
    }
}
