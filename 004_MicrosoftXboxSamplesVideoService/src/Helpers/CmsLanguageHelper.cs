using Microsoft.Xbox.Samples.Video.Common.Resources;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Helpers
{
    /// <summary>
    /// This class is to turn the language of a media content into a human readable string that's localized.
    /// </summary>
    public static class CmsLanguageHelper
    {
        /// <summary>
        /// Builds the key as "LANGUAGE_" plus the upper-cased code, so "en" looks up "LANGUAGE_EN";
        /// a missing or empty entry falls back to the literal "Other".
        /// </summary>
        public static string GetDescriptiveLanguageTextFromCode(string code)
        {
            const string other = "Other";
            var text = other;
            var language = Localization.GetByLocalizationKey(("language_" + code).ToUpperInvariant());

            if (string.IsNullOrEmpty(language) == false)
            {
                text = language;
            }

            return text;
        }
    }
}
