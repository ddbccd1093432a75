/*
 * Defines the filter choices (movies, TV or both) and the sort orders for CMS results.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Cms.Helpers
{
    using Microsoft.Xbox.Samples.Video.Services.Cms.Models;

    public enum CmsResultsFilter
    {
        MovieAndTV = 0,
        Movie,
        TV
    }

    public enum CmsResultsSort
    {
        Alphabetic = 0,
        Popularity,
        Released
    }
}
