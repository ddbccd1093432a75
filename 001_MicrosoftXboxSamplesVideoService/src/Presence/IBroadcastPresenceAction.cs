/*
 * A single action that broadcasts presence when Broadcast is called.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Presence
{
    public interface IBroadcastPresenceAction
    {
        void Broadcast();
    }
}
