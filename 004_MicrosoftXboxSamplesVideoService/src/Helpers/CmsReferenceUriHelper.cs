/*
 * Builds absolute Uri values for the reference CMS by formatting one of the configured roots in
 * CmsSettings (video, live, authorization or invoice) with a relative path and, for list queries,
 * a query string. Each root is joined directly to a path with no separator, so a root must already
 * end in '/' for the result to be well formed. Every member formats with the invariant culture and
 * passes the text to new Uri, which throws UriFormatException unless the result is a valid
 * absolute URI. List endpoints take their page size from Common.Settings.ResultsPageSize.
 * Properties build a new Uri on each read.
 */
using System;
using System.Globalization;
using Microsoft.Xbox.Samples.Video.Services.Cms;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Helpers
{
    public static class CmsReferenceUriHelper
    {
        
        public static Uri CategoriesUri
        {
            get
            {
                // With a video root R ending in '/', this yields R followed by categories.xml.
                return new Uri(String.Format(CultureInfo.InvariantCulture, "{0}categories.xml", CmsSettings.CmsReferenceAppVideoRoot));
            }
        }

        public static Uri GetCategoryContentUri(string categoryName, CmsResultsSort sort, CmsResultsFilter filter)
        {
            // The category name, sort and filter go into the string as String.Format renders them,
            // with no escaping, so a name containing '/' or '?' changes the path or the query.
            string args = String.Format(
                CultureInfo.InvariantCulture,
                "{0}VOD/category/{1}/videos.xml?sort={2}&filter={3}&resultsize={4}",
                CmsSettings.CmsReferenceAppVideoRoot,
                categoryName,
                sort,
                filter,
                Common.Settings.ResultsPageSize);
           
            return new Uri(args);
        }

        public static Uri FeaturedContentUri
        {
            get
            {
                // Featured content takes only a page size; unlike the general list, it has no sort
                // or filter.
                string args = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}VOD/featured/videos.xml?resultsize={1}",
                    CmsSettings.CmsReferenceAppVideoRoot,
                    Common.Settings.ResultsPageSize);
                 return new Uri(args);
            }
        }

        public static Uri GetContentByIdUri(int id)
        {
            string args = string.Format(
                CultureInfo.InvariantCulture,
                "{0}VOD/video/{1}.xml",
                CmsSettings.CmsReferenceAppVideoRoot,
                id);
           
            return new Uri(args);
        }

        public static Uri GetContentUri(CmsResultsSort sort, CmsResultsFilter filter)
        {
            // The two literals are joined at compile time into a single format string, so the
            // layout matches the category query without the category segment.
            string args = string.Format(
                CultureInfo.InvariantCulture,
                "{0}VOD/videos.xml?sort={1}&filter={2}" + "&resultsize={3}",
                CmsSettings.CmsReferenceAppVideoRoot,
                sort,
                filter,
                Common.Settings.ResultsPageSize);
            return new Uri(args);
        }
        
        public static Uri GetSeriesByIdUri(string seriesId)
        {
            string args = string.Format(
                CultureInfo.InvariantCulture,
                "{0}VOD/series/{1}/videos.xml",
                CmsSettings.CmsReferenceAppVideoRoot,
                seriesId
            );
            return new Uri(args);
        }
        
        public static Uri GetUserUri(string userId)
        {
            // GetUserUri and PutUserUri format the same string, so both return the same address
            // for a given userId.
            string args = string.Format(
                CultureInfo.InvariantCulture,
                "{0}user/{1}",
                CmsSettings.CmsReferenceAppVideoRoot,
                userId
            );
            return new Uri(args);
        }

        public static Uri PutUserUri(string userId)
        {
            string args = string.Format(
                CultureInfo.InvariantCulture,
                "{0}user/{1}",
                CmsSettings.CmsReferenceAppVideoRoot,
                userId);
            return new Uri(args);
        }

        public static Uri GetVideosByCastAndCrewmemberIdUri(int id)
        {
            string args = string.Format(
                CultureInfo.InvariantCulture,
                "{0}VOD/castandcrew/{1}/videos.xml?resultsize={2}",
                CmsSettings.CmsReferenceAppVideoRoot,
                id,
                Common.Settings.ResultsPageSize);            

            return new Uri(args);
        }

        public static Uri PutAssociateUserUri()
        {
            // Unlike the user lookups, this uses the authorization root, and the path has no user
            // id.
            string args = string.Format(
                CultureInfo.InvariantCulture,
                "{0}user",
                CmsSettings.CmsReferenceAppAuthorizationRoot);
            return new Uri(args);
        }

        public static Uri GetApplicationTokenUri
        {
            get
            {
                // The token address also sits under the authorization root, not the video root.
                string args = string.Format(
                    CultureInfo.InvariantCulture, 
                    "{0}token",
                    CmsSettings.CmsReferenceAppAuthorizationRoot);
                return new Uri(args);
            }
        }

        public static Uri GetSearchByQueryUri(string query)
        {
            // The query text is sent as the startswith value, so the search matches on a leading
            // prefix.
            string args = string.Format(
                CultureInfo.InvariantCulture,
                 "{0}VOD/search.xml?startswith={1}&resultsize={2}",
                 CmsSettings.CmsReferenceAppVideoRoot,
                 query,
                 Common.Settings.ResultsPageSize);

            return new Uri(args);
        }

        public static Uri GetLiveChannelsUri(int index, int resultSize, DateTime startDateTime, DateTime endDateTime)
        {
            // Both times are sent as whole seconds counted from this fixed instant.
            var epoch = new DateTime(1980, 1, 6);
            // Example: a startDateTime exactly one day after the epoch gives startdatetime=86400.
            // The int cast drops fractional seconds, and times before the epoch give negative
            // values.
            string args = string.Format(
                CultureInfo.InvariantCulture,
                "{0}Live/channels.xml?index={1}&resultsize={2}&startdatetime={3}&enddatetime={4}",
                CmsSettings.CmsReferenceAppLiveRoot,
                index,
                resultSize,
                (int)(startDateTime - epoch).TotalSeconds,
                (int)(endDateTime - epoch).TotalSeconds);

            return new Uri(args);
        }
        public static Uri GetInvoiceUri(int id)
        {
            // Invoices use their own root, and the path has no .xml suffix.
            string args = string.Format(
                CultureInfo.InvariantCulture,
                "{0}invoice/{1}",
                CmsSettings.CmsReferenceAppInvoiceRoot,
                id);

            return new Uri(args);
        }

    }
}
