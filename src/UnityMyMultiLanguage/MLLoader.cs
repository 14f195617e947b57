/*
 * Reads the language data text files from Resources. The constructor loads the list of language
 * folder names and, from each folder's keyword file, a display name, keeping both lists in the
 * same order; the Get...Data methods then read one folder's text, image or font list by that
 * index. Each file is split into non-empty lines, and spaces are trimmed by
 * ClearLanguageDataInvalidSpace before use.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;

namespace UnityMyMultiLanguage
{
    public class MLLoader
    {
        private List<string> _pathKeyword;
        private List<string> _keyword;

        public MLLoader()
        {
            SetLanguageKey();
        }

        private void SetLanguageKey()
        {
            TextAsset text = Resources.Load<TextAsset>(MLDefinition.basePathSimple + MLDefinition.pathKeywordFileName);
            // A missing file makes Resources.Load return null, and this line then throws.
            _pathKeyword = SerializeData(text.text);

            _keyword = new List<string>();
            foreach (string item in _pathKeyword)
            {
                text = Resources.Load<TextAsset>(MLDefinition.basePathSimple + "/" + item + MLDefinition.keywordFileName);
                string[] splitText = text.text.Split(MLDefinition.mlSplitPatterns, StringSplitOptions.RemoveEmptyEntries);
                // Only the first non-empty line of each keyword file is used as the display name.
                _keyword.Add(splitText[0]);
            }
        }

        public List<string> GetLanguagesPathKeyword() { return _pathKeyword; }
        public List<string> GetLanguagesKeyword() { return _keyword; }

        public Dictionary<string, string> GetLanguageTextData(int languageIndex)
        {
            TextAsset text = Resources.Load<TextAsset>(MLDefinition.basePathSimple + "/" + _pathKeyword[languageIndex] + MLDefinition.languageTextFileName);
            List<string> texts = SerializeData(text.text);

            Dictionary<string, string> dataDic = new Dictionary<string, string>();
            foreach (string item in texts)
            {
                // Lines containing a bracket or // are skipped entirely, so a value can't contain
                // them.
                if (item.Contains("[") || item.Contains("]") || item.Contains("//") || item.Contains("\n") || item.Contains("\r\n"))
                    continue;

                // Only the first two parts are used, key then value, so text after a second = is
                // dropped, and a line with nothing after = throws.
                string[] splitText = ClearLanguageDataInvalidSpace(item).Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                // A literal backslash-n in the file becomes a real line break; a repeated key
                // throws.
                dataDic.Add(splitText[0], splitText[1].Replace("\\n","\n"));
            }

            return dataDic;
        }

        public Dictionary<string, string> GetLanguageImageData(int languageIndex)
        {
            TextAsset text = Resources.Load<TextAsset>(MLDefinition.basePathSimple + "/" + _pathKeyword[languageIndex] + MLDefinition.languageImageFileName);
            List<string> texts = SerializeData(text.text);

            Dictionary<string, string> dataDic = new Dictionary<string, string>();
            foreach (string item in texts)
            {
                if (item.Contains("\n") || item.Contains("\r\n") || item.Contains("//"))
                    continue;

                string splitText = ClearLanguageDataInvalidSpace(item);
                // Each image name maps to itself; a repeated name throws.
                dataDic.Add(splitText, splitText);
            }

            return dataDic;
        }

        public List<string> GetLanguageFontData(int languageIndex)
        {
            TextAsset text = Resources.Load<TextAsset>(MLDefinition.basePathSimple + "/" + _pathKeyword[languageIndex] + "/" + MLDefinition.basePathFontSimple + MLDefinition.languageFontFileName);
            List<string> texts = SerializeData(text.text);

            List<string> dataDic = new List<string>();
            foreach (string item in texts)
            {
                if (item.Contains("\n") || item.Contains("\r\n") || item.Contains("//"))
                    continue;

                string splitText = ClearLanguageDataInvalidSpace(item);
                dataDic.Add(splitText);
            }

            return dataDic;
        }

        private List<string> SerializeData(string text)
        {
            string[] splitText = text.Split(MLDefinition.mlSplitPatterns, StringSplitOptions.RemoveEmptyEntries);
            return new List<string>(splitText);
        }

        // ## Remove space between "=" left.
        private string ClearLanguageDataInvalidSpace(string item)
        {
            // Removes every space before the first =, then the spaces right after it, stopping at
            // the next other character: 'TITLE = Hello World' becomes 'TITLE=Hello World'. With no
            // =, all spaces go, so 'My Font-Bold' becomes 'MyFont-Bold'.
            bool isWait = true;
            int count = 0;
            StringBuilder stringBuilder = new StringBuilder(item);
            for (int i = 0; i < item.Length; i++)
            {
                if (item[i] != ' ' && isWait == false)
                    break;

                if (item[i] == ' ')
                {
                    // Subtracting count maps the original index into the builder, which is shorter
                    // by the spaces already removed.
                    stringBuilder.Remove(i - count, 1);
                    count++;
                }
                else if (item[i] == '=')
                {
                    isWait = false;
                }
            }
            return stringBuilder.ToString();
        }
    }
}
