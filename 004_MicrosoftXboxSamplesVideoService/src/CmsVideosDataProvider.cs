/*
 * Serves featured video lists from a single CMS fetch shared by two getters. A request is answered
 * at once from the cached lists, or its callback is queued and a fetch is started unless one is
 * already running. When the fetch completes, it rebuilds the featured list and a rotator list
 * drawn from it, then empties both callback queues by invoking them.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    using Common.Network;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xbox.Samples.Video.Models;
    using Cms.Models.Program;
    using Ninject;
    using Helpers;
    using Common.Logging;

    public class CmsVideosDataProvider : IVideosDataProvider
    {
        /// <summary>
        /// Callbacks waiting for the fetch in flight; each is removed as it is invoked.
        /// </summary>
        private readonly List<Action<List<MediaContentModel>>> featuredVideosCallback = new List<Action<List<MediaContentModel>>>();
        private readonly List<Action<List<MediaContentModel>>> featuredRotatorVideosCallbacks = new List<Action<List<MediaContentModel>>>();
        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }
        /// <summary>
        /// Set while a fetch is outstanding, so later requests only queue and do not start another
        /// fetch.
        /// </summary>
        private bool retrievingFeaturedContent = false;
        private List<MediaContentModel> featuredVideos = new List<MediaContentModel>();
        private List<MediaContentModel> featuredRotatorVideos = new List<MediaContentModel>();

        /// <summary>
        /// Readiness looks only at the featured list, so the rotator getter can answer at once with
        /// an empty rotator list when no episodes were featured.
        /// </summary>
        private bool HasHydratedModels
        {
            get
            {
                return this.featuredVideos != null && this.featuredVideos.Count > 0;
            }
        }
        public void GetFeaturedVideos(Action<List<MediaContentModel>> callback)
        {
            if (this.HasHydratedModels)
            {
                callback(this.featuredVideos);
                return;
            }

            featuredVideosCallback.Add(callback);

            if (!retrievingFeaturedContent)
            {
                this.GetFeaturedVideosFromCms();
            }
        }

        public void GetFeaturedRotatorVideos(Action<List<MediaContentModel>> callback)
        {
            if (this.HasHydratedModels)
            {
                callback(this.featuredRotatorVideos);
                return;
            }

            featuredRotatorVideosCallbacks.Add(callback);

            if (!retrievingFeaturedContent)
            {
                this.GetFeaturedVideosFromCms();
            }
        }

        private void GetFeaturedVideosFromCms()
        {
            this.retrievingFeaturedContent = true;
            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsProgramsRootModel>(CmsReferenceUriHelper.FeaturedContentUri, (resultString, result) =>
            {
                // A fresh list replaces the old one; if Programs or Content is missing it stays
                // empty, so the next request fetches again.
                this.featuredVideos = new List<MediaContentModel>();
                if (result.Programs != null && result.Programs.Content != null)
                {
                    // A kind with no items gives no pick; the picks that exist still lead.
                    var popularEpisode = result.Programs.Episodes.FirstOrDefault();
                    var popularShow = result.Programs.Series.FirstOrDefault();
                    var popularMovie = result.Programs.Movies.FirstOrDefault();

                    // Each pick is taken out of its own list; removing a null pick from an empty
                    // list does nothing.
                    result.Programs.Episodes.Remove(popularEpisode);
                    result.Programs.Series.Remove(popularShow);
                    result.Programs.Movies.Remove(popularMovie);

                    featuredVideos.Add(popularEpisode);
                    featuredVideos.Add(popularShow);
                    featuredVideos.Add(popularMovie);
                    // Drops the nulls FirstOrDefault returned, so with no movies the list starts
                    // with just the episode and show picks.
                    featuredVideos.RemoveAll(item => item == null);

                    // The remaining content follows the picks, newest release year first.
                    featuredVideos.AddRange(result.Programs.Content.OfType<MediaContentModel>().OrderByDescending(p => p.ReleaseYear).ToList());
                }

                // Up to five EpisodeModel items in featured order, so the popular episode pick,
                // when present, comes first.
                featuredRotatorVideos = featuredVideos.OfType<EpisodeModel>().Take(5).Cast<MediaContentModel>().ToList();

                // Each caller is served once; one that asks again from its callback waits for the
                // next fetch.
                this.InvokeCallbacks();
                this.retrievingFeaturedContent = false;
            });
        }

        private void InvokeCallbacks()
        {
            // Iterates a copy so each callback can be removed from the live list without breaking
            // the enumeration.
            foreach (var callback in this.featuredVideosCallback.ToList())
            {
                this.featuredVideosCallback.Remove(callback);
                callback(this.featuredVideos);
            }

            foreach (var callback in this.featuredRotatorVideosCallbacks.ToList())
            {
                this.featuredRotatorVideosCallbacks.Remove(callback);
                callback(this.featuredRotatorVideos);
            }
        }
    }
}
