/*
 * User profile model that holds bookmarks, playback progress, completed and purchased lists,
 * search history and a few settings flags. Bookmarks live in three typed lists. The Bookmarks
 * property merges them into one new list in program, series, cast-and-crew order, and
 * XmlSerializer skips it, so the three typed lists are what gets serialized. Every list field
 * starts empty, so readers meet null only if a caller assigns it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    /// <summary>
    /// Sample UserModel.
    /// </summary>
    public class SampleUserModel : CoreModel
    {
        public int Id { get; set; }

        public string GamerTag { get; set; }

        /// <summary>
        /// Returns a single flat list of bookmarks containing values from 
        /// ProgramBookmarks, SeriesBookmarks, and CastAndCrewmemberBookmarks for serialization.
        /// Takes care of pluralization of the BookmarkType properties.
        /// </summary>
        [XmlIgnore]
        public List<SampleBookmarkModel> Bookmarks
        {
            get
            {
                // A new list is built on each read, so adding to the returned list leaves the
                // stored bookmarks unchanged. For example, 2 program, 1 series and 3 cast
                // bookmarks give 6 entries in that order.
                List<SampleBookmarkModel> flattenedList = new List<SampleBookmarkModel>();
                // Cast and ToList copy the source list; if a null list has been assigned to one of
                // the typed properties, this line throws.
                flattenedList.AddRange(this.programBookmarks.Cast<SampleBookmarkModel>().ToList());
                flattenedList.AddRange(this.seriesBookmarks.Cast<SampleBookmarkModel>().ToList());
                flattenedList.AddRange(this.castAndCrewmemberBookmarks.Cast<SampleBookmarkModel>().ToList());
                return flattenedList;
            }

            set
            {
                this.bookmarksList = value;
            }
        }

        public List<SampleBookmarkModel> ProgramBookmarks
        {
            get { return this.programBookmarks; }
            set { this.programBookmarks = value; }
        }

        public List<SampleBookmarkModel> SeriesBookmarks
        {
            get { return this.seriesBookmarks; }
            set { this.seriesBookmarks = value; }
        }

        public List<SampleBookmarkModel> CastAndCrewmemberBookmarks
        {
            get { return this.castAndCrewmemberBookmarks; }
            set { this.castAndCrewmemberBookmarks = value; }
        }

        /// <summary>
        /// Each entry is a SampleProgress, which is serialized by its seconds count rather than its
        /// TimeSpan.
        /// </summary>
        public List<SampleProgress> ProgressList
        {
            get { return this.progressList; }
            set { this.progressList = value; }
        }

        public List<int> CompletedList
        {
            get { return this.completedList; }
            set { this.completedList = value; }
        }

        public List<string> SearchHistoryList
        {
            get { return this.searchHistoryList;}
            set { this.searchHistoryList = value; }
        }

        public string ClosedCaptionLanguage { get; set; }

        public List<int> PurchasedVideos
        {
            get { return this.purchasedVideos; }
            set { this.purchasedVideos = value; }
        }


        public bool SendUsageData { get; set; } 

        public bool PromptedUserForUsageData { get; set; }

        public bool NotifiedPresenceSharing { get; set; }

        private List<SampleBookmarkModel> bookmarksList = new List<SampleBookmarkModel>();

        private List<SampleBookmarkModel> programBookmarks = new List<SampleBookmarkModel>();

        private List<SampleBookmarkModel> seriesBookmarks = new List<SampleBookmarkModel>();

        private List<SampleBookmarkModel> castAndCrewmemberBookmarks = new List<SampleBookmarkModel>();

        private List<SampleProgress> progressList = new List<SampleProgress>();

        private List<int> completedList = new List<int>();

        private List<string> searchHistoryList = new List<string>();
        
        private List<int> purchasedVideos = new List<int>();
    }
}
