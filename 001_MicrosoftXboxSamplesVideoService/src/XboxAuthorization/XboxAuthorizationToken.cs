/*
 * Carries a user's Xuid together with a raw SAML token byte array.
 */
namespace Microsoft.Xbox.Samples.Video.Services.XboxAuthorization
{
    public class XboxAuthorizationToken
    {
        public long Xuid { get; set; }

        public byte[] SamlToken { get; set; }
    }
}
