using System;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Ninject;
using System.Linq;

namespace Microsoft.Xbox.Samples.Video.Services.XboxAuthorization
{
    /// <summary>
    /// Facilitates authentication of a signed-in gamer with the content provider.
    /// </summary>
    public class AuthenticationService : IAuthenticationService, IAppService
    {
        /// <summary>
        /// The user settings data repository.
        /// </summary>
        private IUserSettingsDataRepository userSettingsDataRepository;
        private IConfigSettingsDataRepository configSettingsDataRepository;

        /// <summary>
        /// CP Authentication Provider
        /// </summary>
        [Inject]
        public IAuthenticationProvider AuthenticationProvider { get; set; }

        /// <summary>
        /// Signed in gamer provider
        /// </summary>
        [Inject]
        public ISignedInGamersProvider SignedInGamerProvider { get; set; }

        /// <summary>
        /// Authenticated user repository
        /// </summary>
        [Inject]
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        /// <summary>
        /// XBL Authorization Service Stuff
        /// </summary>
        [Inject]
        public IXboxAuthTokenRequestMaker XboxAuthorizationRequest { get; set; }

        /// <summary>
        /// Launch Service which handles deeplinking
        /// </summary>
        [Inject]
        public IDeepLinkLaunchService LaunchService { get; set; }

        /// <summary>
        /// Gets or sets the last redirected user.
        /// </summary>
        /// <value>
        /// The last redirected user.
        /// </value>
        private IAuthenticatedUser LastRedirectedUser { get; set; }

        /// <summary>
        /// Authenticates the signed in gamer with the given gamer tag.
        /// </summary>
        private void AuthenticateSignedInGamer(string gamerTag)
        {
            // Entries for gamers who are no longer signed in are pruned before this gamer is
            // looked up, so the repository never keeps a stale user beside the new one.
            this.RemoveAuthenticatedUsers();

            var thisSignedInGamer = this.SignedInGamerProvider.GetSignedInGamer(gamerTag);

            // Add the signed in gamer to the repository as an AuthenticatedUser
            if (thisSignedInGamer != null && thisSignedInGamer.IsSignedInToLive)
            {              
                // Authentication is asynchronous: the user is added and the message is sent only
                // from the callback, after both the SAML token and the app token have come back.
                this.GetAuthenticatedUser(
                    thisSignedInGamer.PlayerIndex, 
                    authenticatedUser => 
                    {
                        // GetAuthenticatedUser only invokes the callback on success, so this check
                        // guards against a null passed by another caller.
                        if (authenticatedUser != null)
                        {                            
                            // The gamer tag and player index are overwritten with this gamer's
                            // values, because GetAuthenticatedUser fills GamerTag from the
                            // application owner rather than from the gamer being authenticated.
                            authenticatedUser.GamerTag = thisSignedInGamer.Gamertag;                            
                            authenticatedUser.PlayerIndex = thisSignedInGamer.PlayerIndex;                            

                            this.AuthenticatedUserRepository.AddAuthenticatedUser(thisSignedInGamer.Gamertag, authenticatedUser);

                            // Subscribers get the app token, gamer tag, user id and EULA flag, so
                            // they need not read the repository.
                            Messenger.Default.Send<UserAuthenticatedMessage>(
                                new UserAuthenticatedMessage()
                                {
                                    AppToken = authenticatedUser.AppToken,
                                    GamerTag = authenticatedUser.GamerTag,
                                    XboxLiveId = authenticatedUser.XboxUserId,
                                    IsNewEula = authenticatedUser.IsNewEula
                                });
                        }
                    });
            }
        }

        /// <summary>
        /// Removes any authenticated users who do not exist in the SignedInGamerProvider.
        /// </summary>
        private void RemoveAuthenticatedUsers()
        {
            // With Xbox Live access, only repository entries whose gamer tag is not in the
            // signed-in list are removed. Without it, every authenticated user is removed.
            if (this.SignedInGamerProvider.SignedInGamersHaveXboxLiveAccess())
            {
                var signedInGamers = this.SignedInGamerProvider.SignedInGamers
                    .Select(g => g.Gamertag)
                    .ToList();

                // Except compares gamer tags as strings and drops duplicates, so each stale tag is
                // removed once.
                var removableAuthUserGamerTags =
                    this.AuthenticatedUserRepository.AuthenticatedUserGamerTags()
                    .Except(signedInGamers);

                foreach (var gamertag in removableAuthUserGamerTags)
                {
                    this.AuthenticatedUserRepository.RemoveAuthenticatedUser(gamertag);
                }
            }
            else
            {
                foreach (var gamertag in this.AuthenticatedUserRepository.AuthenticatedUserGamerTags())
                {
                    this.AuthenticatedUserRepository.RemoveAuthenticatedUser(gamertag);
                }
            }
        }

        /// <summary>
        /// Authenticates a XboxLive user with the content provider and adds them to the repository
        /// </summary>
        /// <param name="playerIndex">Player Index of the local user to authenticate</param>
        /// <param name="callback">Event to run when the gamer is successfully authenticated</param>
        private void GetAuthenticatedUser(int playerIndex, Action<AuthenticatedUser> callback)
        {
            // The content provider call is made only after a SAML token for this player index has
            // arrived. A null token ends the chain without invoking the callback.
            this.GetSamlToken(
                playerIndex,
                xboxAuthorizationToken =>
                {
                    if (xboxAuthorizationToken != null)
                    {
                        this.AuthenticationProvider.GetAppToken(
                            xboxAuthorizationToken.SamlToken,
                            (success, token) =>
                            {
                                // On failure the callback is never invoked, so callers see no
                                // result rather than a null user.
                                AuthenticatedUser authenticatedUser = null;
                                if (success)
                                {
                                    // The app token is the SAML token with each element converted
                                    // to a char and prefixed with "XBL2.0 x=". For example,
                                    // elements 65 and 66 give "XBL2.0 x=AB".
                                    authenticatedUser = new AuthenticatedUser
                                    {
                                        XboxUserId = xboxAuthorizationToken.Xuid,                                        
                                        AppToken = string.Format(
                                            "XBL2.0 x={0}",
                                            new string(xboxAuthorizationToken.SamlToken.Select(Convert.ToChar).ToArray())),
                                        GamerTag = this.SignedInGamerProvider.ApplicationOwnerUser.Gamertag,
                                        IsNewEula = token.IsNewEula
                                    };
                                    callback.Invoke(authenticatedUser);
                                }                                
                            });
                    }
                });
        }

        /// <summary>
        /// This retrieves a signed SAML token for the xuid with a specific relying party 
        /// </summary>
        /// <param name="playerIndex">Player Index of the local user to authenticate</param>
        /// <param name="callback">The callback to use once the data is received</param>
        public void GetSamlToken(int playerIndex, Action<XboxAuthorizationToken> callback)
        {
            // The token is requested for the relying party named by
            // Settings.ContentProviderAuthenticatedUrn, and the callback receives whatever
            // GetTokenAsync returns, including null.
            this.XboxAuthorizationRequest.GetTokenAsync(playerIndex, Settings.ContentProviderAuthenticatedUrn, callback); 
        }

        /// <summary>
        /// Associates an existing content provider account with an Xbox Live User
        /// </summary>
        /// <param name="userName">The username to associate</param>
        /// <param name="password">The password to use when associating</param>
        /// <param name="callback">What the provider sends back</param>
        public void AssociateActiveUser(string userName, string password, Action<AuthResponseModel> callback)
        {            
            // Accounts are always linked for the application owner's player index, whichever gamer
            // is engaged.
            this.GetSamlToken(
                 this.SignedInGamerProvider.ApplicationOwnerUser.PlayerIndex,
                xboxAuthorizationToken =>
                {
                    if (xboxAuthorizationToken != null)
                    {
                        this.AuthenticationProvider.AssociateUser(
                            xboxAuthorizationToken.SamlToken,
                            userName,
                            password,
                            (success, response) =>
                            {
                                // On a failed association, or a null SAML token, the caller's
                                // callback is never invoked.
                                if (success)
                                {
                                    // The SAML token used for the association is reused to request
                                    // the app token, so no second token request is made.
                                    this.GetApplicationTokenFromContentProvider(
                                        this.SignedInGamerProvider.ApplicationOwnerUser.Gamertag,
                                        xboxAuthorizationToken,
                                        callback);
                                }
                            });
                    }
                });
        }

        /// <summary>
        /// Gets the application token from content provider.
        /// </summary>
        /// <param name="gamerTag">Xbox gamer tag</param>
        /// <param name="xboxAuthorizationToken">Xbox authorization token</param>
        /// <param name="callback">Callback on return from content provider</param>
        public void GetApplicationTokenFromContentProvider(string gamerTag, XboxAuthorizationToken xboxAuthorizationToken, Action<AuthResponseModel> callback)
        {
            this.AuthenticationProvider.GetAppToken(
                xboxAuthorizationToken.SamlToken,
                (success, token) =>
                {
                    if (success)
                    {
                        // The provider response is sent back to the caller after the gamer has
                        // been re-authenticated. Both branches invoke the callback with the
                        // provider response, whatever the outcome.
                        this.AuthenticateSignedInGamer(gamerTag);
                        callback.Invoke(token);
                    }
                    else
                    {
                        callback.Invoke(token);
                    }
                });
        }

        /// <summary>
        /// Facilitates authentication of a signed-in gamer during application launch.
        /// </summary>
        public void StartService()
        {
            // Each handler registered here must be unregistered in StopService with the same
            // handler, or this service keeps receiving messages after it stops.
            Messenger.Default.Register<XboxLiveUserSignedOutMessage>(
                this,
                this.OnGamerSignedOut);

            Messenger.Default.Register<XboxLiveUserSignedInMessage>(
                this,
                this.OnGamerSignedIn);

            Messenger.Default.Register<UserInitializedMessage>(
                this,
                this.OnUserInitialized);

            Messenger.Default.Register<ApplicationStartupMessage>(
                this,
                this.OnApplicationStartupMessage);

            Messenger.Default.Register<ServerConfigDownloadedMessage>(
                this,
                this.OnServerConfigDownloaded);

            // The user-settings repository may raise its event as soon as it starts, before any
            // gamer signs in, so the handler is attached here.
            this.userSettingsDataRepository = IoC.Get<IUserSettingsDataRepository>();
            this.userSettingsDataRepository.UserSettingsAvailable += this.UserSettingsDataRepository_UserSettingsAvailable;
        }

        /// <summary>
        /// handle server config downloaded event
        /// </summary>
        /// <param name="serverConfigDownloadedMessage"></param>
        void OnServerConfigDownloaded(ServerConfigDownloadedMessage serverConfigDownloadedMessage)
        {
            // A successful config download counts as a success redirect. RedirectToView skips it
            // if the authenticated user has not changed since the last redirect.
            this.RedirectToView(true);
        }

        /// <summary>
        /// Executes when user is initialized.
        /// </summary>
        /// <param name="msg">Message notifying of user initialization.</param>
        public void OnUserInitialized(UserInitializedMessage msg)
        {
            this.RedirectToView(true);
        }

        /// <summary>
        /// Executes when an Xbox Live gamer signs in.
        /// </summary>
        /// <param name="msg">Message notifying of Xbox Live user sign in.</param>
        public void OnGamerSignedIn(XboxLiveUserSignedInMessage msg)
        {
            this.OnGamerSignedIn(msg.GamerTag);
        }

        /// <summary>
        /// Executes when an Xbox Live gamer signs in.
        /// </summary>
        /// <param name="gamerTag">GamerTag of the Xbox Live user sign in.</param>
        private void OnGamerSignedIn(string gamerTag)
        {
            if (Settings.IsAuthenticationEnabled)
            {
                this.AuthenticateSignedInGamer(gamerTag);
            }
            else
            {                
                // With authentication enabled the first branch is taken, so this call always runs
                // the authentication-disabled flow.
                this.HandleSignedInGamerStatusChange();
            }
        }

        private void HandleSignedInGamerStatusChange()
        {
            // A redirect is made only if gamers are signed in, have Xbox Live access and an
            // authenticated user exists. Otherwise the user is sent to the sign-in page.
            if (Settings.IsAuthenticationEnabled)
            {
                // CP available
                var needToReAuthenticateAppOwner =
                    this.SignedInGamerProvider.SignedInGamers.Count > 0 &&
                    this.SignedInGamerProvider.SignedInGamersHaveXboxLiveAccess() &&
                    this.AuthenticatedUserRepository.AuthenticatedUser != null;

                if (needToReAuthenticateAppOwner)
                {
                    this.RedirectToView(true);
                }
                else
                {
                    // This will send the user to the sign in page
                    Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Pages.SignInPage));
                }
            }
            else
            {
                // Authentication disabled flow.
                this.AuthenticatedUserRepository.AddAuthenticatedUser(
                    "AuthenticationDisabledUser",
                    new Common.Authentication.AuthenticatedUser
                    {
                        XboxUserId = 1,
                        AppToken = "NO TOKEN"
                    });

                this.RedirectToView(true);
            }
        }

        /// <summary>
        /// Executes when an Xbox Live gamer signs out.
        /// </summary>
        /// <param name="msg">Message notifying of Xbox Live user sign out.</param>
        public void OnGamerSignedOut(XboxLiveUserSignedOutMessage msg)
        {
            // Check if the user was last recorded as the redirected user
            if (this.LastRedirectedUser != null && this.LastRedirectedUser.GamerTag == msg.GamerTag)
            {
                // Clearing the last redirected user lets the next redirect go through even if the
                // same user object returns.
                this.LastRedirectedUser = null;
            }

            // Stale users are removed before the status is checked, so the check sees the
            // repository after sign-out.
            this.RemoveAuthenticatedUsers();            
            this.HandleSignedInGamerStatusChange();
        }

        /// <summary>
        /// User setting data repository UserSettingsAvailable event handler.
        /// </summary>
        /// <param name="sender">User setting data repository. </param>
        /// <param name="e">Event args.</param>
        private void UserSettingsDataRepository_UserSettingsAvailable(object sender, UserSettingsAvailableEventArgs e)
        {
            // Skip redirect for non application owner user.
            if (e.Gamer == null)
            {
                // Settings events with no gamer cause no navigation.
                return;
            }

            // Only the application owner's settings drive navigation; other gamers' settings
            // arrive without a redirect.
            if (e.Gamer.Gamertag != this.SignedInGamerProvider.ApplicationOwnerUser.Gamertag)
            {
                return;
            }

            // Once the usage-data prompt has been shown, initialization continues through
            // UserInitializedMessage. Otherwise the user goes to the landing page.
            if (this.userSettingsDataRepository.PromptedUserForUsageData)
            {
                Messenger.Default.Send<UserInitializedMessage>(new UserInitializedMessage());
            }
            else
            {
                Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Pages.VodLandingPage));
            }
        }

        /// <summary>
        /// Redirects the user to the VodLandingPage so the process can be complete.
        /// </summary>
        /// <param name="success">Whether the server request was successful or not.</param>
        public void RedirectToView(bool success)
        {
            // This compares by reference, so the redirect runs once per distinct authenticated
            // user object. Repeated triggers for the same user do nothing.
            if (this.LastRedirectedUser == null ||
                this.LastRedirectedUser != this.AuthenticatedUserRepository.AuthenticatedUser)
            {
                this.LastRedirectedUser = this.AuthenticatedUserRepository.AuthenticatedUser;

                if (success && this.AuthenticatedUserRepository.AuthenticatedUser != null)
                {
                    // Without an authenticated user yet, the failure branch below runs instead.
                    if (this.AuthenticatedUserRepository.AuthenticatedUser.IsNewEula)
                    {                        
                        var errorData = new ErrorData();                        
                        Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Pages.EulaPage));
                    }
                    else
                    {
                        // check if application is deep linked
                        this.LaunchService = IoC.Get<IDeepLinkLaunchService>();
                        // Deep-link launches go to the linked content instead of the landing page.
                        if (this.LaunchService.IsApplicationLaunchedDeepLinked)
                        {
                            this.LaunchService.LaunchDeepLink();                            
                        }
                        else
                        {
                            Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Pages.VodLandingPage));
                        }
                    }
                }
                else
                {
                    // Inform the user of the problem!
                    if (!this.SignedInGamerProvider.SignedInGamersHaveXboxLiveAccess())
                    {
                        // Send the user to the sign in page
                        Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Pages.SignInPage));
                    }
                }
            }
        }

        /// <summary>
        /// De-registers from various events
        /// </summary>
        public void StopService()
        {
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this, this.OnGamerSignedOut);
            Messenger.Default.Unregister<XboxLiveUserSignedInMessage>(this, this.OnGamerSignedIn);
            Messenger.Default.Unregister<UserInitializedMessage>(this, this.OnUserInitialized);
            Messenger.Default.Unregister<ApplicationStartupMessage>(this, this.OnApplicationStartupMessage);
            Messenger.Default.Unregister<ServerConfigDownloadedMessage>(this, this.OnServerConfigDownloaded);
            this.userSettingsDataRepository.UserSettingsAvailable -= this.UserSettingsDataRepository_UserSettingsAvailable;
        }

        /// <summary>
        /// Handles the application loaded to load current signed in user data, or cached data dating back to a previous session.
        /// </summary>
        /// <param name="msg">Application startup message with cached data a
        /// bout the application owner/engaged user.</param>
        private void OnApplicationStartupMessage(ApplicationStartupMessage msg)
        {
            // The engaged user index is stored before the signed-in gamers are replayed, so the
            // repository knows it before any of them is handled.
            this.AuthenticatedUserRepository.EngagedUserIndex = msg.EngagedUserIndex;

            // Set up cache with signed in users
            foreach (var gamer in this.SignedInGamerProvider.SignedInGamers)
            {
                // Each gamer already signed in at startup goes through the normal sign-in path,
                // because no sign-in message arrives for them.
                this.OnGamerSignedIn(gamer.Gamertag);
            }
        }    
    }
}
