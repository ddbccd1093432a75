/*
 * Sample program with the same derived members as the episode model: ReleaseYear parses and
 * rewrites PublicationDate, and Categories splits CategoriesValue on commas into fresh category
 * models. Thumbnail is an ordinary stored Uri here. ContentRatingType and ParentalRatingSystem
 * return fixed values, and ParentalRatingSystem ignores assignments.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Microsoft.Xbox.Samples.Video.Models;

    public class SampleProgramModel : ProgramModel
    {
        /// <summary>
        /// Defaults to "2011", so ReleaseYear reads 2011 until a date or a year is assigned.
        /// </summary>
        private string publicationDate = "2011";
        private List<CategoryModel> categories;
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
                // Uses the last four characters, so "March 2011" gives 2011; fewer than four
                // characters, or non-digit text, makes the call throw.
                return int.Parse(this.PublicationDate.Substring(this.PublicationDate.Length - 4), System.Globalization.CultureInfo.InvariantCulture);
            }

            set
            {
                // Goes through the PublicationDate setter, overwriting the full date with just the
                // year text.
                this.PublicationDate = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public override string Title { get; set; }

        public string PublicationDate
        {
            get { return this.publicationDate; }
            set { this.publicationDate = value; }
        }

        public override Uri Thumbnail { get; set; }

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
                // Each read returns a new list, so adding to it does not change CategoriesValue;
                // the default "Comedy,Drama" yields two models.
                string[] array = this.CategoriesValue.Split(',');

                List<CategoryModel> list = array.Select(category => new SampleCategoryModel { Name = category }).Cast<CategoryModel>().ToList();

                return list;
            }
            set { this.categories = value; }
        }

        public override TimeSpan Duration { get; set; }

        public override Uri Video { get; set; }

        public override ContentRatingType ContentRatingType
        {
            // Fixed value with no setter, independent of ParentalRating.
            get { return ContentRatingType.ErrCoreParentalRatingTypeNotSupported; }
        }

        public override string ParentalRatingSystem
        {
            get
            {
                // Constant; the empty setter discards any assignment.
                return "urn:USA";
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
