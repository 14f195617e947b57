/*
 * Holds one language's key-to-text map and exposes it through named properties and substring-based
 * groups. Each property throws when its key is missing, so every language's text file must define
 * all of them with exactly this casing. A new instance is built on each language load, so the
 * group cache never mixes languages.
 */
using System;
using System.Collections.Generic;

namespace UnityMyMultiLanguage
{
    public class MLTexts
    {
        private readonly Dictionary<string, string> _data;
        // ## Button, Image, UI -> 텍스트 그룹화하여 한꺼번에 삽입. 코드 내에서 그루핑.. 
        private Dictionary<string, List<string>> _datasTextGroup = new Dictionary<string, List<string>>();

        public MLTexts(MLLoader loader, int languageIndex)
        {
            // Parsing happens here once; each property below is a plain dictionary lookup.
            _data = loader.GetLanguageTextData(languageIndex);
        }

        // 코드로 그룹화
        public List<string> GetTextsGroup(string headString)
        {
            List<string> items = null;

            // Groups are built once per headString and cached; later calls return the same list
            // object, so a caller's changes to it persist.
            if (_datasTextGroup.ContainsKey(headString))
            {
                items = _datasTextGroup[headString];
            }
            else
            {
                items = new List<string>();
                foreach (var item in _data)
                {
                    // Matches anywhere in the key, not just at the start: RULE_TITLE_1 also picks
                    // up a key RULE_TITLE_10, and an empty headString matches every entry.
                    if (item.Key.Contains(headString))
                        items.Add(item.Value);
                }

                _datasTextGroup.Add(headString, items);
            }

            return items; 
        }

        /// <summary>
        /// Seven numbered rule titles, each looked up by its exact key name.
        /// </summary>
        public string RULE_TITLE_1 { get { return _data["RULE_TITLE_1"]; } }
        public string RULE_TITLE_2 { get { return _data["RULE_TITLE_2"]; } }
        public string RULE_TITLE_3 { get { return _data["RULE_TITLE_3"]; } }
        public string RULE_TITLE_4 { get { return _data["RULE_TITLE_4"]; } }
        public string RULE_TITLE_5 { get { return _data["RULE_TITLE_5"]; } }
        public string RULE_TITLE_6 { get { return _data["RULE_TITLE_6"]; } }
        public string RULE_TITLE_7 { get { return _data["RULE_TITLE_7"]; } }

        /// <summary>
        /// Descriptions use the same numbering, 1 to 7.
        /// </summary>
        public string RULE_DESCRIPTION_1 { get { return _data["RULE_DESCRIPTION_1"]; } }
        public string RULE_DESCRIPTION_2 { get { return _data["RULE_DESCRIPTION_2"]; } }
        public string RULE_DESCRIPTION_3 { get { return _data["RULE_DESCRIPTION_3"]; } }
        public string RULE_DESCRIPTION_4 { get { return _data["RULE_DESCRIPTION_4"]; } }
        public string RULE_DESCRIPTION_5 { get { return _data["RULE_DESCRIPTION_5"]; } }
        public string RULE_DESCRIPTION_6 { get { return _data["RULE_DESCRIPTION_6"]; } }
        public string RULE_DESCRIPTION_7 { get { return _data["RULE_DESCRIPTION_7"]; } }

        public string GAMEOVER_RUNKING_TEXT { get { return _data["GAMEOVER_RUNKING_TEXT"]; } }

        public string REVIEW_POPUP1_TEXT { get { return _data["REVIEW_POPUP1_TEXT"]; } }
        public string REVIEW_POPUP1_YES { get { return _data["REVIEW_POPUP1_YES"]; } }
        public string REVIEW_POPUP1_ALRIGHT { get { return _data["REVIEW_POPUP1_ALRIGHT"]; } }
        public string REVIEW_POPUP1_NO { get { return _data["REVIEW_POPUP1_NO"]; } }

        public string REVIEW_POPUP2_TEXT { get { return _data["REVIEW_POPUP2_TEXT"]; } }
        public string REVIEW_POPUP2_YES { get { return _data["REVIEW_POPUP2_YES"]; } }
        public string REVIEW_POPUP2_NO { get { return _data["REVIEW_POPUP2_NO"]; } }

        public string REVIEW_POPUP3_TEXT { get { return _data["REVIEW_POPUP3_TEXT"]; } }
        /// <summary>
        /// Key casing differs from its neighbours here; the lookup is case-sensitive, so the file
        /// must use REVIEW_POPUP3_Yes.
        /// </summary>
        public string REVIEW_POPUP3_Yes { get { return _data["REVIEW_POPUP3_Yes"]; } }
        public string REVIEW_POPUP3_NO { get { return _data["REVIEW_POPUP3_NO"]; } }

        /// <summary>
        /// Share texts are stored per language like every other entry.
        /// </summary>
        public string SHARETEXT_TWITTER_STAGE_CLEAR { get { return _data["SHARETEXT_TWITTER_STAGE_CLEAR"]; } }
        public string SHARETEXT_TWITTER_STAGE_OVER { get { return _data["SHARETEXT_TWITTER_STAGE_OVER"]; } }
        public string SHARETEXT_TWITTER_MARATHON { get { return _data["SHARETEXT_TWITTER_MARATHON"]; } }

        public string GOOGLE_FORM { get { return _data["GOOGLE_FORM"]; } }

        /// <summary>
        /// These ad entries are read from the language file too, so each language's file carries
        /// its own copy.
        /// </summary>
        public string AD_ANDROID_FOOT_BANNER { get { return _data["AD_ANDROID_FOOT_BANNER"]; } }
        public string AD_ANDROID_RETANGLE_BANNER { get { return _data["AD_ANDROID_RETANGLE_BANNER"]; } }
        public string AD_ANDROID_UNITY_GAME_ID { get { return _data["AD_ANDROID_UNITY_GAME_ID"]; } }

        public string AD_IOS_FOOT_BANNER { get { return _data["AD_IOS_FOOT_BANNER"]; } }
        public string AD_IOS_RETANGLE_BANNER { get { return _data["AD_IOS_RETANGLE_BANNER"]; } }
        public string AD_IOS_UNITY_GAME_ID { get { return _data["AD_IOS_UNITY_GAME_ID"]; } }
    }
}
