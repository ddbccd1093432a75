namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    using Microsoft.Xbox.Samples.Video.Common.Resources;

    /// <summary>
    /// Count extensions class.
    /// </summary>
    public static class CountHelper
    {
        /// <summary>
        /// To the localized count string.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns>
        /// A string representing the count pluralized according to the count.
        /// </returns>
        public static string ToFormattedItemString(this int count)
        {
            // Only exactly 1 is singular; 0 and negatives use "Items".
            string itemKey = count == 1 ? "Item" : "Items";
            // The number uses the current culture and a fixed "count word" order regardless of
            // language.
            return string.Format("{0} {1}", count, Localization.GetByLocalizationKey(itemKey));
        }
    }
}
