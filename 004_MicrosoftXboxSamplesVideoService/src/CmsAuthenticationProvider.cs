/*
 * Calls the CMS authorization endpoints for the app's authentication layer and returns the parsed
 * XML replies through callbacks. A SAML token byte array becomes a string, which is sent as an
 * "XBL2.0 x=" authorization header. Network access and XML parsing come from the two injected
 * properties; they are used without checks, so Ninject must set them before any method runs.
 * AssociateUser sends a PUT with a comma-joined credential payload. GetAppToken decides success
 * from the reply's Code. GetEula downloads and deserializes an EULA document from one fixed
 * address.
 */
using System;
using System.Globalization;
using System.Linq;

using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Common.Serialization;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Authentication;

using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    /// <summary>
    /// The CMS Specific implementation of IAuthenticationProvider.
    /// </summary>
    public class CmsAuthenticationProvider : IAuthenticationProvider
    {
        /// <summary>
        /// Filled by Ninject property injection, and every request in this class goes through it.
        /// </summary>
        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        /// <summary>
        /// Used only by AssociateUser, to turn the PUT response body into a CmsAuthResponseModel.
        /// </summary>
        [Inject]
        public ISerialization XmlSerialization { get; set; }

        public void AssociateUser(byte[] samlToken, string userName, string password, Action<bool, string> callback)
        {
            // Joins the two values with a comma under the invariant culture, so user name "user1"
            // and password "pw" become "user1,pw".
            var payloadContent = string.Format(
                CultureInfo.InvariantCulture,
                "{0},{1}",
                userName, 
                password);

            // HACK: Yes this conversion magic below is a hack and not the way you should do it but for now this just works.
            //       Conversion to a char is incorrect but in the ASCII character set it works and we get the values we need.
            var token = new string(samlToken.Select(Convert.ToChar).ToArray());

            // The success flag from the request maker reaches the caller unchanged, while the
            // message comes from the deserialized body.
            NetworkWebRequestMaker.PutContentToUrl(
                payloadContent,
                CmsReferenceUriHelper.PutAssociateUserUri(),
                "XBL2.0 x=" + token,
                (success, response) =>
                    {
                        // The body is deserialized whether or not success is true, and its Message
                        // is what the caller receives.
                        var responseModel = XmlSerialization.Deserialize<CmsAuthResponseModel>(response);
                        callback(success, responseModel.Message);
                    });
        }

        public void GetAppToken(byte[] samlToken, Action<bool, string> callback)
        {
            // Runs the model-returning overload and forwards only Message; the cast holds because
            // that overload deserializes to CmsAuthResponseModel.
            this.GetAppToken(samlToken, (bool success, AuthResponseModel responseModel) => callback(success, ((CmsAuthResponseModel)responseModel).Message));
        }

        public void GetAppToken(byte[] samlToken, Action<bool, AuthResponseModel> callback)
        {
            // Each byte becomes one char, so byte 65 gives 'A'; this is the same conversion
            // AssociateUser uses.
            var token = new string(samlToken.Select(Convert.ToChar).ToArray());
            var authRequestString = "XBL2.0 x=" + token;

            // The request maker's first callback value is ignored, and only the deserialized model
            // decides the outcome.
            NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsAuthResponseModel>(
                CmsReferenceUriHelper.GetApplicationTokenUri,
                authRequestString,
                (result, responseModel) =>
                    {
                        // A Code of 0 counts as success and any other code as failure; either way
                        // the model is still passed on.
                        var success = responseModel.Code == 0;
                        callback(success, responseModel);
                    });
        }

        public void GetEula(Action<EulaModel> callback)
        {
            // Uses a fixed absolute Uri rather than CmsReferenceUriHelper, and passes the
            // CmsEulaModel on as a EulaModel.
            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsEulaModel>(
                new Uri("http://content.videopartner.example/Eula/Eula.xml"),
                (result, responseModel) =>
                {
                    callback(responseModel);
                });
        }

        public void GetParentalMessage(Action<EulaModel> callback)
        {
            throw new NotSupportedException();
        }
    }
}
