/*
 * Contract for refreshing a locally held cache of featured videos.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Cache
{
    public interface ICacheService
    {
        void UpdateFeaturedVideosCache();
    }
}
