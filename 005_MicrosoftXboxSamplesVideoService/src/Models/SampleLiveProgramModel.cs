/*
 * Live program model whose members are almost all plain auto-properties holding whatever the
 * caller assigns. Two are derived and read-only: StartDateTimeString formats StartDateTime as a
 * short time, and ContentRatingType is fixed. Reference-typed members such as CastAndCrew,
 * Categories and the Uris stay null until they are assigned.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    using System;
    using System.Collections.Generic;

    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.Sample;

    public class SampleLiveProgramModel : LiveProgramModel
    {
        public override string Subtitle
        {
            get;
            set;
        }

        public override DateTime StartDateTime
        {
            get;
            set;
        }

        public override string StartDateTimeString
        {
            // Uses the current culture's short time pattern and drops the date, so 14:30 on any
            // day shows as "2:30 PM" under en-US; two programs on different days can therefore
            // show the same text.
            get { return this.StartDateTime.ToShortTimeString(); }
        }

        public override bool IsFromFeatured
        {
            get;
            set;
        }

        public override DateTime PublicationDate
        {
            get;
            set;
        }

        public override TimeSpan Duration
        {
            get;
            set;
        }

        public override Uri Video
        {
            get;
            set;
        }

        public override ContentRatingType ContentRatingType
        {
            // Always age-based, whatever ParentalRating or ParentalRatingSystem hold; those two
            // are stored separately.
            get { return ContentRatingType.AgeBased; }
        }

        public override string ParentalRating
        {
            get;
            set;
        }

        /// <summary>
        /// Stored as assigned, unlike the episode and program models, whose rating system is fixed.
        /// </summary>
        public override string ParentalRatingSystem
        {
            get;
            set;
        }

        public override int Id
        {
            get;
            set;
        }

        public override double StarRating
        {
            get;
            set;
        }

        public override string Description
        {
            get;
            set;
        }

        public override bool HasSubtitles
        {
            get;
            set;
        }

        public override bool HighDef
        {
            get;
            set;
        }

        public override string Language
        {
            get;
            set;
        }

        public override Uri Thumbnail
        {
            get;
            set;
        }

        public override Uri PosterArt
        {
            get;
            set;
        }

        public override Uri PublisherLogo
        {
            get;
            set;
        }

        public override string PublisherName
        {
            get;
            set;
        }

        /// <summary>
        /// A plain stored value, not derived from PublicationDate as it is in the episode and
        /// program models.
        /// </summary>
        public override int ReleaseYear
        {
            get;
            set;
        }

        public override string Title
        {
            get;
            set;
        }

        public override List<CastAndCrewmemberModel> CastAndCrew
        {
            get;
            set;
        }

        /// <summary>
        /// Holds whatever list is assigned; nothing is derived from a comma-separated string here.
        /// </summary>
        public override List<CategoryModel> Categories
        {
            get;
            set;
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
