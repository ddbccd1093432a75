/*
 * Issues asynchronous HTTP GET and PUT requests and hands each result to a caller callback as raw
 * text, as text deserialized through the injected serializer, as a parsed JSON object, or as a
 * rewindable in-memory copy of an image. Public overloads only choose defaults and pass through to
 * a private implementation. The header-less overloads, and FetchUrl, send the injected
 * repository's current app token as the Authorization value, read at call time, while
 * FetchImageStream sends none. Each implementation first re-escapes the URL when the Cms data
 * provider is selected, then starts the request and does all reading, parsing and callback work in
 * the completion callback. GET failures can call a failure callback and broadcast a
 * NavigateToErrorMessage through the default messenger; PUT reports failure only as a false result
 * when the server answered.
 */
using System;
using System.IO;
using System.Net;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Newtonsoft.Json.Linq;
using Ninject;
using Microsoft.Xbox.Samples.Video.Common.Serialization;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using System.Text;

namespace Microsoft.Xbox.Samples.Video.Common.Network
{
    /// <summary>
    /// Class to fecth web requests with our without a delegate call back
    /// </summary>
    public class NetworkWebRequestMaker : INetworkWebRequestMaker
    {
        /// <summary>
        /// XML serialization implementation
        /// </summary>
        [Inject]
        public ISerialization XmlSerialization { get; set; }

        /// <summary>
        /// Read on every call to an overload that takes no header argument, so AuthenticatedUser
        /// must be non-null at that moment or the call throws before any request is started.
        /// </summary>
        [Inject]
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        /// <summary>
        /// Fetch an amount of data from the passed in url
        /// </summary>
        /// <typeparam name="T">The type of object to deserialize the results to</typeparam>
        /// <param name="url">The URL to deserialize from</param>
        /// <param name="actionToInvokeWhenResultIsAvailable">The callback to invoke when the results are available</param>
        public void FetchUrlAndDeserializeTo<T>(Uri url, Action<string, T> actionToInvokeWhenResultIsAvailable) where T : class
        {
            // Defaults: no failure callback, and any failure navigates to the error page, so the
            // caller learns nothing else about it.
            FetchUrlAndDeserializeToImpl(
                url,
                AuthenticatedUserRepository.AuthenticatedUser.AppToken,
                actionToInvokeWhenResultIsAvailable,
                null,
                true);
        }

        /// <summary>
        /// The caller picks both the failure callback, which may be null, and whether to navigate;
        /// the token is still taken from the repository.
        /// </summary>
        public void FetchUrlAndDeserializeTo<T>(Uri url, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class
        {
            FetchUrlAndDeserializeToImpl(
                url,
                AuthenticatedUserRepository.AuthenticatedUser.AppToken,
                actionToInvokeWhenResultIsAvailable,
                actionToInvokeWhenFetchFails,
                navigateToErrorPageOnWebException);
        }

        /// <summary>
        /// Caller-supplied header replaces the app token; failures navigate to the error page with
        /// no failure callback.
        /// </summary>
        public void FetchUrlAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable) where T : class
        {
            FetchUrlAndDeserializeToImpl(
                url,
                authHeader,
                actionToInvokeWhenResultIsAvailable,
                null,
                true);
        }

        /// <summary>
        /// Explicit header with caller-chosen navigation; there is no way to observe the failure
        /// here other than the error page.
        /// </summary>
        public void FetchUrlAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException) where T : class
        {
            FetchUrlAndDeserializeToImpl(
                url,
                authHeader,
                actionToInvokeWhenResultIsAvailable,
                null,
                navigateToErrorPageOnWebException);
        }

        /// <summary>
        /// Fullest form; every other deserialize overload funnels into the same implementation with
        /// some of these values defaulted.
        /// </summary>
        public void FetchUrlAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class
        {
            FetchUrlAndDeserializeToImpl(
                url,
                authHeader,
                actionToInvokeWhenResultIsAvailable,
                actionToInvokeWhenFetchFails,
                navigateToErrorPageOnWebException);
        }

        /// <summary>
        /// Fetch an amount of data from the passed in url using the authHeader provided
        /// </summary>
        /// <typeparam name="T">The type of object to deserialize to</typeparam>
        /// <param name="url">The URL to deserialize from</param>
        /// <param name="authHeader">The authentication header to use</param>
        /// <param name="actionToInvokeWhenResultIsAvailable">The callback to invoke when the result is available</param>
        private void FetchUrlAndDeserializeToImpl<T>(
            Uri url,
            string authHeader,
            Action<string, T> actionToInvokeWhenResultIsAvailable,
            Action<Exception> actionToInvokeWhenFeatchFails,
            bool navigateToErrorPageOnWebException) where T : class
        {
            // With the Cms provider a URL not marked as user-escaped is rebuilt from its original
            // text with URI escaping, so a path such as "/movies/a b" is requested as
            // "/movies/a%20b"; with any other provider the URL is used unchanged.
            if (Settings.DataProviderImplementation.Equals(DataProviderImplementation.Cms) && !url.UserEscaped)
            {
                url = new Uri(Uri.EscapeUriString(url.OriginalString));
            }
            HttpWebRequest webRequest = HttpWebRequest.CreateHttp(url);
            // The header string is sent as-is, without any scheme prefix added here.
            webRequest.Headers[HttpRequestHeader.Authorization] = authHeader;

            // Returns at once; the response is read and handled inside this callback, so callers
            // must not expect the result before the method returns.
            webRequest.BeginGetResponse(
                asyncResult =>
                {
                    // The try covers deserialization and the success callback too, so an exception
                    // thrown by the caller's own handler is treated as a failed fetch.
                    try
                    {
                        using (WebResponse response = webRequest.EndGetResponse(asyncResult))
                        {
                            using (Stream stream = response.GetResponseStream())
                            {
                                string responseString = stream.ReadString();

                                // A body that the serializer cannot turn into T fails here and
                                // takes the same path as a network error.
                                T responseData = XmlSerialization.Deserialize<T>(responseString);

                                actionToInvokeWhenResultIsAvailable(responseString, responseData);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The failure callback runs before the navigation message, and both can
                        // happen for one failure; with neither set the failure is silent.
                        if (actionToInvokeWhenFeatchFails != null)
                        {
                            actionToInvokeWhenFeatchFails(e);
                        }

                        if (navigateToErrorPageOnWebException)
                        {
                            // Forward to error page
                            Messenger.Default.Send(
                                new NavigateToErrorMessage(new ErrorData
                                {
                                    Title = Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"),
                                    Message = Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage")
                                }));
                        }
                    }
                },
                null);
        }

        /// <summary>
        /// Fetch the data from the passed in url and return the image stream
        /// </summary>
        /// <param name="imageIri">The URL to deserialize from</param>
        /// <param name="actionToInvokeWhenResultIsAvailable">The callback to invoke when the result is available</param>
        public void FetchImageStream(Uri imageIri, Action<Stream> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException)
        {
            // Same Cms escaping rule as the other requests; unlike them, no Authorization header
            // is set for image requests.
            if (Settings.DataProviderImplementation.Equals(DataProviderImplementation.Cms) && !imageIri.UserEscaped)
            {
                imageIri = new Uri(Uri.EscapeUriString(imageIri.OriginalString));
            }
            HttpWebRequest webRequest = HttpWebRequest.CreateHttp(imageIri);

            webRequest.BeginGetResponse(
                asyncResult =>
                {
                    try
                    {
                        using (WebResponse response = webRequest.EndGetResponse(asyncResult))
                        {
                            using (Stream stream = response.GetResponseStream())
                            {
                                // Copy the stream to a memory stream to give back to the view model
                                //  (the viewmodel needs to be able to read the image data several times,
                                //   viewmodel can't read the image data multiple times against WebResponse streams)
                                Stream outputStream = new MemoryStream();
                                // Copies the response one byte at a time until the reader runs
                                // past the end, because the response stream can be read only once.
                                BinaryReader sr = new BinaryReader(stream);
                                BinaryWriter sw = new BinaryWriter(outputStream);

                                while (true)
                                {
                                    try
                                    {
                                        // ReadByte signals the end of data by throwing, which is
                                        // the only exit from this loop.
                                        sw.Write(sr.ReadByte());
                                    }
                                    catch (EndOfStreamException)
                                    {
                                        break;
                                    }
                                }

                                // The response stream and reader are closed before the callback,
                                // so the caller gets only the in-memory copy.
                                stream.Close();
                                sr.Close();
                                // The copy stays open and is rewound, so the receiver reads it from
                                // the start.
                                outputStream.Position = 0;

                                // The caller receives the MemoryStream and owns it from here; this
                                // method never disposes it.
                                actionToInvokeWhenResultIsAvailable(outputStream);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // No failure callback exists for images, so the exception is dropped and
                        // the only possible signal is the error page.
                        if (navigateToErrorPageOnWebException)
                        {
                            // Forward to error page
                            Messenger.Default.Send(
                                new NavigateToErrorMessage(new ErrorData
                                {
                                    Title = Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"),
                                    Message = Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage")
                                }));
                        }
                    }
                },
                null);
        }

        /// <summary>
        /// Fetch the data from the passed in url and return the string
        /// </summary>
        /// <param name="url">The URL to deserialize from</param>
        /// <param name="actionToInvokeWhenResultIsAvailable">The callback to invoke when the result is available</param>
        public void FetchUrl(Uri url, Action<string> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException)
        {
            if (Settings.DataProviderImplementation.Equals(DataProviderImplementation.Cms) && !url.UserEscaped)
            {
                url = new Uri(Uri.EscapeUriString(url.OriginalString));
            }
            HttpWebRequest webRequest = HttpWebRequest.CreateHttp(url);
            // The token is read now, on the caller's thread, not when the response arrives.
            string authHeader = AuthenticatedUserRepository.AuthenticatedUser.AppToken;
            webRequest.Headers[HttpRequestHeader.Authorization] = authHeader;

            webRequest.BeginGetResponse(
                asyncResult =>
                {
                    try
                    {
                        using (WebResponse response = webRequest.EndGetResponse(asyncResult))
                        {
                            using (Stream stream = response.GetResponseStream())
                            {
                                string responseString = stream.ReadString();

                                // The body is passed through raw with no parsing; an exception
                                // from this callback is handled as a request failure.
                                actionToInvokeWhenResultIsAvailable(responseString);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // As with images, the exception is discarded and only the optional error
                        // page reports it.
                        if (navigateToErrorPageOnWebException)
                        {
                            // Forward to error page
                            Messenger.Default.Send(
                                new NavigateToErrorMessage(new ErrorData
                                {
                                    Title = Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"),
                                    Message = Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage")
                                }));
                        }
                    }
                },
                null);
        }

        /// <summary>
        /// Puts data to a specified URL.
        /// </summary>
        /// <param name="content">Data to put to the URL</param>
        /// <param name="url">URL containing service</param>
        /// <param name="actionToInvokeWhenResultIsAvailable"></param>
        public void PutContentToUrl(string content, Uri url, Action<bool, string> actionToInvokeWhenResultIsAvailable)
        {
            // Uses the current app token; the PUT path never sends NavigateToErrorMessage.
            PutContentToUrlImpl(content, url, AuthenticatedUserRepository.AuthenticatedUser.AppToken, actionToInvokeWhenResultIsAvailable);
        }

        /// <summary>
        /// Same PUT with a caller-supplied Authorization value.
        /// </summary>
        public void PutContentToUrl(string content, Uri url, string authHeader, Action<bool, string> actionToInvokeWhenResultIsAvailable)
        {
            PutContentToUrlImpl(content, url, authHeader, actionToInvokeWhenResultIsAvailable);
        }

        private void PutContentToUrlImpl(string content, Uri url, string authHeader, Action<bool, string> actionToInvokeWhenResultIsAvailable)
        {
            if (Settings.DataProviderImplementation.Equals(DataProviderImplementation.Cms) && !url.UserEscaped)
            {
                url = new Uri(Uri.EscapeUriString(url.OriginalString));
            }
            HttpWebRequest webRequest = HttpWebRequest.CreateHttp(url);
            // The body is sent as plain text under the PUT verb.
            webRequest.Method = "PUT";
            webRequest.Headers[HttpRequestHeader.Authorization] = authHeader;
            webRequest.ContentType = "text/plain";

            // Two asynchronous stages: the request body is written first, and only then is the
            // response requested.
            webRequest.BeginGetRequestStream(requestResult =>
            {
                // Any failure while obtaining or writing the request stream lands in the outer
                // catch and is swallowed, so the result callback is never invoked.
                try
                {
                    Stream stream = webRequest.EndGetRequestStream(requestResult);

                    try
                    {
                        // The content is encoded as UTF-8; null content throws here and, after the
                        // stream is disposed, is swallowed with no callback.
                        byte[] bdata = Encoding.UTF8.GetBytes(content);
                        stream.Write(bdata, 0, bdata.Length);
                    }
                    finally
                    {
                        // Disposing the request stream finishes the body before the response is
                        // requested.
                        if (stream != null)
                        {
                            stream.Dispose();
                        }
                    }

                    webRequest.BeginGetResponse(
                        responseResult =>
                        {
                            // Failures other than a WebException that carries a response fall
                            // through to the empty catch and produce no callback.
                            try
                            {
                                using (HttpWebResponse httpResponse = (HttpWebResponse)webRequest.EndGetResponse(responseResult))
                                {
                                    using (Stream responseStream = httpResponse.GetResponseStream())
                                    {
                                        using (var reader = new StreamReader(responseStream))
                                        {
                                            string responseString = reader.ReadToEnd();
                                            // Only status 200 counts as success; a 201 or 204
                                            // still reaches the callback with its body but with
                                            // false.
                                            bool opsSuccessful = httpResponse.StatusCode == HttpStatusCode.OK;
                                            actionToInvokeWhenResultIsAvailable.Invoke(opsSuccessful, responseString);
                                        }
                                    }
                                }
                            }
                            catch (WebException e) when (e.Response != null)
                            {
                                // An error status throws in EndGetResponse; the server's answer
                                // still reaches the callback, as a failure.
                                using (var reader = new StreamReader(e.Response.GetResponseStream()))
                                {
                                    // The error response body, for example the text of a 400 or
                                    // 404 reply, is what the caller sees.
                                    actionToInvokeWhenResultIsAvailable.Invoke(false, reader.ReadToEnd());
                                }
                            }
                            catch (Exception)
                            {
                            }
                        },
                        null);
                }
                catch (Exception)
                {
                }
            }, null);
        }

        /// <summary>
        /// Fetch an amount of data from the passed in url
        /// </summary>
        /// <param name="url">The URL to deserialize from</param>
        /// <param name="actionToInvokeWhenResultIsAvailable">The callback to invoke when the results are available</param>
        public void FetchJObjectFromUrl(Uri url, Action<string, JObject> actionToInvokeWhenResultIsAvailable)
        {
            // Defaults: current app token, no failure callback, and navigation to the error page
            // on any failure.
            FetchJObjectFromUrlImpl(
                url,
                AuthenticatedUserRepository.AuthenticatedUser.AppToken,
                actionToInvokeWhenResultIsAvailable,
                null,
                true);
        }

        /// <summary>
        /// App token with caller-chosen navigation and no failure callback.
        /// </summary>
        public void FetchJObjectFromUrl(Uri url, Action<string, JObject> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException)
        {
            FetchJObjectFromUrlImpl(
                url,
                AuthenticatedUserRepository.AuthenticatedUser.AppToken,
                actionToInvokeWhenResultIsAvailable,
                null,
                navigateToErrorPageOnWebException);
        }

        /// <summary>
        /// Explicit header; failures navigate to the error page.
        /// </summary>
        public void FetchJObjectFromUrl(Uri url, string authHeader, Action<string, JObject> actionToInvokeWhenResultIsAvailable)
        {
            FetchJObjectFromUrlImpl(
                url,
                authHeader,
                actionToInvokeWhenResultIsAvailable,
                null,
                true);
        }

        /// <summary>
        /// Explicit header and caller-chosen navigation, still without a failure callback.
        /// </summary>
        public void FetchJObjectFromUrl(Uri url, string authHeader, Action<string, JObject> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException)
        {
            FetchJObjectFromUrlImpl(
                url,
                authHeader,
                actionToInvokeWhenResultIsAvailable,
                null,
                navigateToErrorPageOnWebException);
        }

        /// <summary>
        /// The only JSON overload that exposes the failure callback.
        /// </summary>
        public void FetchJObjectFromUrl(Uri url, string authHeader, Action<string, JObject> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenRequestFails, bool navigateToErrorPageOnWebException)
        {
            FetchJObjectFromUrlImpl(
                url,
                authHeader,
                actionToInvokeWhenResultIsAvailable,
                actionToInvokeWhenRequestFails,
                navigateToErrorPageOnWebException);
        }

        /// <summary>
        /// Fetch an amount of data from the passed in url using the authHeader provided
        /// </summary>
        /// <param name="url">The URL to deserialize from</param>
        /// <param name="authHeader">The authentication header to use</param>
        /// <param name="actionToInvokeWhenResultIsAvailable">The callback to invoke when the result is available</param>
        private void FetchJObjectFromUrlImpl(
            Uri url, 
            string authHeader, 
            Action<string, JObject> actionToInvokeWhenResultIsAvailable, 
            Action<Exception> actionToInvokeWhenRequestFails, 
            bool navigateToErrorPageOnWebException)
        {
            // Same Cms escaping rule as the other requests.
            if (Settings.DataProviderImplementation.Equals(DataProviderImplementation.Cms) && !url.UserEscaped)
            {
                url = new Uri(Uri.EscapeUriString(url.OriginalString));
            }
            HttpWebRequest webRequest = HttpWebRequest.CreateHttp(url);
            // The header string is sent as-is.
            webRequest.Headers[HttpRequestHeader.Authorization] = authHeader;

            webRequest.BeginGetResponse(
                asyncResult =>
                {
                    try
                    {
                        using (WebResponse response = webRequest.EndGetResponse(asyncResult))
                        {
                            using (Stream stream = response.GetResponseStream())
                            {
                                string responseString = stream.ReadString();
                                // JObject.Parse accepts only a JSON object, so a body such as
                                // "[1,2]" or invalid JSON throws and is reported as a failed
                                // request.
                                JObject result = JObject.Parse(responseString);
                                // The try also wraps this callback, so an exception inside it
                                // triggers the failure callback and possibly the error page.
                                actionToInvokeWhenResultIsAvailable(responseString, result);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // As in the deserialize path, the failure callback runs before navigation,
                        // and both may run for one failure.
                        if (actionToInvokeWhenRequestFails != null)
                        {
                            actionToInvokeWhenRequestFails(e);
                        }

                        if (navigateToErrorPageOnWebException)
                        {
                            // Forward to error page
                            Messenger.Default.Send(
                                new NavigateToErrorMessage(new ErrorData
                                {
                                    Title = Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"),
                                    Message = Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage")
                                }));
                        }
                    }
                },
                null);
        }
    }
}
