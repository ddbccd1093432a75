/*
 * Maps CMS parental rating strings to integer levels. Each input is upper-cased and trimmed first,
 * so " pg13 " matches "PG13". "URN:USA" counts as the TV system and "URN:MPAA" as the movie
 * system. The system only changes the result for G and PG, and anything unrecognized gives -1.
 */
using System;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Helpers
{
    public static class CmsParentalRatingAdapter
    {
        private const string UrnUsa = "URN:USA";
        private const string UrnMpaa = "URN:MPAA";

        /// <summary>
        /// Returns 0 for either known system and -1 otherwise; for example, " urn:mpaa " normalizes
        /// to "URN:MPAA" and gives 0. A null ratingSystem throws here, unlike in AdaptRating.
        /// </summary>
        public static int AdaptRatingSystem(string ratingSystem)
        {
            string test = ratingSystem.ToUpperInvariant().Trim();

            if (IsTv(test) || IsMovie(test))
            {
                return 0;
            }

            return -1;
        }

        public static int AdaptRating(string rating, string ratingSystem)
        {
            string test = rating.ToUpperInvariant().Trim();
            // A null system becomes empty, which IsTv rejects, so G and PG then fall through to
            // their non-TV values.
            string system = ratingSystem != null ? ratingSystem.ToUpperInvariant().Trim() : string.Empty;

            // Universal TV ratings.
            if (test == "Y")
            {
                return 0;
            }

            if (test == "Y7")
            {
                return 2;
            }

            if (test == "Y7FV")
            {
                return 4;
            }

            if (test == "14")
            {
                return 10;
            }

            if (test == "MATURE")
            {
                return 12;
            }

            // Universal movie ratings.
            if (test == "PG13")
            {
                return 4;
            }

            if (test == "R")
            {
                return 6;
            }

            if (test == "NC17")
            {
                return 7;
            }

            // Universal TV and movie ratings.
            if (test == "G")
            {
                // The same rating "G" gives 6 under "URN:USA" and 1 under any other system,
                // including "URN:MPAA" or null.
                if (IsTv(system))
                {
                    return 6;
                }
                else
                {
                    return 1;
                }
            }

            if (test == "PG")
            {
                if (IsTv(system))
                {
                    return 8;
                }
                else
                {
                    return 3;
                }
            }

            // Any rating not listed above returns -1, including a string that is empty after
            // trimming.
            return -1;
        }

        private static bool IsTv(string val)
        {
            return val == UrnUsa;
        }

        private static bool IsMovie(string val)
        {
            return val == UrnMpaa;
        }
    }
}
