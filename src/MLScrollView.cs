/*
 * Fills a toggle group with one toggle per available language, applies the checked language and
 * loads a scene on button press, and shows or hides the list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityMyMultiLanguage;

public class MLScrollView : MonoBehaviour
{
    public GameObject _scrollView;
    public CustomToggle _languageTogglePrefab;
    public CustomToggleGroup _customToggleGroup;

    public int _loadSceneIndex = 0;

    private void Start()
    {
        MLManager.Init();

        var keywords = MLManager._Instance.GetLanguagesType();
        // Toggles are added in the manager's language list order, so a toggle's group index equals
        // the language index that LoadLanguage expects.
        foreach (var item in keywords)
        {
            CustomToggle toggle = Instantiate(_languageTogglePrefab);
            _customToggleGroup.Add(toggle);
            toggle._label.text = item;
        }
        _customToggleGroup.Select(0);
    }

    public void OnSetLanguageButtonClick()
    {
        MLManager._Instance.LoadLanguage(_customToggleGroup.GetActiveIndex());
        SceneManager.LoadScene(_loadSceneIndex);
    }

    public void ShowHideScrollView()
    {
        bool isOn = _scrollView.activeInHierarchy;
        _scrollView.SetActive(!isOn);
    }
}
