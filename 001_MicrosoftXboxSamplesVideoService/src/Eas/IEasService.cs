/*
 * Exposes the most recent EAS message that the service has broadcast.
 */
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;

namespace Microsoft.Xbox.Samples.Video.Services.Eas
{
    public interface IEasService
    {
        EasRecievedMessage LastBroadcastedMessage { get; }
    }
}
