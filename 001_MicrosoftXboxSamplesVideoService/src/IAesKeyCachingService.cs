namespace Microsoft.Xbox.Samples.Video.Services
{
    using System;

    /// <summary>
    /// Interface for our AES key caching manager.
    /// </summary>
    public interface IAesKeyCachingService
    {
        /// <summary>
        /// Refresh's the AES key from the server.
        /// </summary>
        /// <param name="channelname">The channel name.</param>
        /// <param name="callback">The callback.</param>
        void RefreshKey(string channelname, Action<Uri, byte[]> callback);
    }
}
