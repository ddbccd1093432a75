/*
 * Cast or crew member made of plain overridden auto-properties; ThumbnailValue and Thumbnail are
 * stored separately, so setting one leaves the other unchanged.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    using System;

    using Microsoft.Xbox.Samples.Video.Models;

    public class SampleCastAndCrewmemberModel : CastAndCrewmemberModel
    {
        public override int Id { get; set; }

        public override string Character { get; set; }

        public override string Role { get; set; }

        public override string Name { get; set; }

        public Uri ThumbnailValue { get; set; }

        public override Uri Thumbnail { get; set; }
    }
}
