using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Services.Presence;
using Microsoft.Xbox.Samples.Video.Services.Navigation;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Contains current page
    /// </summary>
    public class NavigatedMessage : MessageBase
    {
        /// <summary>
        /// The page that was navigated to, as set by the constructor.
        /// </summary>
        public IRefAppNavigationItem RefAppNavigationItem { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigatedMessage"/> class.
        /// </summary>
        /// <param name="currentPage">Current page navigation item</param>
        public NavigatedMessage(IRefAppNavigationItem currentPage)
        {
            // Carries the current page to listeners after navigation completes.
            this.RefAppNavigationItem = currentPage;
        }
    }
}
