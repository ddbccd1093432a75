/*
 * Basic media content model made entirely of overridden auto-properties, so each value reads back
 * exactly as assigned and nothing is derived or fixed.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    using System;
    using System.Collections.Generic;

    using Microsoft.Xbox.Samples.Video.Models;

    public class SampleMediaContentModel : MediaContentModel
    {
        public override int Id { get; set; }

        public override double StarRating { get; set; }

        public override string Description { get; set; }

        public override bool HasSubtitles { get; set; }

        public override bool HighDef { get; set; }

        public override string Language { get; set; }

        public override Uri PosterArt { get; set; }

        public override Uri PublisherLogo { get; set; }

        public override string PublisherName { get; set; }

        /// <summary>
        /// Stored directly, with no publication date behind it.
        /// </summary>
        public override int ReleaseYear { get; set; }

        public override string Title { get; set; }

        public override Uri Thumbnail { get; set; }

        /// <summary>
        /// Both lists default to null, so callers must assign CastAndCrew and Categories before
        /// enumerating them.
        /// </summary>
        public override List<CastAndCrewmemberModel> CastAndCrew { get; set; }

        public override List<CategoryModel> Categories { get; set; }
    }
}
