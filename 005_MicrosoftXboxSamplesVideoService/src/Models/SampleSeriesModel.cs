/*
 * Series model in which two plain string fields back typed members: the release year is read from
 * the end of PublicationDate, and categories are built from the comma-separated CategoriesValue.
 * The other members are stored as set, and Episodes starts as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    using System.Globalization;

    /// <summary>
    /// Sample SeriesModel.
    /// </summary>
    public class SampleSeriesModel : SeriesModel
    {
        public override int Id { get; set; }

        public override double StarRating { get; set; }

        public override string Description { get; set; }

        public override bool HasSubtitles { get; set; }

        public override bool HighDef { get; set; }

        public override string Language { get; set; }

        public override string PublisherName { get; set; }

        public override int ReleaseYear
        {
            // Takes the last four characters as the year, so text ending in 2010 gives 2010. A
            // null date, or one shorter than four characters, makes Substring throw, and non-digit
            // text makes int.Parse throw.
            get { return int.Parse(this.PublicationDate.Substring(this.PublicationDate.Length - 4), CultureInfo.InvariantCulture); }
            // Writes only the year, so 2010 becomes "2010", which the getter reads back unchanged.
            set { this.PublicationDate = value.ToString(CultureInfo.InvariantCulture); }
        }

        public string PublicationDate { get; set; }

        public override Uri Thumbnail { get; set; }

        public override Uri PosterArt { get; set; }

        public string PublisherLogoValue { get; set; }

        public override Uri PublisherLogo { get; set; }

        public override List<CastAndCrewmemberModel> CastAndCrew { get; set; }

        public string CategoriesValue { get; set; }

        public override List<CategoryModel> Categories
        {
            get
            {
                // Each read builds new SampleCategoryModel objects from a split on commas with no
                // trimming, so "drama, comedy" gives the names "drama" and " comedy". An empty
                // string gives one category with an empty name, and a null CategoriesValue throws.
                string[] contentCategories = this.CategoriesValue.Split(',');
                var converted = from category in contentCategories
                                select new SampleCategoryModel() { Name = category };
                return converted.Cast<CategoryModel>().ToList();
            }

            set { this.categories = value; }
        }

        public override int SeasonCount { get; set; }

        public override int EpisodeCount { get; set; }

        public override List<EpisodeModel> Episodes
        {
            get { return this.episodes; }
            set { this.episodes = value; }
        }

        public override string Title { get; set; }

        private List<EpisodeModel> episodes = new List<EpisodeModel>();

        private List<CategoryModel> categories;
    }
}
