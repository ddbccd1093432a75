/*
 * Holds a player token and refreshes it through a callback.
 */
using System;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IPlayerTokenRepository
    {
        string PlayerToken { get; set; }

        void RefreshToken(Action<bool, string> callback);
    }
}
