/*
 * Drives the CMS-backed services through a RunningApp. Each test starts the app, waits for a
 * signed-in user, resolves providers and repositories with Get, and turns their callbacks into
 * plain values with Answer. WithFeed points the static CmsSettings.ServerAddress at a loopback
 * server that serves one canned feed, so a test can check how a provider handles a feed the
 * default server doesn't give, and then restores the old address. Because ServerAddress is shared
 * static state, every test that changes it puts it back afterwards. The user-record test runs two
 * app sessions under one fresh gamertag to show that writes outlive the first session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Common.Serialization;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Cms;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Xunit;

namespace Microsoft.Xbox.Samples.Video.Tests
{
    /// <summary>
    /// The CMS family's jobs through the App, against the CMS stand-in.
    /// </summary>
    public class CmsFamilyTests
    {
        /// <summary>
        /// Launches the app for the "Cms" family and blocks until authentication yields a user; if
        /// RunUntil gives up first, the Assert fails the test, so no test runs against an app with
        /// no user.
        /// </summary>
        private static RunningApp Start()
        {
            RunningApp app = new RunningApp("Cms", null, "Alice");
            Assert.True(app.RunUntil(() => app.Get<IAuthenticatedUserRepository>().AuthenticatedUser != null));
            return app;
        }

        /// <summary>
        /// Runs the given steps with the CMS addresses on a loopback server that answers the address
        /// given with the feed given.
        /// </summary>
        private static void WithFeed(Func<Uri> address, string feed, Action run)
        {
            // Saved so the finally block can restore it even when run throws; otherwise later
            // tests would keep building addresses on a loopback server that has already been
            // disposed.
            Uri server = CmsSettings.ServerAddress;
            // Keyed by request path, and each entry pairs an HTTP status code with the response
            // body bytes.
            var answers = new Dictionary<string, Tuple<int, byte[]>>();
            using (LoopbackServer loopback = new LoopbackServer(answers))
            {
                try
                {
                    CmsSettings.ServerAddress = new Uri(loopback.Root);
                    // The address is a Func and is evaluated only after ServerAddress points at
                    // the loopback root, because the helper URIs are built on ServerAddress (as
                    // the last test shows); evaluating it earlier would take the path from the old
                    // server.
                    answers.Add(address().AbsolutePath, Tuple.Create(200, Encoding.UTF8.GetBytes(feed)));
                    run();
                }
                finally
                {
                    CmsSettings.ServerAddress = server;
                }
            }
        }

        [Fact]
        public void FeaturedVideosLeadWithAnEpisodeASeriesAndAMovie()
        {
            using (RunningApp app = Start())
            {
                var videos = app.Get<IVideosDataProvider>();
                // Answer hands the provider a completion callback and returns whatever value that
                // callback receives.
                List<MediaContentModel> featured = app.Answer<List<MediaContentModel>>(videos.GetFeaturedVideos);
                Assert.IsAssignableFrom<EpisodeModel>(featured[0]);
                Assert.IsAssignableFrom<SeriesModel>(featured[1]);
                Assert.IsAssignableFrom<MovieModel>(featured[2]);
                List<MediaContentModel> rotator = app.Answer<List<MediaContentModel>>(videos.GetFeaturedRotatorVideos);
                Assert.All(rotator, item => Assert.IsAssignableFrom<EpisodeModel>(item));
                // The rotator leads with the same episode that heads the featured list.
                Assert.Equal(featured[0].Title, rotator[0].Title);

                // A feed with only an episode leads with it; an empty one still serves every caller.
                var fresh = new CmsVideosDataProvider { NetworkWebRequestMaker = app.Get<INetworkWebRequestMaker>() };
                // The feed holds one episode with asset id 7; its title element declares an empty
                // namespace, so it sits outside the feed's own namespace, and the provider must
                // still read it as "Pilot".
                WithFeed(() => CmsReferenceUriHelper.FeaturedContentUri, "<rss><channel><episode xmlns=\"http://xboxservices.evsazo.com/\"><asset_id>7</asset_id><title xmlns=\"\">Pilot</title></episode></channel></rss>", () =>
                    Assert.Equal("Pilot", Assert.Single(app.Answer<List<MediaContentModel>>(fresh.GetFeaturedVideos)).Title));
                // A second provider instance, so this check starts from an instance that hasn't
                // loaded the single-episode feed.
                var empty = new CmsVideosDataProvider { NetworkWebRequestMaker = app.Get<INetworkWebRequestMaker>() };
                bool served = false;
                WithFeed(() => CmsReferenceUriHelper.FeaturedContentUri, "<rss/>", () =>
                {
                    // GetFeaturedVideos is called again from inside its own callback. The test
                    // passes only if the rotator callback still fires on an empty feed despite
                    // that nested call.
                    empty.GetFeaturedVideos(list => empty.GetFeaturedVideos(again => { }));
                    empty.GetFeaturedRotatorVideos(list => served = true);
                    Assert.True(app.RunUntil(() => served));
                });
            }
        }

        [Fact]
        public void CategoriesAndTheirVideos()
        {
            using (RunningApp app = Start())
            {
                var categories = app.Get<ICategoryDataProvider>();
                List<CategoryModel> all = app.Answer<List<CategoryModel>>(categories.GetAll);
                Assert.Contains("Action & Adventure", all.Select(c => c.Name));
                List<MediaContentModel> videos = app.Answer<List<MediaContentModel>>(done => categories.GetVideos(all.Single(c => c.Name == "Action & Adventure"), done));
                Assert.Contains("The Copper Key", videos.Select(v => v.Title));
                // "Paper Rockets" is missing here, which shows the list is limited to the chosen
                // category rather than all videos.
                Assert.DoesNotContain("Paper Rockets", videos.Select(v => v.Title));
            }
        }

        [Fact]
        public void SearchProgramByIdInvoiceAndCast()
        {
            using (RunningApp app = Start())
            {
                List<CoreModel> found = app.Answer<List<CoreModel>>(done => app.Get<ISearchDataProvider>().GetSearchResult("harbor", done));
                MovieModel movie = Assert.IsAssignableFrom<MovieModel>(Assert.Single(found));
                Assert.Equal("Harbor Lights", movie.Title);
                Assert.Equal("PG-13", movie.ParentalRating);
                // A query with no match must still complete, and with an empty list.
                Assert.Empty(app.Answer<List<CoreModel>>(done => app.Get<ISearchDataProvider>().GetSearchResult("zzz", done)));

                MediaContentModel byId = app.Answer<MediaContentModel>(done => app.Get<IProgramDataProvider>().GetDeepLinkedProgram(movie.Id, done, e => { }));
                Assert.Equal("Harbor Lights", byId.Title);
                // Here Answer captures the failure callback instead; id 999 is expected to be
                // unknown to the server, so the error path fires and the success callback is
                // ignored.
                Exception missing = app.Answer<Exception>(failed => app.Get<IProgramDataProvider>().GetDeepLinkedProgram(999, m => { }, failed));
                Assert.NotNull(missing);
                // For an empty feed the provider reports success with a null program rather than
                // calling the failure callback.
                WithFeed(() => CmsReferenceUriHelper.GetContentByIdUri(7), "<rss/>", () =>
                    Assert.Null(app.Answer<MediaContentModel>(done => app.Get<IProgramDataProvider>().GetDeepLinkedProgram(7, done, e => { }))));
                Assert.Contains("Harbor Lights", app.Answer<string>(done => app.Get<IInvoiceProvider>().GetInvoice(movie, done)));

                var cast = app.Get<ICastAndCrewmemberDataProvider>();
                List<CastAndCrewmemberModel> members = app.Answer<List<CastAndCrewmemberModel>>(done => cast.GetCast(movie, done));
                CastAndCrewmemberModel maya = members.Single(c => c.Name == "Maya Okafor");
                // Role and character are compared as one array, so a single assertion reports both
                // values.
                Assert.Equal(new[] { "Actor", "Elena Marsh" }, new[] { maya.Role, maya.Character });
                List<MediaContentModel> works = app.Answer<List<MediaContentModel>>(done => cast.GetContent(maya, done));
                Assert.Contains("Midnight Ferry", works.Select(w => w.Title));
                Assert.Contains("Signal Fire", works.Select(w => w.Title));
            }
        }

        [Fact]
        public void EpisodesOfASeriesAndTheMostRecentOne()
        {
            using (RunningApp app = Start())
            {
                SeriesModel series = app.Answer<List<MediaContentModel>>(app.Get<IVideosDataProvider>().GetFeaturedVideos).OfType<SeriesModel>().Single(s => s.Title == "Northwind Station");
                var episodes = app.Get<IEpisodeDataProvider>();
                // Asks for 3 episodes; the count of 3 shows the limit is applied.
                List<EpisodeModel> all = app.Answer<List<EpisodeModel>>(done => episodes.GetEpisodes(series, 3, done));
                Assert.Equal(3, all.Count);
                // A filter that accepts everything gives the newest episode, season 2 episode 2.
                EpisodeModel newest = app.Answer<EpisodeModel>(done => episodes.GetMostRecentEpisode(series, done, e => true));
                Assert.Equal(new object[] { "Signal Fire", 2, 2, "TV-MATURE" }, new object[] { newest.Title, newest.SeasonNumber, newest.Number, newest.ParentalRating });
                // Once TV-MATURE is rejected, the result is an earlier episode, so the filter
                // steps back through the series instead of failing.
                EpisodeModel allowed = app.Answer<EpisodeModel>(done => episodes.GetMostRecentEpisode(series, done, e => e.ParentalRating != "TV-MATURE"));
                Assert.Equal("Thaw", allowed.Title);
                Assert.Equal("Northwind Station", allowed.SeriesName);
                // This overload takes an episode and returns 4 here. That is more than the 3 asked
                // for above, so this call is not held to that limit.
                Assert.Equal(4, app.Answer<List<EpisodeModel>>(done => episodes.GetEpisodes(allowed, done)).Count);

                // An episode with no content and no rating has no language, duration, video or rating.
                EpisodeModel bare = new XmlSerialization().Deserialize<CmsEpisodeModel>("<episode xmlns=\"http://xboxservices.evsazo.com/\"><asset_id>9</asset_id></episode>");
                Assert.Equal(new object[] { string.Empty, TimeSpan.Zero, null, null }, new object[] { bare.Language, bare.Duration, bare.Video, bare.ParentalRating });
            }
        }

        [Fact]
        public void LiveGuideAsksForTheChannelRangeAndTheCurrentProgramming()
        {
            using (RunningApp app = Start())
            {
                var live = app.Get<ILiveDataProvider>();
                DateTime now = DateTime.Now;
                // Channel index 1 with a range size of 1, over the three hours from now, yields
                // exactly one channel.
                List<LiveChannelModel> one = app.Answer<List<LiveChannelModel>>(done => live.GetProgrammingInTimeRangeByChannelRange(now, now.AddHours(3), 1, 1, done));
                Assert.Equal("Harbor Movies Premium", Assert.Single(one).Name);
                Assert.Equal(PurchasingContentType.Premium, one[0].Programs[0].PurchasingContentType);
                List<LiveChannelModel> current = app.Answer<List<LiveChannelModel>>(live.GetAllCurrentProgramming);
                Assert.Equal(4, current.Count);
                Assert.All(current, channel => Assert.NotEmpty(channel.Programs));
                // GetChannels throws at once instead of answering through the callback.
                Assert.Throws<NotSupportedException>(() => live.GetChannels(channels => { }));
            }
        }

        [Fact]
        public void UserRecordKeepsBookmarksProgressSettingsHistoryAndPurchasesInTheCms()
        {
            // "Cms" plus the first 8 hex digits of a new Guid, so the record starts empty and no
            // earlier run's data leaks in.
            string gamertag = "Cms" + Guid.NewGuid().ToString("N").Substring(0, 8);
            MovieModel movie;
            using (RunningApp app = new RunningApp("Cms", null, gamertag))
            {
                var settings = app.Get<IUserSettingsDataRepository>();
                // The changes are made only after the landing page has been shown.
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));
                movie = (MovieModel)app.Answer<List<CoreModel>>(done => app.Get<ISearchDataProvider>().GetSearchResult("Paper", done)).Single();
                settings.ClosedCaptionLanguage = "fra";
                settings.PromptedUserForUsageData = true;

                // Each change sends the whole record, so each is let through before the next.
                foreach (Action change in new Action[]
                {
                    () => app.Get<IBookmarkDataRepository>().AddBookmark(movie),
                    () => app.Get<IPlaybackProgressDataRepository>().SetProgress(movie, TimeSpan.FromSeconds(95)),
                    () => app.Get<IPlaybackProgressDataRepository>().SetCompleted(movie),
                    () => app.Get<ISearchHistoryDataRepository>().AddSearchHistory("Paper"),
                    () => app.Get<IPurchaseHistoryDataRepository>().AddPurchasedMedia(movie, "receipt-1"),
                })
                {
                    change();
                    // A condition that never holds just keeps the app running until the 0.2 limit.
                    // The result is ignored on purpose, because the point is to let the change go
                    // out before the next one.
                    app.RunUntil(() => false, 0.2);
                }
            }

            // A new app under the same gamertag, so anything found here must have come back from
            // the server.
            using (RunningApp app = new RunningApp("Cms", null, gamertag))
            {
                // RunUntil waits for the record to load; the checks after it are synchronous reads
                // that depend on that load.
                Assert.True(app.RunUntil(() => app.Get<IBookmarkDataRepository>().IsBookmarked(movie)));
                Assert.Equal(TimeSpan.FromSeconds(95), app.Get<IPlaybackProgressDataRepository>().GetProgress(movie));
                Assert.True(app.Get<IPlaybackProgressDataRepository>().GetCompleted(movie));
                Assert.Equal(new[] { "Paper" }, app.Answer<List<string>>(app.Get<ISearchHistoryDataRepository>().GetSearchHistory));
                Assert.True(app.Get<IPurchaseHistoryDataRepository>().GetIsPurchased(movie));
                Assert.Equal("fra", app.Get<IUserSettingsDataRepository>().ClosedCaptionLanguage);
                var bookmarked = new System.Collections.Concurrent.ConcurrentBag<MediaContentModel>();
                // Items arrive through the callback, one Add per bookmarked item, so the test
                // waits below until the expected title shows up.
                app.Get<IBookmarkDataRepository>().GetBookmarkedContentForAllUsers(bookmarked.Add);
                Assert.True(app.RunUntil(() => bookmarked.Any(b => b.Title == "Paper Rockets")));
                app.Get<IBookmarkDataRepository>().AddBookmark(movie);
                // The bookmark is added and removed in a row. IsBookmarked is false straight away,
                // so the local state updates without waiting on the server.
                app.Get<IBookmarkDataRepository>().RemoveBookmark(movie);
                Assert.False(app.Get<IBookmarkDataRepository>().IsBookmarked(movie));
                // The session must end on the landing page, not on an error prompt.
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));
            }
        }

        [Fact]
        public void TokenIsRefusedWithoutAnXboxToken()
        {
            using (RunningApp app = Start())
            {
                bool answered = false;
                // An empty token must bring up the error prompt, and the answer callback must
                // never be called.
                app.Get<IAuthenticationProvider>().GetAppToken(new byte[0], (bool success, AuthResponseModel response) => answered = true);
                Assert.True(app.RunUntilShown(Pages.ErrorPromptPage));
                Assert.False(answered);
            }
        }

        [Fact]
        public void AddressesAreBuiltOnTheServerAddressGivenAtLaunch()
        {
            // With no address set, the helper falls back to the built-in development address seen
            // in the first expected URI, under cms2/Live.
            CmsSettings.ServerAddress = null;
            // Index 2 and size 3 pass straight into the query. The two times are one minute apart,
            // and their startdatetime and enddatetime values differ by 60.
            Assert.Equal("https://dev.videoservice.example/cms2/Live/channels.xml?index=2&resultsize=3&startdatetime=86400&enddatetime=86460", CmsReferenceUriHelper.GetLiveChannelsUri(2, 3, new DateTime(1980, 1, 7), new DateTime(1980, 1, 7, 0, 1, 0)).OriginalString);
            CmsSettings.ServerAddress = new Uri("http://127.0.0.1:5080/");
            // With an explicit address, category URIs use the cms path and add resultsize=20 even
            // though no size is passed.
            Assert.Equal("http://127.0.0.1:5080/cms/VOD/category/Comedy/videos.xml?sort=Popularity&filter=Movie&resultsize=20", CmsReferenceUriHelper.GetCategoryContentUri("Comedy", CmsResultsSort.Popularity, CmsResultsFilter.Movie).OriginalString);
            Assert.Equal("http://127.0.0.1:5080/auth/token", CmsReferenceUriHelper.GetApplicationTokenUri.OriginalString);
            // Reset to null, so later tests build on the default address again.
            CmsSettings.ServerAddress = null;
        }
    }
}
