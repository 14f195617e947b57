/*
 * Loads up to three font styles for one language, choosing each font file by whether its listed
 * name contains -Normal, -Bold or -Italic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityMyMultiLanguage
{
    public class MLFonts
    {
        private Font _fontNormal;
        private Font _fontBold;
        private Font _fontItalic;

        public MLFonts(MLLoader loader, int languageIndex)
        {
            List<string> datas = loader.GetLanguageFontData(languageIndex);

            foreach(string item in datas)
            {
                // Checks run in this order, so a name matching several styles is used only for the
                // first one; a later entry of the same style replaces an earlier one, and
                // unmatched names are ignored.
                if (item.Contains("-Normal"))
                {
                    _fontNormal = Resources.Load<Font>(MLDefinition.basePathSimple + "/" + loader.GetLanguagesPathKeyword()[languageIndex] + "/Fonts/" + item);
                }
                else if (item.Contains("-Bold"))
                {
                    _fontBold = Resources.Load<Font>(MLDefinition.basePathSimple + "/" + loader.GetLanguagesPathKeyword()[languageIndex] + "/Fonts/" + item);
                }
                else if (item.Contains("-Italic"))
                {
                    _fontItalic = Resources.Load<Font>(MLDefinition.basePathSimple + "/" + loader.GetLanguagesPathKeyword()[languageIndex] + "/Fonts/" + item);
                }
            }
        }

        /// <summary>
        /// A style that isn't listed, or whose file isn't found, stays null.
        /// </summary>
        public Font FontNormal { get { return _fontNormal; } }
        public Font FontBold { get { return _fontBold; } }
        public Font FontItalic { get { return _fontItalic; } }
    }
}
