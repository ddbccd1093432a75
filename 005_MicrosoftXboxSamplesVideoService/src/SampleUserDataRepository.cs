/*
 * Keeps per-gamer bookmarks, playback progress, completed programs, search history, purchases and
 * settings in memory for every gamer signed in to Xbox Live. StartService subscribes to sign-in
 * and sign-out messages and seeds the dictionary from the gamers already signed in; sign-out drops
 * that gamer's data. Most writes are applied to every tracked user, while most reads match any
 * user. The single-value settings use whichever user the dictionary enumerates first. Adding a new
 * user raises UserSettingsAvailable for the application owner whenever the provider reports one.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.Serialization;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Sample.Models;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Ninject;

#endregion

namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    /// <summary>
    /// Sample user data repository
    /// </summary>
    public class SampleUserDataRepository
        : IBookmarkDataRepository,
          IPlaybackProgressDataRepository,
          ISearchHistoryDataRepository,
          IAppService,
          IUserSettingsDataRepository,
          IPurchaseHistoryDataRepository
    {
        /// <summary>
        /// Keyed by gamertag. A user is removed on sign-out, and all data lives in memory only.
        /// </summary>
        private Dictionary<string, SampleUserModel> users = new Dictionary<string, SampleUserModel>();

        /// <summary>
        /// Backing delegate for the public event; the explicit accessors below forward
        /// subscriptions to it so InvokeUserSettingsAvailable can read and raise it.
        /// </summary>
        private event EventHandler<UserSettingsAvailableEventArgs> UserSettingsAvailableEvent;
        public event EventHandler<UserSettingsAvailableEventArgs> UserSettingsAvailable
        {
            add { UserSettingsAvailableEvent += value; }
            remove { UserSettingsAvailableEvent -= value; }
        }

        /// <summary>
        /// Gets or sets the XML serialization.
        /// </summary>
        /// <value>
        /// The XML serialization.
        /// </value>
        [Inject]
        public ISerialization XmlSerialization { get; set; }

        /// <summary>
        /// Gets or sets the signed in gamers provider
        /// </summary>
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        #region IAppService Members

        /// <summary>
        /// Starts the service.
        /// </summary>
        public void StartService()
        {
            // Handlers are registered before the existing gamers are scanned; a gamer reported by
            // both paths is still added once, because AddUserToUsersCollection skips gamertags it
            // already holds.
            Messenger.Default.Register<XboxLiveUserSignedInMessage>(this, OnXboxLiveUserSignedIn);
            Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, OnXboxLiveUserSignedOut);

            var signedInGamers = SignedInGamersProvider.SignedInGamers;
            foreach (var gamer in signedInGamers)
            {
                // Gamers signed in locally but not to Live get no data entry.
                if (gamer.IsSignedInToLive)
                {
                    AddUserToUsersCollection(gamer.Gamertag);
                }
            }
        }

        private void OnXboxLiveUserSignedIn(XboxLiveUserSignedInMessage obj)
        {
            // The message only carries a gamertag, so the provider is asked again to confirm that
            // gamer is signed in to Live.
            var signInGamer = SignedInGamersProvider.GetSignedInGamer(obj.GamerTag);
            if (signInGamer != null && signInGamer.IsSignedInToLive)
            {
                AddUserToUsersCollection(obj.GamerTag);
            }
        }

        private void AddUserToUsersCollection(string gamerTag)
        {
            // A duplicate sign-in is ignored, so an existing user's bookmarks and history are not
            // reset to an empty model.
            if(!users.ContainsKey(gamerTag))
            {
                var user = new SampleUserModel
                {
                    GamerTag = gamerTag
                };
                users.Add(user.GamerTag, user);
                
                // if we have the ApplicationOwner then raise the user settings available event
                if (SignedInGamersProvider.ApplicationOwnerUser != null)
                {
                    // The event carries the application owner, not the gamer just added, and fires
                    // once per newly added user.
                    InvokeUserSettingsAvailable(new UserSettingsAvailableEventArgs { Gamer = SignedInGamersProvider.ApplicationOwnerUser});
                }
            }
        }

        private void OnXboxLiveUserSignedOut(XboxLiveUserSignedOutMessage obj)
        {
            users.Remove(obj.GamerTag);
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        public void StopService()
        {
            // Only the message subscriptions are dropped; the users collected so far stay in the
            // dictionary.
            Messenger.Default.Unregister<XboxLiveUserSignedInMessage>(this, OnXboxLiveUserSignedIn);
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this, OnXboxLiveUserSignedOut);
        }

        /// <summary>
        /// Adds the bookmark.
        /// </summary>
        /// <param name="contentModel">The content model.</param>
        public void AddBookmark(MediaContentModel contentModel)
        {
            foreach (var user in users)
            {
                // No duplicate check is made, so calling this twice stores two bookmarks with the
                // same id. The target list is chosen by content type in GetMediaContentBookmarks.
                GetMediaContentBookmarks(contentModel, user.Value).Add(new SampleBookmarkModel { ContentId = contentModel.Id, LastVisited = DateTime.UtcNow });
            }
        }

        /// <summary>
        /// Removes the bookmark.
        /// </summary>
        /// <param name="contentModel">The content model.</param>
        public void RemoveBookmark(MediaContentModel contentModel)
        {
            foreach (var user in users)
            {
                var returnBookmarks = GetMediaContentBookmarks(contentModel, user.Value);
                // Removes every bookmark with the id, as repeated AddBookmark calls can store two.
                returnBookmarks.RemoveAll(b => b.ContentId == contentModel.Id);
            }
        }

        /// <summary>
        /// Adds the bookmark.
        /// </summary>
        /// <param name="castAndCrewmemberModel">The cast and crewmember model.</param>
        public void AddBookmark(CastAndCrewmemberModel castAndCrewmemberModel)
        {
            foreach (var user in users)
            {
                // Cast and crew bookmarks have a single list per user, so no type dispatch is
                // needed here.
                user.Value.CastAndCrewmemberBookmarks.Add(new SampleBookmarkModel { ContentId = castAndCrewmemberModel.Id, LastVisited = DateTime.UtcNow });
            }
        }

        /// <summary>
        /// Removes the bookmark.
        /// </summary>
        /// <param name="castAndCrewmemberModel">The cast and crewmember model.</param>
        public void RemoveBookmark(CastAndCrewmemberModel castAndCrewmemberModel)
        {
            foreach (var user in users)
            {
                var returnBookmarks = user.Value.CastAndCrewmemberBookmarks;
                // Removes every bookmark with the id, as the same cast member can be bookmarked twice.
                returnBookmarks.RemoveAll(b => b.ContentId == castAndCrewmemberModel.Id);
            }
        }

        /// <summary>
        /// Checks if the given media content is bookmarked.
        /// </summary>
        /// <param name="contentModel">Content to check.</param>
        /// <returns>True if given content is bookmarked, otherwise false.</returns>
        public bool IsBookmarked(MediaContentModel contentModel)
        {
            // Starts false and is OR-ed across users, so with no users tracked the result is
            // false.
            bool isBookmarked = false;
            foreach (var user in users)
            {
                if (contentModel is EpisodeModel || contentModel is MovieModel || contentModel is ProgramModel)
                {
                    // A match for any user counts. Content that is neither a program, episode,
                    // movie nor series leaves the result unchanged.
                    isBookmarked |= user.Value.ProgramBookmarks.Any(bookmark => bookmark.ContentId == contentModel.Id);
                }
                else if (contentModel is SeriesModel)
                {
                    // Series content is checked only against series bookmarks, never against
                    // program bookmarks.
                    isBookmarked |= user.Value.SeriesBookmarks.Any(bookmark => bookmark.ContentId == contentModel.Id);
                }
            }
            return isBookmarked;
        }

        /// <summary>
        /// Calls the callback once per stored bookmark per user, so an id bookmarked by two users,
        /// or twice by one user, is reported more than once. Program bookmarks are reported before
        /// series bookmarks for each user.
        /// </summary>
        public void GetBookmarkedContentForAllUsers(Action<MediaContentModel> actionToInvokeWhenResultIsAvailable)
        {
            foreach (var user in users)
            {
                GetProgramBookmarks(user.Value.ProgramBookmarks, actionToInvokeWhenResultIsAvailable);
                GetSeriesBookmarks(user.Value.SeriesBookmarks, actionToInvokeWhenResultIsAvailable);
            }
        }

        private void GetProgramBookmarks(List<SampleBookmarkModel> bookmarks, Action<MediaContentModel> actionToInvokeWhenResultIsAvailable)
        {
            foreach (var bookmark in bookmarks)
            {
                // Only the id is stored in a bookmark, so a sample movie from SampleSettings is
                // used as a template and given the bookmarked id; every program bookmark therefore
                // comes back as that movie model.
                var movie = SampleSettings.Movie();
                movie.Id = bookmark.ContentId;
                actionToInvokeWhenResultIsAvailable(movie);
            }
        }

        private void GetSeriesBookmarks(List<SampleBookmarkModel> bookmarks, Action<MediaContentModel> actionToInvokeWhenResultIsAvailable)
        {
            foreach (var bookmark in bookmarks)
            {
                // Same approach as for programs: the sample series supplies everything except the
                // id.
                var series = SampleSettings.Series();
                series.Id = bookmark.ContentId;
                actionToInvokeWhenResultIsAvailable(series);
            }
        }

        private SampleBookmarkModel GetReturnBookmark(MediaContentModel mediaContentModel)
        {
            var programModel = mediaContentModel as ProgramModel;

            return new SampleBookmarkModel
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

        /// <summary>
        /// Returns the user's own list for program or series content, so callers can change it in
        /// place. Any other content type gets a fresh empty list that belongs to no user, so adding
        /// to or removing from it leaves the stored data unchanged.
        /// </summary>
        private List<SampleBookmarkModel> GetMediaContentBookmarks(MediaContentModel contentModel, SampleUserModel user)
        {
            List<SampleBookmarkModel> returnBookmarks = new List<SampleBookmarkModel>();
            if (contentModel is ProgramModel)
            {
                returnBookmarks = user.ProgramBookmarks;
            }
            else if (contentModel is SeriesModel)
            {
                returnBookmarks = user.SeriesBookmarks;
            }

            return returnBookmarks;
        }

        /// <summary>
        /// Sets a program's progress.
        /// </summary>
        /// <param name="program">The program.</param>
        /// <param name="position">The position.</param>
        public void SetProgress(ProgramModel program, TimeSpan position)
        {
            foreach (var user in users)
            {
                // Updates the existing entry when there is one, otherwise appends; this keeps at
                // most one progress entry per program id for each user.
                var progress = user.Value.ProgressList.Where(user2 => user2.ProgramId == program.Id).FirstOrDefault();
                if (progress != null)
                {
                    progress.Position = position;
                }
                else
                {
                    user.Value.ProgressList.Add(new SampleProgress { ProgramId = program.Id, Position = position });
                }
            }
        }

        /// <summary>
        /// Removes a program's progress.
        /// </summary>
        /// <param name="program">The program.</param>
        public void RemoveProgress(ProgramModel program)
        {
            foreach (var user in users)
            {
                // Removing only the first match is enough, because SetProgress never stores two
                // entries for the same program.
                var progress = user.Value.ProgressList.Where(user2 => user2.ProgramId == program.Id).FirstOrDefault();
                if (progress != null)
                {
                    user.Value.ProgressList.Remove(progress);
                }
            }
        }

        /// <summary>
        /// Gets a program's progress.
        /// </summary>
        /// <param name="program">The program.</param>
        /// <returns>The program's TimeSpan position.</returns>
        public TimeSpan GetProgress(ProgramModel program)
        {
            // Returns the position from the first user found holding an entry for the program;
            // when no user has one, the result is zero, i.e. play from the start.
            foreach (var user in users)
            {
                var progress = user.Value.ProgressList.Where(user2 => user2.ProgramId == program.Id).FirstOrDefault();
                if (progress != null)
                {
                    return progress.Position;
                }
            }

            return TimeSpan.Zero;
        }

        /// <summary>
        /// Adds a program to the list of completed programs.
        /// </summary>
        /// <param name="program">The program.</param>
        public void SetCompleted(ProgramModel program)
        {
            foreach (var user in users)
            {
                // The id is added without checking whether it is already present.
                user.Value.CompletedList.Add(program.Id);
            }
        }
        /// <summary>
        /// Removes a program from the list of completed programs.
        /// </summary>
        /// <param name="program">The program.</param>
        public void RemoveCompleted(ProgramModel program)
        {
            foreach (var user in users)
            {
                user.Value.CompletedList.Remove(program.Id);
            }
        }

        /// <summary>
        /// Checks if a program is on the list of completed programs.
        /// </summary>
        /// <param name="program">The program.</param>
        /// <returns>True if the program is on the list of completed programs.</returns>
        public bool GetCompleted(ProgramModel program)
        {
            // FirstOrDefault on the dictionary yields a default key/value pair when nothing
            // matches, whose Value is null; that null is how "no user completed it" is detected.
            var user = users.Where(user2 => user2.Value.CompletedList.Contains(program.Id)).FirstOrDefault();

            if (user.Value == null)
            {
                return false;
            }

            return true;
        }

        public void AddSearchHistory(string query)
        {
            // Null or empty queries are ignored.
            if (string.IsNullOrEmpty(query))
            {
                return;
            }

            foreach (var user in users)
            {
                // A query the user already has is skipped rather than moved to the front, so the
                // list keeps its first-search order for repeats.
                if (!user.Value.SearchHistoryList.Contains(query))
                {
                    // Newest searches go to index 0.
                    user.Value.SearchHistoryList.Insert(0, query);

                    if (user.Value.SearchHistoryList.Count > 7)
                    {
                        // Caps the history at seven entries by cutting the oldest tail. For
                        // example, a full list of 7 becomes 8 after an insert, and RemoveRange(7,
                        // 1) drops the entry at index 7.
                        user.Value.SearchHistoryList.RemoveRange(7, user.Value.SearchHistoryList.Count - 7);
                    }
                }
            }
        }

        public void GetSearchHistory(Action<List<string>> searchHistory)
        {
            // With no users the callback is never invoked, so callers should not wait on it.
            // Otherwise only the first enumerated user's history is returned, as the live list.
            if (users.Count > 0)
            {
                searchHistory(users.ElementAt(0).Value.SearchHistoryList);
            }
        }

        /// <summary>
        /// Reads and writes only the first enumerated user; returns null when nobody is tracked,
        /// and a set with no users is discarded.
        /// </summary>
        public string ClosedCaptionLanguage
        {
            get
            {
                if (users.Count > 0)
                {
                    return users.ElementAt(0).Value.ClosedCaptionLanguage;
                }

                return null;
            }
            set
            {
                if (users.Count > 0)
                {
                    users.ElementAt(0).Value.ClosedCaptionLanguage = value;
                }
            }
        }

        public bool GetIsPurchased(MediaContentModel media)
        {
            // True when any tracked user owns the media id.
            bool result = users.Values.Any(x => x.PurchasedVideos.Any(y => y == media.Id));
            return result;
        }

        public void AddPurchasedMedia(MediaContentModel media, string receipt)
        {
            // Wasn't able to find sample purchase so returning
            if (media == null)
            {
                return;
            }

            foreach (var user in users)
            {
                // The purchase is recorded only for the user whose gamertag equals the application
                // owner's, so other signed-in users see it only through GetIsPurchased, which
                // checks all users.
                if (user.Key == SignedInGamersProvider.ApplicationOwnerUser.Gamertag)
                {
                    user.Value.PurchasedVideos.Add(media.Id);
                }
            }
        }

        public void RemovePurchasedMedia(MediaContentModel media)
        {
            foreach (var user in users)
            {
                // Checked per user, so media owned by several users is removed from each of them.
                if (user.Value.PurchasedVideos.Contains(media.Id))
                {
                    user.Value.PurchasedVideos.Remove(media.Id);
                }
            }
        }

        /// <summary>
        /// Same first-user rule as ClosedCaptionLanguage; defaults to false when no user is
        /// tracked.
        /// </summary>
        public bool SendUsageData
        {
            get
            {
                if (users.Count > 0)
                {
                    return users.ElementAt(0).Value.SendUsageData;
                }

                return false;
            }
            set
            {
                if (users.Count > 0)
                {
                    users.ElementAt(0).Value.SendUsageData = value;
                }
            }
        }

        /// <summary>
        /// Tracks whether the usage-data prompt was shown; first-user rule and false default as
        /// above.
        /// </summary>
        public bool PromptedUserForUsageData
        {
            get
            {
                if (users.Count > 0)
                {
                    return users.ElementAt(0).Value.PromptedUserForUsageData;
                }

                return false;
            }
            set
            {
                if (users.Count > 0)
                {
                    users.ElementAt(0).Value.PromptedUserForUsageData = value;
                }
            }
        }

        private void InvokeUserSettingsAvailable(UserSettingsAvailableEventArgs e)
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot cause a null invocation.
            EventHandler<UserSettingsAvailableEventArgs> handler = this.UserSettingsAvailableEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public bool GetNotifiedPresenceSharingForGamer(string gamerTag)
        {
            // An unknown gamertag reads as not yet notified.
            return users.ContainsKey(gamerTag) && users[gamerTag].NotifiedPresenceSharing;
        }

        public void SetNotifiedPresenceSharingForGamer(string gamerTag)
        {
            // Gamers not signed in to Live are ignored; the flag can only be set to true here,
            // never cleared, and it is lost when that user signs out.
            if (!users.ContainsKey(gamerTag)) return;
            var user = users[gamerTag];
            user.NotifiedPresenceSharing = true;
        }

        #endregion
    }
}
