/*
 * Broadcasts presence either as browsing or as watching a given media item.
 */
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Presence
{
    public interface IPresenceService
    {
        void BroadcastBrowsingPresence();

        void BroadcastVideoPresence(MediaContentModel mediaContentModel);
    }
}
