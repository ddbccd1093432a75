namespace Microsoft.Xbox.Samples.Video.Services
{
    using System;
    using Common.Network;
    using Microsoft.Xbox.Samples.Video.Common.Helpers;
    using Microsoft.Xbox.Samples.Video.Common.Logging;
    using Microsoft.Xbox.Samples.Video.Models;

    /// <summary>
    /// Authentication provider interface
    /// </summary>
    public interface IAuthenticationProvider
    {
        /// <summary>
        /// Associates the user.
        /// </summary>
        /// <param name="samlToken">The SAML token.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <param name="callback">The callback.</param>
        void AssociateUser(byte[] samlToken, string userName, string password, Action<bool, string> callback);

        /// <summary>
        /// Gets the app token.
        /// </summary>
        /// <param name="samlToken">The SAML token.</param>
        /// <param name="callback">The callback.</param>
        void GetAppToken(byte[] samlToken, Action<bool, AuthResponseModel> callback);
    }
}
