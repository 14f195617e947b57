/*
 * Holds one language's image names and loads textures or sprites by key from that language's
 * Images resource folder.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityMyMultiLanguage
{
    public class MLImages
    {
        private readonly Dictionary<string, string> _data;

        public MLImages(MLLoader loader, int languageIndex)
        {
            _data = loader.GetLanguageImageData(languageIndex);
        }

        /// <summary>
        /// Throw when the name is missing from the image list.
        /// </summary>
        public string Test1 { get { return _data["Test1"]; } }
        public string Test2 { get { return _data["Test2"]; } }

        public Texture2D GetTexture2d(string key)
        {
            // Uses the manager's current language, not the constructor's index: key Logo with
            // language Korean loads UnityMyMultiLanguage/Korean/Images/Logo.
            string path = MLDefinition.basePathSimple + "/" + MLManager._Instance.Language + "/" + MLDefinition.basePathImageSimple + "/" + key;
            return Resources.Load<Texture2D>(path);
        }

        public Sprite GetSprite(string key)
        {
            string path = MLDefinition.basePathSimple + "/" + MLManager._Instance.Language + "/" + MLDefinition.basePathImageSimple + "/" + key;
            return Resources.Load<Sprite>(path);
        }
    }
}
