/*
 * Resource paths, file names and line separators used to find and parse the multi-language data
 * files.
 */
namespace UnityMyMultiLanguage
{
    public static class MLDefinition
    {
        public const string basePath = "/Resources/UnityMyMultiLanguage";
        /// <summary>
        /// The Simple forms have no leading slash because Resources.Load paths are relative to a
        /// Resources folder.
        /// </summary>
        public const string basePathSimple = "UnityMyMultiLanguage";
        public const string basePathImageSimple = "Images";
        public const string basePathFontSimple = "Fonts";

        public const string basePathMLText = "/UnityMyMultiLanguage/Scripts/Main/MLTexts.cs";
        public const string basePathMLImage = "/UnityMyMultiLanguage/Scripts/Main/MLImages.cs";

        public const string languageTextFileName = "/LanguageText";
        public const string languageImageFileName = "/LanguageImage";
        public const string languageFontFileName = "/LanguageFont";
        public const string pathKeywordFileName = "/LanguagesPathKeyword";
        public const string keywordFileName = "/LanguageKeyword";

        public const string fileTextType = ".txt";

        /// <summary>
        /// Both LF and CRLF endings are listed, so split lines carry no trailing carriage return.
        /// </summary>
        public static readonly string[] mlSplitPatterns = { "\n", "\r\n" };
    }
}
