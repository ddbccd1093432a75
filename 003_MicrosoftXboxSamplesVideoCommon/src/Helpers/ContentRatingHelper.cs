/*
 * Converts between rating labels and integer pairs of level and type. GetSematicRatingValue turns
 * a system, type and level into a label, and GetRatingIntegerFromDalradexRatingString parses a
 * label back into a level and type. Both methods are static and share no state. For example,
 * "PG-13" parses to level 4 and type 1, and passing system 0 with that pair gives "PG-13" back.
 */
namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    using System;

    using Microsoft.Xbox.Samples.Video.Common.Resources;

    /// <summary>
    /// Content Rating Helper.
    /// </summary>
    public class ContentRatingHelper
    {
        /// <summary>
        /// Gets the semantic rating value.
        /// </summary>
        /// <param name="ratingSystemType">Type of the rating system.</param>
        /// <param name="ratingSystem">The rating system.</param>
        /// <param name="ratingLevel">The rating level.</param>
        /// <returns>Text rating</returns>
        public static string GetSematicRatingValue(int ratingSystemType, int ratingSystem ,int ratingLevel)
        {
            // Check if rating is unrated
            if (ratingLevel == 255)
            {
                // Level 255 is checked before system and type, so it returns the localized text
                // for any system or type value.
                return Localization.GetByLocalizationKey("FamilySettingsAllAllowed");
            }

            // Check if rating system is certified content rating
            if (ratingSystem == 0)
            {
                // Labels are produced only when ratingSystem is 0; any other system skips the
                // switch and falls through to the empty string.
                switch (ratingSystemType)
                {
                    // if rating system type is TV?
                    case 2:
                        // Type 2 labels exist only for the even levels 0 through 12. An odd level,
                        // such as 5, matches no branch, reaches the break and returns an empty
                        // string.
                        if (ratingLevel == 0)
                        {
                            return "TV-Y"; // TV_Y
                        }
                        else if (ratingLevel == 2)
                        {
                            return "TV-Y7"; // TV_Y7
                        }
                        else if (ratingLevel == 4)
                        {
                            return "TV-Y7FV"; // TV-Y7FV
                        }
                        else if (ratingLevel == 6)
                        {
                            return "TV-G"; // TV_G
                        }
                        else if (ratingLevel == 8)
                        {
                            return "TV-PG"; // TV_PG
                        }
                        else if (ratingLevel == 10)
                        {
                            return "TV-14"; // TV_14
                        }
                        else if (ratingLevel == 12)
                        {
                            return "TV-MATURE"; // TV_MATURE
                        }

                        // The break leaves the switch and goes on to the shared empty-string
                        // return.
                        break;

                    // if rating system type is Regular?
                    case 1:
                        // Type 1 uses levels 1, 3, 4, 6 and 7. Level 4 is "PG-13" here but
                        // "TV-Y7FV" under type 2, so a level means nothing without its type.
                        if (ratingLevel == 1)
                        {
                            return "G"; // G
                        }
                        else if (ratingLevel == 3)
                        {
                            return "PG"; // PG
                        }
                        else if (ratingLevel == 4)
                        {
                            return "PG-13"; // PG_13
                        }
                        else if (ratingLevel == 6)
                        {
                            return "R"; // R
                        }
                        else if (ratingLevel == 7)
                        {
                            return "NC-17"; // NC_17
                        }

                        break;
                }
            }

            // Callers get an empty string, not null, for every unmatched combination.
            return string.Empty;
        }

        /// <summary>
        /// Gets the rating integers from a rating string.
        /// </summary>
        /// <param name="rating">The rating.</param>
        /// <param name="ratingLevel">The rating level.</param>
        /// <param name="ratingType">Type of the rating.</param>
        public static void GetRatingIntegerFromDalradexRatingString(string rating, out int ratingLevel, out int ratingType)
        {
            // Null or empty input becomes an empty string and lands in the default case. Other
            // input is upper-cased and trimmed, so " pg-13 " matches "PG-13".
            string ratingValue = (string.IsNullOrEmpty(rating)) ? string.Empty : rating.ToUpperInvariant().Trim();
            // Every case assigns both out parameters, which the compiler requires before the
            // method returns.
            switch (ratingValue)
            {
                case "TV-Y":
                    ratingLevel = 0;
                    ratingType = 2;
                    break;
                case "TV-Y7":
                    ratingLevel = 2;
                    ratingType = 2;
                    break;
                // GetSematicRatingValue writes this rating and TV-MATURE, so both are read back.
                case "TV-Y7FV":
                    ratingLevel = 4;
                    ratingType = 2;
                    break;
                case "TV-G":
                    ratingLevel = 6;
                    ratingType = 2;
                    break;
                case "TV-PG":
                    ratingLevel = 8;
                    ratingType = 2;
                    break;
                case "TV-14":
                    ratingLevel = 10;
                    ratingType = 2;
                    break;
                // All three spellings map to level 12 and type 2, which GetSematicRatingValue
                // writes as "TV-MATURE". Because of this, "TV-MA" does not come back unchanged.
                case "TV_MA":
                case "TV-MA":
                case "TV-MATURE":
                    ratingLevel = 12;
                    ratingType = 2;
                    break;
                case "G":
                    ratingLevel = 1;
                    ratingType = 1;
                    break;
                case "PG":
                    ratingLevel = 3;
                    ratingType = 1;
                    break;
                case "PG-13":
                    ratingLevel = 4;
                    ratingType = 1;
                    break;
                case "R":
                    ratingLevel = 6;
                    ratingType = 1;
                    break;
                // "X" shares level 7 with "NC-17" and is written back as "NC-17".
                case "NC-17":
                case "X":
                    ratingLevel = 7;
                    ratingType = 1;
                    break;
                case "NR":
                case "NA":
                case "EC":
                case "E":
                case "E10+":
                case "T":
                case "M":
                case "AO":
                case "RP":
                    // valid ratings for games, but not movies
                    ratingLevel = -1;
                    // These labels give the same -1 pair as the default case, so callers cannot
                    // tell a listed label from unknown text.
                    ratingType = -1;
                    break;
                default:
                    // Unmatched text yields -1 for both values. Passing type -1 with system 0 to
                    // GetSematicRatingValue matches no case and returns an empty string.
                    ratingLevel = -1;
                    ratingType = -1;
                    break;
            }
        }
    }
}
