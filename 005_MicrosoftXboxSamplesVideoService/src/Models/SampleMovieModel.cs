/*
 * Describes one movie as a set of plain settable properties, except two that are computed.
 * Categories are held as one comma-separated string, which starts from SampleSettings.Categories
 * and can be replaced through CategoriesValue. Each read of Categories rebuilds the category list
 * from that string. ParentalRatingSystem is fixed and ignores assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    public class SampleMovieModel : Microsoft.Xbox.Samples.Video.Models.MovieModel
    {
        private List<CategoryModel> categories;
        /// <summary>
        /// Read once per instance at construction, so later changes to SampleSettings.Categories do
        /// not reach existing movies.
        /// </summary>
        string categoriesValue = SampleSettings.Categories;

        public override int Id { get; set; }
        public override double StarRating { get; set; }
        public override string Description { get; set; }
        public override bool HasSubtitles { get; set; }
        public override bool HighDef { get; set; }
        public override string Language { get; set; }
        public override Uri PosterArt { get; set; }
        public override Uri PublisherLogo { get; set; }
        public override string PublisherName { get; set; }
        public override string ParentalRating { get; set; }
        public override int ReleaseYear { get; set; }
        public override string Title { get; set; }
        public override Uri Thumbnail { get; set; }
        public override List<CastAndCrewmemberModel> CastAndCrew { get; set; }

        public string CategoriesValue
        {
            get
            {
                return categoriesValue;
            }
            set
            {
                categoriesValue = value;
            }
        }

        public override List<CategoryModel> Categories
        {
            get
            {
                // Splits without trimming, so "Action, Drama" yields "Action" and " Drama". A null
                // CategoriesValue throws here.
                var categoryNames = CategoriesValue.Split(',');
                // A new list is built on every read, so edits to a returned list are not kept.
                var categoryModels = categoryNames.Select(category => new SampleCategoryModel { Name = category }).Cast<CategoryModel>().ToList();

                return categoryModels;
            }
            set { categories = value; }
        }

        public override TimeSpan Duration { get; set; }
        public override Uri Video { get; set; }
        public override string ParentalRatingSystem
        {
            // Always "0", whatever was assigned.
            get { return "0"; }
            set { }
        }
        public override string AdvertisingId { get; set; }
        public override decimal PurchasePrice { get; set; }
        public override decimal RentalPrice { get; set; }
        public override PurchasingContentType PurchasingContentType { get; set; }
    }
}
