/*
 * Keeps one user model per signed-in Xbox Live gamer tag and stores bookmarks, playback progress,
 * completed programs, search history, purchases and settings in it, sending the whole model to the
 * CMS after most changes. StartService registers messenger handlers and seeds the dictionary with
 * placeholder models for gamers already on Live. Sign-in adds a placeholder, CMS authentication
 * fetches the stored model to replace it, and sign-out uploads the model and then drops it.
 * Bookmark, search-history, purchase-add and settings members act on ApplicationOwnerUserModel, so
 * that model must be set first. Progress and completion updates go to every user in the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Common.Serialization;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Purchase;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Series;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.User;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    /// <summary>
    /// This implementation of the IUserDataRepository implements the user data repository service, and stores this
    /// information in the CMS
    /// </summary>
    public class CmsUserDataRepositoryService : IBookmarkDataRepository,
                                                IPlaybackProgressDataRepository,
                                                ISearchHistoryDataRepository,
                                                IAppService,
                                                IUserSettingsDataRepository,
                                                IPurchaseHistoryDataRepository
    {
        /// <summary>
        /// Raised once the CMS fetch of a user model finishes, on success and on failure alike,
        /// with the application owner as the gamer, so listeners learn when settings can be read.
        /// </summary>
        public event EventHandler<UserSettingsAvailableEventArgs> UserSettingsAvailable;

        /// <summary>
        /// Keyed by gamer tag, so each gamer has at most one model; the value starts as a
        /// placeholder holding only the gamer tag and is swapped for the CMS copy once it arrives.
        /// </summary>
        private readonly Dictionary<string, CmsUserModel> users = new Dictionary<string, CmsUserModel>();

        /// <summary>
        /// Hands out this same dictionary instance, so callers that change it change the
        /// repository's state directly.
        /// </summary>
        public Dictionary<string, CmsUserModel> Users
        {
            get { return this.users; }
        }

        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        [Inject]
        public ISerialization XmlSerialization { get; set; }

        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        // ReSharper disable MemberCanBePrivate.Global
        public CmsUserModel ApplicationOwnerUserModel { get; set; }

        // ReSharper restore MemberCanBePrivate.Global
        [Inject]
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        /// <summary>
        /// Handlers are registered before the current gamers are read, so sign-ins arriving from
        /// then on go through OnXboxLiveUserSignedIn. Gamers not signed in to Live get no model.
        /// ApplicationOwnerUserModel is set only if the owner's gamer tag is now in Users;
        /// otherwise it keeps its earlier value, which may be null.
        /// </summary>
        public void StartService()
        {
            Messenger.Default.Register<XboxLiveUserSignedInMessage>(this, this.OnXboxLiveUserSignedIn);
            Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, this.OnXboxLiveUserSignedOut);
            Messenger.Default.Register<UserAuthenticatedMessage>(this, this.OnCmsUserAuthenticated);

            var currentSignedInGamers = this.SignedInGamersProvider.SignedInGamers;

            foreach (var signedInGamer in currentSignedInGamers)
            {
                if (signedInGamer.IsSignedInToLive)
                {
                    // User is signed in to live and user object does not exists, create it.
                    this.AddUserToUsersCollection(signedInGamer.Gamertag);
                }
            }

            if (this.Users.Count > 0 && this.SignedInGamersProvider.ApplicationOwnerUser != null
                && this.Users.ContainsKey(this.SignedInGamersProvider.ApplicationOwnerUser.Gamertag))
            {
                this.ApplicationOwnerUserModel = this.Users[this.SignedInGamersProvider.ApplicationOwnerUser.Gamertag];
            }
        }
        #region Signin/out

        /// <summary>
        /// Called through the messenger for each Live sign-in.
        /// </summary>
        private void OnXboxLiveUserSignedIn(XboxLiveUserSignedInMessage obj)
        {
            this.AddSignedInGamerToUserCollection(obj.GamerTag);
        }

        /// <summary>
        /// Adds a placeholder only when the provider knows the gamer and reports them signed in to
        /// Live; a gamer already present keeps their model. The owner model is then looked up
        /// again, since this sign-in may be the owner's.
        /// </summary>
        private void AddSignedInGamerToUserCollection(string gamerTag)
        {
            var signedInGamer = this.SignedInGamersProvider.GetSignedInGamer(gamerTag);

            if (signedInGamer != null)
            {
                if (signedInGamer.IsSignedInToLive)
                {
                    // User is signed in to live and user object does not exists, create it.
                    this.AddUserToUsersCollection(gamerTag);
                }
            }

            if (this.Users.Count > 0 && this.SignedInGamersProvider.ApplicationOwnerUser != null
                && this.Users.ContainsKey(this.SignedInGamersProvider.ApplicationOwnerUser.Gamertag))
            {
                // if we are already signed in and app user is new just re-set the ApplicationOwnerUserModel
                this.ApplicationOwnerUserModel = this.Users[this.SignedInGamersProvider.ApplicationOwnerUser.Gamertag];
            }
        }

        /// <summary>
        /// The placeholder is ensured first so OnUserRetrieved has an entry to replace. The CMS
        /// request goes out only if the gamer tag is among the authenticated users and both a local
        /// model and an authenticated record exist. The URI is built from the Xbox user id, written
        /// with the invariant culture, and the message's app token is passed with the request.
        /// </summary>
        private void OnCmsUserAuthenticated(UserAuthenticatedMessage obj)
        {
            var gamerTag = obj.GamerTag;

            this.AddSignedInGamerToUserCollection(gamerTag);

            CmsUserModel user;
            this.Users.TryGetValue(gamerTag, out user);
            if (this.AuthenticatedUserRepository.AuthenticatedUserGamerTags()
                .Contains(obj.GamerTag))
            {
                var authenticatedUser = this.AuthenticatedUserRepository.GetAuthenticatedUserByGamerTag(gamerTag);

                if (user != null && authenticatedUser != null)
                {
                    this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsUserModel>(
                        CmsReferenceUriHelper.GetUserUri(
                            authenticatedUser.XboxUserId.ToString(CultureInfo.InvariantCulture)),
                        obj.AppToken, this.OnUserRetrieved, this.OnUserRetrievedFailed,
                        false);
                }
            }
        }

        /// <summary>
        /// Adds nothing for a gamer tag already in the dictionary, so a model already loaded from
        /// the CMS is not overwritten by a blank placeholder.
        /// </summary>
        private void AddUserToUsersCollection(string gamerTag)
        {
            if (!this.Users.ContainsKey(gamerTag))
            {
                this.Users.Add(gamerTag, new CmsUserModel() { GamerTag = gamerTag });
            }
        }

        /// <summary>
        /// Persisting must come before removal, because PersistUserDataToService finds the model
        /// through Users and would find nothing once it is gone.
        /// </summary>
        private void OnXboxLiveUserSignedOut(XboxLiveUserSignedOutMessage obj)
        {
            this.PersistUserDataToService(obj.GamerTag);
            if (this.Users.ContainsKey(obj.GamerTag))
            {
                this.Users.Remove(obj.GamerTag);
            }
        }

        #endregion

        /// <summary>
        /// Uploads only when the gamer tag is authenticated, an authenticated record and a local
        /// model exist, and the application owner is present and signed in to Live; in any other
        /// case it does nothing. Dictionary keys are unique, so SingleOrDefault finds at most one
        /// pair and gives a default pair with a null Value when the tag is missing. The model is
        /// serialized to XML and PUT to the user URI. The completion callback ignores both the
        /// success flag and the response.
        /// </summary>
        private void PersistUserDataToService(string gamerTag)
        {
            if (this.AuthenticatedUserRepository.AuthenticatedUserGamerTags().Contains(gamerTag))
            {
                var authenticatedUser = this.AuthenticatedUserRepository.GetAuthenticatedUserByGamerTag(gamerTag);

                var user = this.Users.Where(u => u.Key == gamerTag).SingleOrDefault();

                var gamer = this.SignedInGamersProvider.ApplicationOwnerUser;

                if (authenticatedUser != null && user.Value != null && gamer != null && gamer.IsSignedInToLive)
                {
                    var userModelXml = this.XmlSerialization.Serialize(user.Value);

                    this.NetworkWebRequestMaker.PutContentToUrl(userModelXml,
                        CmsReferenceUriHelper.PutUserUri(
                            authenticatedUser.XboxUserId.ToString(CultureInfo.InvariantCulture)), (success, response) =>
                            {
                                //no-op
                            });
                }
            }
        }

        /// <summary>
        /// Only the messenger registrations are undone; Users and ApplicationOwnerUserModel keep
        /// their contents.
        /// </summary>
        public void StopService()
        {
            Messenger.Default.Unregister<XboxLiveUserSignedInMessage>(this, this.OnXboxLiveUserSignedIn);
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this, this.OnXboxLiveUserSignedOut);
            Messenger.Default.Unregister<UserAuthenticatedMessage>(this, this.OnCmsUserAuthenticated);
        }

        /// <summary>
        /// A fetched model is kept only if its gamer tag still has an entry, so a reply that
        /// arrives after that gamer signed out is dropped. The owner model is then re-read from
        /// Users, since the replaced entry may be the owner's, and listeners are told settings are
        /// ready.
        /// </summary>
        public void OnUserRetrieved(string result, CmsUserModel userModel)
        {
            if (this.Users.ContainsKey(userModel.GamerTag))
            {
                this.Users[userModel.GamerTag] = userModel;

                if (this.SignedInGamersProvider.ApplicationOwnerUser != null)
                {
                    this.ApplicationOwnerUserModel = this.Users[this.SignedInGamersProvider.ApplicationOwnerUser.Gamertag];
                    this.InvokeUserSettingsAvailable(new UserSettingsAvailableEventArgs {Gamer = this.SignedInGamersProvider.ApplicationOwnerUser});
                }
            }
        }

        /// <summary>
        /// On failure the placeholder stays in place, but the event is still raised so listeners
        /// waiting for settings are not left waiting.
        /// </summary>
        public void OnUserRetrievedFailed(Exception ex)
        {
            this.InvokeUserSettingsAvailable(new UserSettingsAvailableEventArgs { Gamer = this.SignedInGamersProvider.ApplicationOwnerUser});
        }

        /// <summary>
        /// The list is chosen by content type, so a program bookmark lands in ProgramBookmarks and
        /// a series bookmark in SeriesBookmarks. For any other type a new list is returned that no
        /// user model holds. No check for an existing bookmark with the same id is made.
        /// </summary>
        public void AddBookmark(MediaContentModel contentModel)
        {
            var list = this.GetMediaContentBookmarks(contentModel, this.ApplicationOwnerUserModel);
            list.Add(new CmsBookmarkModel
            {
                ContentId = contentModel.Id,
                LastVisited = DateTime.UtcNow
            });

            this.PersistUserDataToService(this.ApplicationOwnerUserModel.GamerTag);
        }

        /// <summary>
        /// Uploads only when at least one bookmark with the content id was removed, so removing
        /// something not bookmarked sends nothing to the service.
        /// </summary>
        public void RemoveBookmark(MediaContentModel contentModel)
        {
            var list = this.GetMediaContentBookmarks(contentModel, this.ApplicationOwnerUserModel);
            if (list.RemoveAll(b => b.ContentId == contentModel.Id) > 0)
            {
                this.PersistUserDataToService(this.ApplicationOwnerUserModel.GamerTag);
            }
        }

        /// <summary>
        /// Always adds to CastAndCrewmemberBookmarks, without checking for a bookmark that already
        /// has this id.
        /// </summary>
        public void AddBookmark(CastAndCrewmemberModel castAndCrewmemberModel)
        {
            this.ApplicationOwnerUserModel.CastAndCrewmemberBookmarks.Add(new CmsBookmarkModel()
            {
                ContentId = castAndCrewmemberModel.Id,
                LastVisited = DateTime.UtcNow
            });
            this.PersistUserDataToService(this.ApplicationOwnerUserModel.GamerTag);
        }

        public void RemoveBookmark(CastAndCrewmemberModel castAndCrewmemberModel)
        {
            var list = this.ApplicationOwnerUserModel.CastAndCrewmemberBookmarks;
            if (list.RemoveAll(b => b.ContentId == castAndCrewmemberModel.Id) > 0)
            {
                this.PersistUserDataToService(this.ApplicationOwnerUserModel.GamerTag);
            }
        }

        /// <summary>
        /// Episodes, movies and programs are looked up in ProgramBookmarks and series in
        /// SeriesBookmarks; any other type returns false.
        /// </summary>
        public bool IsBookmarked(MediaContentModel contentModel)
        {
            var isBookmarked = false;

            if (contentModel is EpisodeModel || contentModel is MovieModel || contentModel is ProgramModel)
            {
                var favorites = this.ApplicationOwnerUserModel.ProgramBookmarks;
                isBookmarked = favorites.Any(bookmark => bookmark.ContentId == contentModel.Id);
            }
            else if (contentModel is SeriesModel)
            {
                var favorites = this.ApplicationOwnerUserModel.SeriesBookmarks;
                isBookmarked = favorites.Any(bookmark => bookmark.ContentId == contentModel.Id);
            }
            return isBookmarked;
        }

        #region GetBookmarksContent

        /// <summary>
        /// Walks every signed-in user. For each one, separate request chains for program and series
        /// bookmarks are started, and each result is handed to the callback as it arrives.
        /// </summary>
        public void GetBookmarkedContentForAllUsers(Action<MediaContentModel> actionToInvokeWhenResultIsAvailable)
        {
            foreach (var user in this.Users)
            {
                this.GetProgramBookmarks(user.Value.ProgramBookmarks, actionToInvokeWhenResultIsAvailable);
                this.GetSeriesBookmarks(user.Value.SeriesBookmarks, actionToInvokeWhenResultIsAvailable);
            }
        }

        private void GetProgramBookmarks(List<CmsBookmarkModel> bookmarks, Action<MediaContentModel> actionToInvokeWhenResultIsAvailable)
        {
            this.GetProgramBookmarks(0, bookmarks, actionToInvokeWhenResultIsAvailable);
        }

        /// <summary>
        /// Requests run one after another rather than in parallel: the fetch for the next index
        /// starts only inside the callback of the current one. With three bookmarks, indexes 0, 1
        /// and 2 are fetched in order, and the call with index 3 returns. The callback gets null
        /// when the response holds no Programs, and otherwise the first program.
        /// </summary>
        private void GetProgramBookmarks(int bookmarkIndex, List<CmsBookmarkModel> bookmarks, Action<MediaContentModel> actionToInvokeWhenResultIsAvailable)
        {
            if (bookmarkIndex >= bookmarks.Count)
            {
                return;
            }

            var bookmark = bookmarks[bookmarkIndex];

            var uri = CmsReferenceUriHelper.GetContentByIdUri(bookmark.ContentId);

            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsProgramsRootModel>(uri, (resultString, result) =>
            {
                actionToInvokeWhenResultIsAvailable(result.Programs != null ? result.Programs.Content.FirstOrDefault() : null);

                // make a last array recursive call to get the next item till we hit the last item.
                this.GetProgramBookmarks(++bookmarkIndex, bookmarks, actionToInvokeWhenResultIsAvailable);
            });
        }

        private void GetSeriesBookmarks(List<CmsBookmarkModel> bookmarks, Action<MediaContentModel> actionToInvokeWhenResultIsAvailable)
        {
            this.GetSeriesBookmarks(0, bookmarks, actionToInvokeWhenResultIsAvailable);
        }

        /// <summary>
        /// Same chain as for program bookmarks, but a response with no series overview is skipped
        /// rather than passed on as null. The content id is turned into a string with the invariant
        /// culture.
        /// </summary>
        private void GetSeriesBookmarks(int bookmarkIndex, List<CmsBookmarkModel> bookmarks, Action<MediaContentModel> actionToInvokeWhenResultIsAvailable)
        {
            if (bookmarkIndex >= bookmarks.Count)
            {
                return;
            }

            var bookmark = bookmarks[bookmarkIndex];

            var uri = CmsReferenceUriHelper.GetSeriesByIdUri(bookmark.ContentId.ToString(CultureInfo.InvariantCulture));

            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsSeriesRootModel>(uri, (resultString, result) =>
            {
                if (result.Series.SeriesOverview != null)
                {
                    actionToInvokeWhenResultIsAvailable(result.Series.SeriesOverview);
                }

                // make a last array recursive call to get the next item till we hit the last item.
                this.GetSeriesBookmarks(++bookmarkIndex, bookmarks, actionToInvokeWhenResultIsAvailable);
            });
        }

        /// <summary>
        /// This function returns the bookmark object constructed out of the mediaContentModel based on the content type
        /// </summary>
        /// <param name="mediaContentModel"></param>
        /// <returns></returns>
        private CmsBookmarkModel GetReturnBookmark(MediaContentModel mediaContentModel)
        {
            // ParentalRating comes only from a ProgramModel, and other types get an empty string.
            // LastVisited is set in local time, while the bookmarks added in AddBookmark use UTC.
            var programModel = mediaContentModel as ProgramModel;

            return new CmsBookmarkModel
            {
                ContentId = mediaContentModel.Id,
                HighDef = mediaContentModel.HighDef,
                LastVisited = DateTime.Now,
                ParentalRating = programModel != null ? programModel.ParentalRating : string.Empty,
                StarRating = mediaContentModel.StarRating,
                Thumbnail = mediaContentModel.Thumbnail,
                Title = mediaContentModel.Title
            };
        }

        #endregion

        #region Get/Set Bookmark

        /// <summary>
        /// This function gets the right bookmark list based on the content type.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private List<CmsBookmarkModel> GetMediaContentBookmarks(MediaContentModel contentModel, CmsUserModel user)
        {
            // Starts with a new empty list so a content type that matches neither branch still
            // yields a list that is not null.
            var bookmarks = new List<CmsBookmarkModel>();
            if (contentModel is ProgramModel)
            {
                bookmarks = user.ProgramBookmarks;
            }
            else if (contentModel is SeriesModel)
            {
                bookmarks = user.SeriesBookmarks;
            }

            return bookmarks;
        }

        #endregion

        #region Playback position

        /// <summary>
        /// Every signed-in user gets the same position, and each user is uploaded separately, so
        /// one call sends one request per user. An existing entry for the program is updated in
        /// place; otherwise a new entry is added.
        /// </summary>
        public void SetProgress(ProgramModel program, TimeSpan position)
        {
            foreach (var user in this.Users)
            {
                var progress = user.Value.ProgressList.Where(user1 => user1.ProgramId == program.Id).FirstOrDefault();

                if (progress != null)
                {
                    progress.Position = position;
                }
                else
                {
                    user.Value.ProgressList.Add(new CmsProgress
                    {
                        ProgramId = program.Id,
                        Position = position,
                    });
                }

                this.PersistUserDataToService(user.Value.GamerTag);
            }
        }

        /// <summary>
        /// Only users that held an entry for the program are uploaded.
        /// </summary>
        public void RemoveProgress(ProgramModel program)
        {
            foreach (var user in this.Users)
            {
                var progress = user.Value.ProgressList.Where(user1 => user1.ProgramId == program.Id).FirstOrDefault();

                if (progress != null)
                {
                    user.Value.ProgressList.Remove(progress);
                    this.PersistUserDataToService(user.Value.GamerTag);
                }
            }
        }

        /// <summary>
        /// Returns the first match in dictionary enumeration order. With two users holding
        /// different positions, the one reached first wins. Returns TimeSpan.Zero when no user has
        /// an entry.
        /// </summary>
        public TimeSpan GetProgress(ProgramModel program)
        {
            foreach (var user in this.Users)
            {
                var progress = user.Value.ProgressList.Where(user1 => user1.ProgramId == program.Id).FirstOrDefault();

                if (progress != null)
                {
                    return progress.Position;
                }
            }

            return TimeSpan.Zero;
        }

        #endregion

        #region Completed program

        /// <summary>
        /// Adds the program id to every user's completed list and uploads each one.
        /// </summary>
        public void SetCompleted(ProgramModel program)
        {
            foreach (var user in this.Users)
            {
                user.Value.CompletedList.Add(program.Id);
                // save the user with GT to the service
                this.PersistUserDataToService(user.Value.GamerTag);
            }
        }

        /// <summary>
        /// Every user is uploaded, whether or not their list held the id.
        /// </summary>
        public void RemoveCompleted(ProgramModel program)
        {
            foreach (var user in this.Users)
            {
                user.Value.CompletedList.Remove(program.Id);
                this.PersistUserDataToService(user.Value.GamerTag);
            }
        }

        public bool GetCompleted(ProgramModel program)
        {
            // FirstOrDefault on a dictionary gives a default KeyValuePair whose Value is null when
            // no user has the id, which is how the check below tells found from not found.
            var user = this.Users.Where(user1 => user1.Value.CompletedList.Contains(program.Id)).FirstOrDefault();

            if (user.Value == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion

        #region SearchHistory
        /// <summary>
        /// New queries go to the front, so the list runs newest first. A query already in the list
        /// is neither moved nor uploaded.
        /// </summary>
        public void AddSearchHistory(string query)
        {
            // don't add an empty string to history
            if (string.IsNullOrEmpty(query))
            {
                return;
            }

            if (!this.ApplicationOwnerUserModel.SearchHistoryList.Contains(query))
            {
                // When the list has reached eight entries, everything from index 7 on is removed,
                // keeping the seven newest. For example, with seven entries an insert makes eight,
                // and RemoveRange(7, 1) drops the oldest.
                this.ApplicationOwnerUserModel.SearchHistoryList.Insert(0, query);

                // check if we need to clean up past older entries
                if (this.ApplicationOwnerUserModel.SearchHistoryList.Count > 7)
                {
                    this.ApplicationOwnerUserModel.SearchHistoryList.RemoveRange(7, this.ApplicationOwnerUserModel.SearchHistoryList.Count - 7);
                }

                this.PersistUserDataToService(this.ApplicationOwnerUserModel.GamerTag);
            }
        }

        public void GetSearchHistory(Action<List<string>> searchHistory)
        {
            // The callback is run at once with the owner's live list rather than a copy, so
            // changes it makes go straight into the model.
            searchHistory(this.ApplicationOwnerUserModel.SearchHistoryList);
        }
        #endregion

        /// <summary>
        /// The user's preferred language for viewing programs with closed captioning
        /// </summary>
        public string ClosedCaptionLanguage
        {
            // Reads and writes the owner's model, and every set is uploaded, even when the value
            // has not changed.
            get { return this.ApplicationOwnerUserModel.ClosedCaptionLanguage; }
            set
            {
                this.ApplicationOwnerUserModel.ClosedCaptionLanguage = value;
                this.PersistUserDataToService(this.ApplicationOwnerUserModel.GamerTag);
            }
        }

        /// <summary>
        /// Checks the purchases of every signed-in user, not only the owner, so content bought by
        /// any user on the console counts as purchased.
        /// </summary>
        public bool GetIsPurchased(MediaContentModel media)
        {
            if (media == null)
            {
                return false;
            }
            else
            {
                return this.Users.Values.Any(user => user.PurchasedVideos.Any(video => video.ContentId == media.Id));
            }
        }

        /// <summary>
        /// A null media item or an empty receipt is ignored. Otherwise a record is added without
        /// checking for one with the same content id, and the owner is uploaded.
        /// </summary>
        public void AddPurchasedMedia(MediaContentModel media, string receipt)
        {
            if (media == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(receipt))
            {
                return;
            }

            this.ApplicationOwnerUserModel.PurchasedVideos.Add(new CmsPurchaseRecord() { ContentId = media.Id, Receipt = receipt });
            this.PersistUserDataToService(this.ApplicationOwnerUserModel.GamerTag);
        }

        /// <summary>
        /// Only the first record matching the content id is removed. The owner is uploaded whether
        /// or not a record was found.
        /// </summary>
        public void RemovePurchasedMedia(MediaContentModel media)
        {
            if (media == null)
            {
                return;
            }

            var item = this.ApplicationOwnerUserModel.PurchasedVideos.Where(x => x.ContentId == media.Id).FirstOrDefault();
            if (item != null)
            {
                this.ApplicationOwnerUserModel.PurchasedVideos.Remove(item);
            }

            this.PersistUserDataToService(this.ApplicationOwnerUserModel.GamerTag);
        }

        /// <summary>
        /// Determines whether data should be sent to the service or not
        /// </summary>
        public bool SendUsageData
        {
            // Backed by the owner's model; each set is uploaded.
            get { return this.ApplicationOwnerUserModel.SendUsageData; }

            set
            {
                this.ApplicationOwnerUserModel.SendUsageData = value;
                this.PersistUserDataToService(this.ApplicationOwnerUserModel.GamerTag);
            }
        }

        /// <summary>
        /// Determines true if telemetry prompt already occurred 
        /// </summary>
        public bool PromptedUserForUsageData
        {
            // Backed by the owner's model; each set is uploaded.
            get { return this.ApplicationOwnerUserModel.PromptedUserForUsageData; }

            set
            {
                this.ApplicationOwnerUserModel.PromptedUserForUsageData = value;
                this.PersistUserDataToService(this.ApplicationOwnerUserModel.GamerTag);
            }
        }

        private void InvokeUserSettingsAvailable(UserSettingsAvailableEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null reference.
            var handler = this.UserSettingsAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Returns bool for notified presence sharing for gamer
        /// </summary>
        /// <param name="gamerTag"></param>
        /// <returns></returns>
        public bool GetNotifiedPresenceSharingForGamer(string gamerTag)
        {
            // An unknown gamer tag gives false rather than throwing.
            return this.Users.ContainsKey(gamerTag) && this.Users[gamerTag].NotifiedPresenceSharing;
        }

        /// <summary>
        /// Sets presence sharing notification bool as TRUE
        /// </summary>
        /// <param name="gamerTag"></param>
        public void SetNotifiedPresenceSharingForGamer(string gamerTag)
        {
            // Gamer tags with no model are ignored. For a known gamer the flag is set on that
            // gamer's own model, not the owner's, and only that gamer is uploaded.
            if (!this.Users.ContainsKey(gamerTag))
            {
                return;
            }

            var user = this.Users[gamerTag];
            user.NotifiedPresenceSharing = true;
            this.PersistUserDataToService(gamerTag);
        }
    }
}
