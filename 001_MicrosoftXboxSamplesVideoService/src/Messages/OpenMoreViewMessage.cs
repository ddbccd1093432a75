namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// Open view message based on MorePageid
    /// </summary>
    public class OpenMoreViewMessage : MessageBase
    {
        /// <summary>
        /// MoreViewType constructor
        /// </summary>
        /// <param name="morePageData">More PageData</param>
        public OpenMoreViewMessage(MorePageData morePageData)
        {
            // Stored as given; null is not rejected.
            this.MorePageData = morePageData;
        }

        /// <summary>
        /// Gets Page Data
        /// </summary>
        public MorePageData MorePageData { get; private set; }
    }
}
