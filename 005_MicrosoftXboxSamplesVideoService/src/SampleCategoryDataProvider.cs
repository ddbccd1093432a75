/*
 * Serves made-up category data synchronously: GetAll hands back a fixed list of category names,
 * and GetVideos fills one results page with fresh sample movies tagged with the requested
 * category. Both invoke their callback before returning, on the calling thread. The two custom
 * names are looked up in localized resources on every read.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    using System;
    using System.Collections.Generic;

    using Microsoft.Xbox.Samples.Video.Common;
    using Microsoft.Xbox.Samples.Video.Common.Resources;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.Sample.Models;

    public class SampleCategoryDataProvider : ICategoryDataProvider
    {
        public void GetVideos(CategoryModel category, Action<List<MediaContentModel>> callback)
        {
            // The page size alone decides how many movies are produced, and the category filters
            // nothing. A zero or negative size gives an empty list, which is still passed to the
            // callback.
            int numberOfResults = Settings.ResultsPageSize;

            List<MediaContentModel> mediaCollection = new List<MediaContentModel>();
                 
            for (int i = 0; i < numberOfResults; i++)
            {
                SampleMovieModel movie = SampleSettings.Movie();
                // Ids start at 2000, so a page size of 3 gives Ids 2000, 2001 and 2002, with
                // titles ending in " 0", " 1" and " 2".
                movie.Id = 2000 + i;

                movie.Title += " " + i;

                // Each movie gets its own one-element list holding the same category instance that
                // was passed in.
                movie.Categories = new List<CategoryModel>() { category };

                mediaCollection.Add(movie);
            }

            callback(mediaCollection);
        }

        public void GetAll(Action<List<CategoryModel>> callback)
        {
            // Twenty-seven entries in a fixed order; a new list with new models is built on each
            // call, so callers may modify them.
            List<CategoryModel> categoryModelCollection = new List<CategoryModel>()
                {
                    new SampleCategoryModel { Name = "Action & Adventure" },
                    new SampleCategoryModel { Name = "Anime & Animation" },
                    new SampleCategoryModel { Name = "Arts & Culture" },
                    new SampleCategoryModel { Name = "Automotive" },
                    new SampleCategoryModel { Name = "Business" },
                    new SampleCategoryModel { Name = "Children & Family" },
                    new SampleCategoryModel { Name = "Classics" },
                    new SampleCategoryModel { Name = "Comedy" },
                    new SampleCategoryModel { Name = "Documentary" },
                    new SampleCategoryModel { Name = "Drama" },
                    new SampleCategoryModel { Name = "Faith & Spirituality" },
                    new SampleCategoryModel { Name = "Food & Leisure" },
                    new SampleCategoryModel { Name = "Health & Fitness" },
                    new SampleCategoryModel { Name = "Home & Garden" },
                    new SampleCategoryModel { Name = "Gay & Lesbian" },
                    new SampleCategoryModel { Name = "Foreign" },
                    new SampleCategoryModel { Name = "Horror" },
                    new SampleCategoryModel { Name = "Independent" },
                    new SampleCategoryModel { Name = "Music & Musicals" },
                    new SampleCategoryModel { Name = "News & Information" },
                    new SampleCategoryModel { Name = "Reality & Game Shows" },
                    new SampleCategoryModel { Name = "Romance" },
                    new SampleCategoryModel { Name = "Sci-Fi & Fantasy" },
                    new SampleCategoryModel { Name = "Sports" },
                    new SampleCategoryModel { Name = "Talk & Interview" },
                    new SampleCategoryModel { Name = "Thrillers" },
                    new SampleCategoryModel { Name = "Web" }
                };

            callback(categoryModelCollection);
        }

        public string FirstCustomName
        {
            // Resolved through the localization lookup on every read, not cached.
            get { return Localization.GetByLocalizationKey("MostPopularCategory"); }
        }

        public string SecondCustomName
        {
            get { return Localization.GetByLocalizationKey("NewReleasesCategory"); }
        }
    }
}
