namespace Microsoft.Xbox.Samples.Video.Common
{
    /// <summary>
    /// The supported ad types.
    /// </summary>
    public enum AdType
    {
        /// <summary>
        /// Indicates that ads are off.
        /// </summary>
        Off = 0,

        /// <summary>
        /// Indicates that the ad type is progressive.
        /// </summary>
        Progressive = 1,

        /// <summary>
        /// Indicates that the ad type is smooth streaming.
        /// </summary>
        Smooth = 2
    }

    /// <summary>
    /// Settings relating to the player and ad provider.
    /// </summary>
    public static class AdSettings
    {
        /// <summary>
        /// Gets the name of the media player used on this platform.
        /// </summary>
        public static string PlayerName
        {
            // Fixed values; the same strings are returned on every call and cannot be configured
            // at run time.
            get { return "web"; }
        }

        /// <summary>
        /// Gets the name of the sub media player used on this platform.
        /// </summary>
        public static string SubPlayerName
        {
            get { return "web"; }
        }

        /// <summary>
        /// Gets the name of the publisher that hosts the videos using this player.
        /// </summary>
        public static string PublisherName
        {
            get { return "MSN Video"; }
        }
    }
}
