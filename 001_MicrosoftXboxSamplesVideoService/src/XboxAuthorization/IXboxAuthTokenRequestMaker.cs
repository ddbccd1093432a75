using System;

namespace Microsoft.Xbox.Samples.Video.Services.XboxAuthorization
{
    /// <summary>
    /// Service used to get Xbox Authentication tokens.
    /// </summary>
    public interface IXboxAuthTokenRequestMaker
    {
        /// <summary>
        /// playerIndex is an int. The token for the given urn arrives through the callback.
        /// </summary>
        void GetTokenAsync(int playerIndex, Uri urn, Action<XboxAuthorizationToken> callback);
    }
}
