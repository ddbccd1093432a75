/*
 * Turns a CMS video location into a Uri, trimming whitespace first. Paths ending in .ism or .isml,
 * in any case, get /manifest appended.
 */
using System;
using System.Linq;
using System.Text;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Helpers
{
    public static class CmsVideoUriHelper
    {
        public static Uri GetVideoUri(string video)
        {
            var videoUriBuilder = new StringBuilder(video.Trim());

            // Example: " a/b.ISM " becomes "a/b.ISM/manifest"; other endings pass through
            // unchanged. A null video throws on Trim.
            if (videoUriBuilder.ToString().EndsWith(".ism", StringComparison.OrdinalIgnoreCase) ||
                videoUriBuilder.ToString().EndsWith(".isml", StringComparison.OrdinalIgnoreCase))
            {
                videoUriBuilder.Append("/manifest");
            }

            return new Uri(videoUriBuilder.ToString());
        }
    }
}
