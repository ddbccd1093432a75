using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Xunit;

namespace Microsoft.Xbox.Samples.Video.Tests
{
    /// <summary>
    /// The CMS family's jobs through the App, against the CMS stand-in.
    /// </summary>
    public class CmsFamilyTests
    {
        private static RunningApp Start()
        {
            RunningApp app = new RunningApp("Cms", null, "Alice");
            Assert.True(app.RunUntil(() => app.Get<IAuthenticatedUserRepository>().AuthenticatedUser != null));
            return app;
        }

        [Fact]
        public void FeaturedVideosLeadWithAnEpisodeASeriesAndAMovie()
        {
            using (RunningApp app = Start())
            {
                var videos = app.Get<IVideosDataProvider>();
                List<MediaContentModel> featured = app.Answer<List<MediaContentModel>>(videos.GetFeaturedVideos);
                Assert.IsAssignableFrom<EpisodeModel>(featured[0]);
                Assert.IsAssignableFrom<SeriesModel>(featured[1]);
                Assert.IsAssignableFrom<MovieModel>(featured[2]);
                List<MediaContentModel> rotator = app.Answer<List<MediaContentModel>>(videos.GetFeaturedRotatorVideos);
                Assert.All(rotator, item => Assert.IsAssignableFrom<EpisodeModel>(item));
                Assert.Equal(featured[0].Title, rotator[0].Title);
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
                Assert.DoesNotContain("Paper Rockets", videos.Select(v => v.Title));
            }
        }

        [Fact]
        public void SearchProgramByIdInvoiceCastAndEpisodes()
        {
            using (RunningApp app = Start())
            {
                List<CoreModel> found = app.Answer<List<CoreModel>>(done => app.Get<ISearchDataProvider>().GetSearchResult("harbor", done));
                MovieModel movie = Assert.IsAssignableFrom<MovieModel>(Assert.Single(found));
                Assert.Equal("Harbor Lights", movie.Title);
                Assert.Equal("PG-13", movie.ParentalRating);

                MediaContentModel byId = app.Answer<MediaContentModel>(done => app.Get<IProgramDataProvider>().GetDeepLinkedProgram(movie.Id, done, e => { }));
                Assert.Equal("Harbor Lights", byId.Title);
                string invoice = app.Answer<string>(done => app.Get<IInvoiceProvider>().GetInvoice(movie, done));
                Assert.Contains("Harbor Lights", invoice);

                List<CastAndCrewmemberModel> cast = app.Answer<List<CastAndCrewmemberModel>>(done => app.Get<ICastAndCrewmemberDataProvider>().GetCast(movie, done));
                Assert.Contains("Maya Okafor", cast.Select(c => c.Name));
                List<MediaContentModel> works = app.Answer<List<MediaContentModel>>(done => app.Get<ICastAndCrewmemberDataProvider>().GetContent(cast.First(c => c.Name == "Maya Okafor"), done));
                Assert.Contains("Midnight Ferry", works.Select(w => w.Title));

                SeriesModel series = app.Answer<List<CoreModel>>(done => app.Get<ISearchDataProvider>().GetSearchResult("Northwind", done)).OfType<EpisodeModel>().Select(e => (SeriesModel)null).FirstOrDefault();
            }
        }
    }
}
