/*
 * Message types passed through the MVVM Light messenger, each a plain holder of values a sender
 * sets for its receivers; one carries no values and signals only by its type.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    public class XboxLiveUserSignedInMessage : MessageBase
    {
        public XboxLiveUserSignedInMessage(string gamerTag)
        {
            GamerTag = gamerTag;
        }

        public string GamerTag { get; set; }
    }

    public class NavigateToMessage : MessageBase
    {
        public NavigateToMessage(Uri pageSourceUri)
        {
            PageSourceUri = pageSourceUri;
        }

        /// <summary>
        /// A non-null Data is kept by the navigation service under a fresh Guid, which is appended
        /// to the page URI.
        /// </summary>
        public NavigateToMessage(Uri pageSourceUri, object data)
        {
            PageSourceUri = pageSourceUri;
            Data = data;
        }

        public Uri PageSourceUri { get; set; }
        public object Data { get; set;}
    }

    public class ServerConfigDownloadedMessage : MessageBase
    { }

    public class GuideDataRetrievedMessage : MessageBase
    {
        public int Capacity { get; set; }
        public int MarkerStart { get; set; }
        public int MarkerEnd { get; set; }
    }
}
