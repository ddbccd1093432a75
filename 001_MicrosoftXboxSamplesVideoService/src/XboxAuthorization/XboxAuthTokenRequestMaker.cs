using System;
using Microsoft.Xbox.Security.XAuth;

namespace Microsoft.Xbox.Samples.Video.Services.XboxAuthorization
{
    /// <summary>
    /// Requests an authorization token for one player and returns it through the callback, with
    /// null when the request cannot start or completes without a token.
    /// </summary>
    public class XboxAuthTokenRequestMaker : IXboxAuthTokenRequestMaker
    {
        public void GetTokenAsync(int playerIndex, Uri urn,
                                    Action<Microsoft.Xbox.Samples.Video.Services.XboxAuthorization.XboxAuthorizationToken> callback)
        {
            // Restarts the auth service and drops cached tokens, so each request gets a new token.
            XAuthService.Start(false);
            XAuthService.ReleaseTokens();

            var xtokenReq = new XAuthTokenRequest();

            xtokenReq.Completed += (obj, args) =>
            {
                var serviceToken = args.Token == null ? null : new Microsoft.Xbox.Samples.Video.Services.XboxAuthorization.XboxAuthorizationToken()
                {
                    Xuid = (long)args.Token.UserId,
                    SamlToken = args.Token.GetBytes()
                };

                callback.Invoke(serviceToken);
            };

            try
            {
                // Only errors thrown while starting the request reach the catch; a completion
                // without a token is answered with null by the Completed handler.
                xtokenReq.GetTokenAsync(playerIndex, urn);
            }
            catch (System.Exception)
            {
                callback.Invoke(null);
            }
        }
    }
}
