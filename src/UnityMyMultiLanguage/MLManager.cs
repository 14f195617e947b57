/*
 * Singleton that owns the loader and the current language's text, image and font sets. Init must
 * run once before _Instance is used; LoadLanguage then replaces all three sets, either by list
 * index or by language name with a fallback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityMyMultiLanguage
{
    public class MLManager
    {
        public static MLManager _Instance = null;

        private MLLoader _loader;

        private MLTexts _datasText;
        private MLImages _datasImage;
        private MLFonts _dataFont;

        private string _language;

        private MLManager()
        {
        }

        public MLTexts Texts { get { return _datasText; } }
        public MLImages Images { get { return _datasImage; } }
        public MLFonts Fonts { get { return _dataFont; } }
        public string Language { get { return _language; } }

        public List<string> GetLanguagesType() { return _loader.GetLanguagesKeyword(); }

        public void LoadLanguage(int index)
        {
            // An out-of-range index throws here, before any set is replaced.
            _language = _loader.GetLanguagesPathKeyword()[index];
            _datasText = new MLTexts(_loader, index);
            _datasImage = new MLImages(_loader, index);
            _dataFont = new MLFonts(_loader, index);
        }

        /* 찾아서 있으면 넣기 & 없으면 영어로 설정하기 */
        public void LoadLanguage(string name)
        {
            // 디바이스 언어가 Chinese 인 경우
            // Chinese 대신 -> Hong Kong (홍콩), Taiwan (대만) 용 ChineseTraditional 로 설정되도록 변경
            // Simplified Chinese (간체중국어 - 중국, 싱가포르) 는 미지원
            _language = name;
            // Only the name used for the lookup changes; _language keeps the original name until a
            // load succeeds and sets the folder name.
            if(name == "Chinese")
            {
                name = "ChineseTraditional";
                Debug.Log("-> Found \"Chinese\" Keyword. Convert to \"ChineseTraditional\" Language.");
            }

            // Any exception below, including a missing English fallback or a bad data file, is
            // only logged and not rethrown.
            try
            {
                int index = FindLanguageIndex(name);
                // An unsupported name such as German falls back to English.
                if (index == -1)
                {
                    Debug.LogWarning(string.Format("-> \"{0}\" Language Support Not Found !", name));
                    index = FindLanguageIndex("English");
                    if (index == -1)
                    {
                        throw new System.Exception("-> \"English\" Language Support Not Found !");
                    }
                }

                LoadLanguage(index);
            }
            catch(System.Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        public static void Init()
        {
            // Later calls do nothing, so the loader reads its files only once.
            if(_Instance == null)
            {
                _Instance = new MLManager();
                _Instance._loader = new MLLoader();
                Debug.Log("-> My Multi-Language Ready !!");
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against the folder names; returns the first match or -1.
        /// </summary>
        private int FindLanguageIndex(string name)
        { 
            List<string> pathKeywords = _loader.GetLanguagesPathKeyword();
            for(int i = 0; i < pathKeywords.Count; i++)
            {
                if(pathKeywords[i] == name)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
