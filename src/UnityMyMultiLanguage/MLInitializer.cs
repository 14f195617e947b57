/*
 * On Awake, if no language manager exists yet, creates it and loads the language named after the
 * device's system language.
 */
using UnityEngine;

namespace UnityMyMultiLanguage
{
    public class MLInitializer : MonoBehaviour
    {
        private void Awake()
        {
            if (MLManager._Instance == null)
            {
                Debug.Log("-> ML Init Start !");
                MLManager.Init();
                MLManager._Instance.LoadLanguage(Application.systemLanguage.ToString());
                Debug.Log("-> ML Init Ready !");
            }
        }
    }
}
