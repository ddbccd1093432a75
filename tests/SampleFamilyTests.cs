/*
 * Exercises the sample data family through a real running App. Each test but the last opens a
 * RunningApp in a using block, so Dispose shuts the App down and signs every gamer out before the
 * next test. The tests fetch providers and repositories from the App's IoC container and turn
 * their callback methods into plain values with Answer, which runs the UI loop until the callback
 * fires and fails with "no answer" after ten seconds. The alert test builds SampleEasDataProvider
 * directly, with no App. TestRuntime's assembly attribute turns off test parallelization, so only
 * one App runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Sample;
using Microsoft.Xbox.Samples.Video.Services.Sample.Models;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Microsoft.Xbox.Samples.Video.Tests
{
    /// <summary>
    /// The sample family's jobs through the App.
    /// </summary>
    public class SampleFamilyTests
    {
        [Fact]
        public void FeaturedRotatorCategoriesEpisodesCastAndSearchAreGeneratedPagesOfSampleItems()
        {
            using (RunningApp app = new RunningApp())
            {
                var videos = app.Get<IVideosDataProvider>();
                // The method group is passed straight to Answer, which calls it with its own
                // callback.
                List<MediaContentModel> featured = app.Answer<List<MediaContentModel>>(videos.GetFeaturedVideos);
                Assert.Equal(41, featured.Count);
                Assert.Equal(new[] { 3000, 2000, 3000, 3001 }, featured.Take(4).Select(f => f.Id));
                Assert.Equal("Sample Movie Title 19", featured.Last().Title);
                // The rotator is fetched afresh for each index, so the check also relies on the
                // list coming back in the same order on both calls.
                Assert.Equal(new[] { "Sample Episode Title 0", "Sample Episode Title 3" }, new[] { 0, 3 }.Select(i => app.Answer<List<MediaContentModel>>(videos.GetFeaturedRotatorVideos)[i].Title));

                var categories = app.Get<ICategoryDataProvider>();
                List<CategoryModel> all = app.Answer<List<CategoryModel>>(categories.GetAll);
                Assert.Equal(27, all.Count);
                // all[7] depends on the order GetAll returns.
                List<MediaContentModel> comedy = app.Answer<List<MediaContentModel>>(done => categories.GetVideos(all[7], done));
                Assert.Equal(20, comedy.Count);
                Assert.Equal("Sample Movie Title 19", comedy[19].Title);
                // FirstCustomName is read directly, with no callback or UI loop.
                Assert.Equal("Most popular", categories.FirstCustomName);

                var episodes = app.Get<IEpisodeDataProvider>();
                SampleSeriesModel series = SampleSettings.Series();
                Assert.Equal(20, series.Episodes.Count);
                // Asks for 5 of the series' 20 episodes and expects exactly 5 back.
                Assert.Equal(5, app.Answer<List<EpisodeModel>>(done => episodes.GetEpisodes(series, 5, done)).Count);
                Assert.Equal("Sample Series Title", app.Answer<EpisodeModel>(done => episodes.GetMostRecentEpisode(series, done, e => true)).SeriesName);
                // refused starts true and only the success callback clears it, so a filter that
                // rejects every episode must keep success from running; it is checked at once,
                // with no UI loop run in between.
                bool refused = true;
                episodes.GetMostRecentEpisode(series, e => refused = false, e => false);
                Assert.True(refused);

                var cast = app.Get<ICastAndCrewmemberDataProvider>();
                List<CastAndCrewmemberModel> members = app.Answer<List<CastAndCrewmemberModel>>(done => cast.GetCast(series, done));
                Assert.Equal(16, members.Count);
                Assert.Equal(40, app.Answer<List<MediaContentModel>>(done => cast.GetContent(members[0], done)).Count);

                List<CoreModel> found = app.Answer<List<CoreModel>>(done => app.Get<ISearchDataProvider>().GetSearchResult("ferry", done));
                Assert.Equal(9, found.Count);
                // The cast throws if a different model type lands at index 3, so result order is
                // part of what is checked.
                Assert.Equal("ferry sample cast", ((CastAndCrewmemberModel)found[3]).Name);
                // A null query still yields results, the first a MovieModel.
                Assert.Equal(" sample movie", ((MovieModel)app.Answer<List<CoreModel>>(done => app.Get<ISearchDataProvider>().GetSearchResult(null, done))[0]).Title);

                // The error callback does nothing, so a failed lookup shows up only as "no answer"
                // from Answer.
                MediaContentModel program = app.Answer<MediaContentModel>(done => app.Get<IProgramDataProvider>().GetDeepLinkedProgram(2042, done, e => { }));
                Assert.Equal(new object[] { 2042, "Sample Movie" }, new object[] { program.Id, program.Title });
                Assert.Contains("Total: $3.99", app.Answer<string>(done => app.Get<IInvoiceProvider>().GetInvoice(program, done)));
            }
        }

        [Fact]
        public void LiveGuideSelectsByTimeRangeAndChannelRange()
        {
            using (RunningApp app = new RunningApp())
            {
                var live = app.Get<ILiveDataProvider>();
                // Every range below is offset from this one reading of local time.
                DateTime now = DateTime.Now;
                // 2.45 − 2.4 = 0.05 hours, a three-minute window starting 2 h 24 min ahead; all 7
                // channels come back even when a channel has no programs in it.
                List<LiveChannelModel> later = app.Answer<List<LiveChannelModel>>(done => live.GetAllProgrammingInTimeRange(now.AddHours(2.4), now.AddHours(2.45), done));
                Assert.Equal(7, later.Count);
                Assert.Empty(later[0].Programs);
                Assert.Equal(new[] { "Slime Bucket Chronicles" }, later[1].Programs.Select(p => p.Title));

                List<LiveChannelModel> range = app.Answer<List<LiveChannelModel>>(done => live.GetProgrammingInTimeRangeByChannelRange(now, now.AddHours(24), 1, 2, done));
                // Both ends of the channel range 1 to 2 are included.
                Assert.Equal(new[] { 1, 2 }, range.Select(c => c.Index));
                Assert.Equal(3, range[0].Programs.Count);
                Assert.Empty(app.Answer<List<LiveChannelModel>>(done => live.GetProgrammingInTimeRangeByChannelRange(now, now, 7, 9, done)));

                List<LiveChannelModel> current = app.Answer<List<LiveChannelModel>>(live.GetAllCurrentProgramming);
                Assert.Equal(new[] { "The Hat Man" }, current[0].Programs.Select(p => p.Title));
                Assert.Equal(new[] { "Purple Monkey Dishwasher" }, current[1].Programs.Select(p => p.Title));
                Assert.True(app.Answer<List<LiveChannelModel>>(live.GetFeaturedPrograms).SelectMany(c => c.Programs).All(p => p.IsFromFeatured));

                List<LiveChannelModel> channels = app.Answer<List<LiveChannelModel>>(live.GetChannels);
                Assert.Equal(new[] { 10, 22, 23, 13, 14, 98, 34 }, channels.Select(c => c.Number));
                // Index and Number differ: Index 1 gives Number 22, the second entry in the
                // channel list above.
                Assert.Equal(22, app.Answer<LiveChannelModel>(done => live.GetSingleChannel(new SampleLiveChannelModel { Index = 1 }, done)).Number);
                // An index with no channel answers null rather than raising an error.
                Assert.Null(app.Answer<LiveChannelModel>(done => live.GetSingleChannel(new SampleLiveChannelModel { Index = 12 }, done)));
                Assert.Equal(3, app.Answer<List<LiveChannelModel>>(done => live.GetThumbnailForChannels(channels.Take(1).ToList(), done))[0].Thubmnails.Count);
            }
        }

        [Fact]
        public void UserDataIsKeptPerSignedInGamer()
        {
            // Signs "First" in before the start, so the constructor waits for one authentication.
            using (RunningApp app = new RunningApp("Sample", null, "First"))
            {
                var settingsEvents = new List<string>();
                var settings = app.Get<IUserSettingsDataRepository>();
                settings.UserSettingsAvailable += (s, e) => settingsEvents.Add(e.Gamer.Gamertag);
                var bookmarks = app.Get<IBookmarkDataRepository>();
                SampleMovieModel movie = SampleSettings.Movie();
                SampleSeriesModel series = SampleSettings.Series();
                Assert.False(bookmarks.IsBookmarked(movie));
                bookmarks.AddBookmark(movie);
                bookmarks.AddBookmark(series);
                bookmarks.AddBookmark(SampleSettings.CastAndCrewmember());

                // Signing "Second" in twice must raise no further settings event; the list keeps
                // only "First".
                SignedInGamer.SignIn("Second", true);
                SignedInGamer.SignIn("Second", true);
                Assert.Equal(new[] { "First" }, settingsEvents);
                Assert.True(bookmarks.IsBookmarked(movie));
                Assert.True(bookmarks.IsBookmarked(series));
                List<MediaContentModel> listed = new List<MediaContentModel>();
                // The callback runs synchronously here; three bookmarks were added but only 2 are
                // listed, so the cast member is not counted among media content.
                bookmarks.GetBookmarkedContentForAllUsers(listed.Add);
                Assert.Equal(2, listed.Count);
                // The movie is added again and removed once, and is then no longer bookmarked, so
                // duplicates do not stack.
                bookmarks.AddBookmark(movie);
                bookmarks.AddBookmark(SampleSettings.CastAndCrewmember());
                bookmarks.RemoveBookmark(movie);
                bookmarks.RemoveBookmark(SampleSettings.CastAndCrewmember());
                Assert.False(bookmarks.IsBookmarked(movie));

                var progress = app.Get<IPlaybackProgressDataRepository>();
                progress.SetProgress(movie, TimeSpan.FromMinutes(12));
                // The later value replaces the earlier one.
                progress.SetProgress(movie, TimeSpan.FromMinutes(13));
                Assert.Equal(TimeSpan.FromMinutes(13), progress.GetProgress(movie));
                progress.RemoveProgress(movie);
                // Removed progress reads as TimeSpan.Zero.
                Assert.Equal(TimeSpan.Zero, progress.GetProgress(movie));
                progress.SetCompleted(movie);
                Assert.True(progress.GetCompleted(movie));
                progress.RemoveCompleted(movie);
                Assert.False(progress.GetCompleted(movie));

                var history = app.Get<ISearchHistoryDataRepository>();
                // Nine queries, then an empty one, then a repeat of "query 8": ten adds that leave
                // 7 entries with the newest first.
                for (int i = 0; i < 9; i++)
                {
                    history.AddSearchHistory("query " + i);
                }

                history.AddSearchHistory(string.Empty);
                history.AddSearchHistory("query 8");
                List<string> searches = app.Answer<List<string>>(history.GetSearchHistory);
                Assert.Equal(7, searches.Count);
                Assert.Equal("query 8", searches[0]);

                settings.ClosedCaptionLanguage = "fra";
                settings.SendUsageData = true;
                // Setting SendUsageData leaves PromptedUserForUsageData false.
                Assert.Equal(new object[] { "fra", true, false }, new object[] { settings.ClosedCaptionLanguage, settings.SendUsageData, settings.PromptedUserForUsageData });
                settings.SetNotifiedPresenceSharingForGamer("Second");
                // The presence flag is kept per gamertag, so setting it for "Second" leaves
                // "First" unset.
                Assert.True(settings.GetNotifiedPresenceSharingForGamer("Second"));
                Assert.False(settings.GetNotifiedPresenceSharingForGamer("First"));

                var purchases = app.Get<IPurchaseHistoryDataRepository>();
                // A null media item with a receipt is accepted without throwing.
                purchases.AddPurchasedMedia(null, "none");
                purchases.AddPurchasedMedia(movie, "receipt");
                Assert.True(purchases.GetIsPurchased(movie));
                Assert.False(purchases.GetIsPurchased(series));
                purchases.RemovePurchasedMedia(movie);
                Assert.False(purchases.GetIsPurchased(movie));

                // Both gamers are signed out here; Dispose signs out any who remain.
                SignedInGamer.SignOut("First");
                SignedInGamer.SignOut("Second");
            }
        }

        [Fact]
        public void SampleAlertsFollowOneAnotherAsTheyExpire()
        {
            EasModel alert = null;
            // The callback has run by the next line, so the call answers synchronously; an invalid
            // alert leaves alert null.
            new SampleEasDataProvider().GetLatestEasMessage((model, valid) => alert = valid ? model : null);
            DateTime now = DateTime.UtcNow;
            Assert.InRange(alert.EventEndTime, now, now + SampleEasDataProvider.AlertLength);
            Assert.InRange(alert.AlertTimeRemaining, TimeSpan.Zero, SampleEasDataProvider.AlertLength);
            // Alerts lie back to back from the fixed UTC start in the code: an alert's start, its
            // end minus AlertLength, equals that start plus Sequence × AlertLength, so Sequence 3
            // starts three lengths in.
            Assert.Equal(alert.EventEndTime - SampleEasDataProvider.AlertLength, new DateTime(2014, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(SampleEasDataProvider.AlertLength.Ticks * alert.Sequence));
            // The alert text carries its own sequence number.
            Assert.Contains(alert.Sequence.ToString(), alert.AlertText);
        }
    }
}
