/*
 * Live channel model that overrides LiveChannelModel's members with plain auto-properties, so each
 * value is stored and returned exactly as set, with no defaults: the URIs and lists stay null
 * until assigned.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    /// <summary>
    /// No-Op for Live Channel model. 
    /// </summary>
    public class SampleLiveChannelModel : LiveChannelModel
    {
        public override int Index { get; set; }

        public override int Id { get; set; }

        public override string Name { get; set; }

        public override string NameAbbreviation { get; set; }

        public override Uri Logo { get; set; }

        public override Uri LiveStream { get; set; }

        public override List<Uri> Thubmnails { get; set; }

        public override List<LiveProgramModel> Programs { get; set; }

        public override int Number { get; set; }
    }
}
