namespace Microsoft.Xbox.Samples.Video.Services.Cache
{
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.Messages;
    using Ninject;

    /// <summary>
    /// Precaching service
    /// </summary>
    public class PreCacheService : ICacheService, IAppService
    {
        /// <summary>
        /// Gets or sets Videos Data Provider.
        /// </summary>
        [Inject]
        public IVideosDataProvider VideosDataProvider { get; set; }

        /// <summary>
        /// On User Authenticated
        /// </summary>
        /// <param name="msg">User Authenticated Message</param>
        private void OnUserAuthenticated(UserAuthenticatedMessage msg)
        {
            // Authentication triggers the featured-videos request.
            this.UpdateFeaturedVideosCache();
        }

        /// <summary>
        /// Update FeatureVideo Cache
        /// </summary>
        public void UpdateFeaturedVideosCache()
        {
            // The result callback is empty, so any caching is done by the provider call itself.
            this.VideosDataProvider.GetFeaturedVideos(results =>
            {
            });
        }

        /// <summary>
        /// Start the precache service.
        /// </summary>
        public void StartService()
        {
            Messenger.Default.Register<UserAuthenticatedMessage>(this, this.OnUserAuthenticated);
        }

        /// <summary>
        /// Stop the precache service.
        /// </summary>
        public void StopService()
        {
            Messenger.Default.Unregister<UserAuthenticatedMessage>(this, this.OnUserAuthenticated);
        }
    }
}
