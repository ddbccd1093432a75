/*
 * Sample episode whose year, thumbnail and categories are derived from backing strings instead of
 * being stored directly. ReleaseYear reads the last four characters of PublicationDate and writes
 * back into it, Thumbnail wraps ThumbnailValue in a new Uri on each read, and Categories splits
 * CategoriesValue on commas. The remaining members are plain auto-properties, apart from
 * ParentalRatingSystem, which is fixed.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Microsoft.Xbox.Samples.Video.Models;

    public class SampleEpisodeModel : EpisodeModel
    {
        /// <summary>
        /// Shared by PublicationDate and ReleaseYear; it defaults to "2011", so ReleaseYear reads
        /// 2011 before anything is set.
        /// </summary>
        private string publicationDate = "2011";
        private List<CategoryModel> categories;
        /// <summary>
        /// Comma-separated names that the Categories getter turns into category models; it starts
        /// from the shared sample list.
        /// </summary>
        private string categoriesValue = SampleSettings.Categories;

        public override int Id { get; set; }

        public override double StarRating { get; set; }

        public override string Description { get; set; }

        public override bool HasSubtitles { get; set; }

        public override bool HighDef { get; set; }

        public override string Language { get; set; }

        public override string PublisherName { get; set; }

        public override string ParentalRating { get; set; }

        public override int ReleaseYear
        {
            get
            {
                // Takes the last four characters, so "05/12/2011" yields 2011; a value shorter
                // than four characters makes Substring throw, and non-digit text makes int.Parse
                // throw.
                return int.Parse(this.PublicationDate.Substring(this.PublicationDate.Length - 4), System.Globalization.CultureInfo.InvariantCulture);
            }

            set
            {
                // Replaces the whole publication date with the year text, so 2011 becomes "2011";
                // a year below 1000 leaves fewer than four characters, and the getter then throws.
                this.publicationDate = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public override string Title { get; set; }

        public string PublicationDate
        {
            get { return this.publicationDate; }
            set { this.publicationDate = value; }
        }

        public string ThumbnailValue { get; set; }

        public override Uri Thumbnail
        {
            get
            {
                // Builds a new Uri on every read; a null ThumbnailValue makes the constructor
                // throw.
                return new Uri(ThumbnailValue);
            }

            set
            {
                // Kept as ThumbnailValue, which the getter reads.
                this.ThumbnailValue = value == null ? null : value.OriginalString;
            }
        }

        public override Uri PosterArt { get; set; }

        public string PublisherLogoValue { get; set; }

        public override Uri PublisherLogo { get; set; }

        public override List<CastAndCrewmemberModel> CastAndCrew { get; set; }

        public string CategoriesValue
        {
            get { return this.categoriesValue; }
            set { this.categoriesValue = value; }
        }

        public override List<CategoryModel> Categories
        {
            get
            {
                // Builds a new list on each read, and names are not trimmed, so "Comedy, Drama"
                // gives " Drama" with a leading space.
                string[] array = this.CategoriesValue.Split(',');

                List<CategoryModel> list = array.Select(category => new SampleCategoryModel { Name = category }).Cast<CategoryModel>().ToList();

                return list;
            }

            set { this.categories = value; }
        }

        public override int Number { get; set; }

        public override string SeriesName { get; set; }

        public override int SeasonNumber { get; set; }

        public override TimeSpan Duration { get; set; }

        public override Uri Video { get; set; }

        public override string ParentalRatingSystem
        {
            get
            {
                // Constant whatever is assigned; the setter discards its value.
                return "0";
            }

            set
            {
            }
        }

        public override string AdvertisingId
        {
            get;
            set;
        }

        public override decimal PurchasePrice
        {
            get;
            set;
        }

        public override decimal RentalPrice
        {
            get;
            set;
        }

        public override PurchasingContentType PurchasingContentType
        {
            get;
            set;
        }
    }
}
