/*
 * Fetches the list of categories, and the movie and TV content of one category, from the CMS
 * service through the injected web-request maker. The XML reply is deserialized and turned into
 * model lists. The list goes to the caller's callback instead of being returned.
 * NetworkWebRequestMaker must be set, normally through Ninject property injection, before either
 * method runs. The two custom category names come from localized strings and not from the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Category;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    public class CmsCategoryDataProvider : ICategoryDataProvider
    {
        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        public void GetVideos(CategoryModel category, Action<List<MediaContentModel>> callback)
        {
            // The category name is sent with CmsResultsSort.Alphabetic and
            // CmsResultsFilter.MovieAndTV, so the order and the filter are chosen by the service.
            Uri uri = CmsReferenceUriHelper.GetCategoryContentUri(category.Name, CmsResultsSort.Alphabetic, CmsResultsFilter.MovieAndTV);
            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsProgramsRootModel>(uri, (resultString, result) =>
            {
                List<MediaContentModel> media = new List<MediaContentModel>();
                // A reply with no programs element, or with null content, still gives the callback
                // an empty list and not null.
                if (result.Programs != null && result.Programs.Content != null)
                {
                    // OfType also drops any null entries, which a plain Cast would keep.
                    media = result.Programs.Content.OfType<MediaContentModel>().ToList<MediaContentModel>();
                }

                callback(media);
            });
        }

        public void GetAll(Action<List<CategoryModel>> callback)
        {
            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsCategoriesModel>(CmsReferenceUriHelper.CategoriesUri, (resultString, result) =>
            {
                List<CategoryModel> categories = new List<CategoryModel>();
                if (result.Categories != null)
                {
                    // Categories builds a new list of models from the raw category names each time
                    // it is read.
                    categories = result.Categories.Cast<CategoryModel>().ToList<CategoryModel>(); ;
                }

                callback(categories);
            });
        }

        public string FirstCustomName { get { return Localization.GetByLocalizationKey("MostPopularCategory"); } }
        public string SecondCustomName { get { return Localization.GetByLocalizationKey("NewReleasesCategory"); } }
    }
}
