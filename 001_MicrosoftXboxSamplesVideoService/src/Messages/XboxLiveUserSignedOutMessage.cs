using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Xbox live user signed out message.
    /// </summary>
    public class XboxLiveUserSignedOutMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the XboxLiveUserLSignedOutMessage class.
        /// </summary>
        /// <param name="gamerTag">The gamer tag.</param>
        public XboxLiveUserSignedOutMessage(string gamerTag)
        {
            // Identifies the gamer who signed out by gamer tag.
            this.GamerTag = gamerTag;
        }

        /// <summary>
        /// Gets or sets the gamer tag. 
        /// </summary>
        public string GamerTag { get; set; }
    }
}
