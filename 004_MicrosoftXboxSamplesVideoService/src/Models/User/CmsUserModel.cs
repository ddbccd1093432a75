/*
 * Per-user state: profile fields, bookmarks split into program, series and cast-and-crew lists,
 * viewing progress, completed entries, search history, purchases and usage-data and presence
 * flags. Every list starts empty, so reads return lists rather than null unless null is assigned.
 * Bookmarks is read-only in practice, because each read merges the three category lists into a new
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Purchase;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.User
{
    public class CmsUserModel : CoreModel
    {
        private List<CmsBookmarkModel> bookmarksList = new List<CmsBookmarkModel>();
        private List<CmsBookmarkModel> programBookmarks = new List<CmsBookmarkModel>();
        private List<CmsBookmarkModel> seriesBookmarks = new List<CmsBookmarkModel>();
        private List<CmsBookmarkModel> castAndCrewmemberBookmarks = new List<CmsBookmarkModel>();
        private List<CmsProgress> progressList = new List<CmsProgress>();
        private List<int> completedList = new List<int>();
        private List<string> searchHistoryList = new List<string>();
        private List<CmsPurchaseRecord> purchasedVideos = new List<CmsPurchaseRecord>();

        /// <summary>
        /// User identifier, read and written as given.
        /// </summary>
        public int Id { get; set; }

        public string GamerTag { get; set; }

        /// <summary>
        /// Excluded from XML because its contents come from the three bookmark lists below, which
        /// are serialized themselves.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public List<CmsBookmarkModel> Bookmarks
        {
            get
            {
                // Builds a new list on every read, in the order program, series, then cast and
                // crew. For example, 2 program bookmarks and 1 series bookmark give 3 entries.
                // Adding to the result leaves the stored lists unchanged, and AddRange throws if
                // any of the three lists has been set to null.
                var allBookmarks = new List<CmsBookmarkModel>();
                allBookmarks.AddRange(this.ProgramBookmarks.Cast<CmsBookmarkModel>().ToList());
                allBookmarks.AddRange(this.SeriesBookmarks.Cast<CmsBookmarkModel>().ToList());
                allBookmarks.AddRange(this.CastAndCrewmemberBookmarks.Cast<CmsBookmarkModel>().ToList());

                return allBookmarks;
            }
           
            set
            {
                this.bookmarksList = value;
            }
        }
       
        /// <summary>
        /// Returns the stored list itself, so changes made through the getter persist in this user.
        /// </summary>
        public List<CmsBookmarkModel> ProgramBookmarks
        {
            get
            {
                return this.programBookmarks;
            }

            set
            {
                this.programBookmarks = value;
            }
        }

        public List<CmsBookmarkModel> SeriesBookmarks
        {
            get
            {
                return this.seriesBookmarks;
            }

            set
            {
                this.seriesBookmarks = value;
            }
        }

        public List<CmsBookmarkModel> CastAndCrewmemberBookmarks
        {
            get
            {
                return this.castAndCrewmemberBookmarks;
            }

            set
            {
                this.castAndCrewmemberBookmarks = value;
            }
        }

        /// <summary>
        /// Same pattern as the bookmark lists: the getter exposes the stored list for in-place
        /// updates.
        /// </summary>
        public List<CmsProgress> ProgressList
        {
            get
            {
                return this.progressList;
            }

            set
            {
                this.progressList = value;
            }
        }

        public List<int> CompletedList
        {
            get
            {
                return this.completedList;
            }

            set
            {
                this.completedList = value;
            }
        }

        /// <summary>
        /// Search history entries are kept as plain strings.
        /// </summary>
        public List<string> SearchHistoryList
        {
            get
            {
                return this.searchHistoryList;
            }

            set
            {
                this.searchHistoryList = value;
            }
        }
                       
        public string ClosedCaptionLanguage { get; set; }
        
        /// <summary>
        /// Purchase records for this user, exposed the same way for in-place updates.
        /// </summary>
        public List<CmsPurchaseRecord> PurchasedVideos
        {
            get
            {
                return this.purchasedVideos;
            }

            set
            {
                this.purchasedVideos = value;
            }
        }

        #region UsageData

        /// <summary>
        /// Both usage-data flags default to false until they are set.
        /// </summary>
        public bool SendUsageData { get; set; }

        public bool PromptedUserForUsageData { get; set; }
        #endregion

        public bool NotifiedPresenceSharing { get; set; }
    }
}
