/*
 * Serves a fixed, in-memory set of live TV channels and their program schedules to callers through
 * callback-style methods, each of which answers synchronously. The constructor builds seven
 * channels of three programs each, with start times set relative to the clock at construction, and
 * stores them in one readonly list. Every query goes through SelectPrograms, which picks channels
 * by Index and hands back new channel copies with filtered program lists, while the program
 * objects themselves stay shared with the stored data. Time queries rely on IsInTimeRange, so
 * which programs count as current shifts as real time moves past the construction moment.
 * GetFeaturedPrograms and GetThumbnailForChannels write into the objects they hand back or
 * receive, rather than only reading them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Sample.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    /// <summary>
    /// The channel list is the only state. No method here awaits, queues work or raises events, so
    /// each callback runs once, inline, before the calling method returns, unless an exception is
    /// thrown first. Callers can rely on the result being ready straight after the call. No call
    /// order is enforced: any method can be used on a freshly built instance.
    /// </summary>
    public class SampleLiveDataProvider : ILiveDataProvider
    {
        /// <summary>
        /// Holds the stored schedule: seven channels with Index values 0 to 6 in list order. The
        /// constructor fills it once, and no method in this class adds, removes or reorders
        /// entries. Queries read from it and return copies of its channels, so the order of this
        /// list decides the order of every result.
        /// </summary>
        private readonly List<LiveChannelModel> liveChannelData;

        #region ILiveDataProvider Implementation

        /// <summary>
        /// Every start time below is computed from DateTime.Now while this constructor runs, so the
        /// schedule is anchored to the moment the provider is built, not to a fixed clock time.
        /// Each DateTime.Now in the initializers is read separately, so programs written with the
        /// same expression can differ by a few ticks. On a provider kept alive for a long time, the
        /// earliest programs drift into the past: a 30-minute program that starts at construction
        /// stops counting as current 30 minutes later.
        /// </summary>
        public SampleLiveDataProvider()
        {
            // A single collection initializer assigns the list, so all 21 program objects and
            // their category lists exist once the constructor returns. Every channel points at the
            // same SampleSettings.LiveStream value, so choosing a different channel never changes
            // which stream is handed over. The channel logos and program images reuse the same few
            // image addresses.
            liveChannelData = new List<LiveChannelModel>
            {
                new SampleLiveChannelModel
                {
                    // Index is the key the queries match on. SelectPrograms, GetSingleChannel and
                    // GetThumbnailForChannels compare Index and never Number. Number is not
                    // ordered here (10, 22, 23, 13, 14, 98, 34), so an Index range of 1 to 3
                    // returns the channels numbered 22, 23 and 13, in that order. Index values
                    // must stay unique. With a duplicate, GetSingleChannel would return only the
                    // first match, and GetThumbnailForChannels would merge the thumbnails of both
                    // channels.
                    Index = 0,
                    Number = 10,
                    LiveStream = SampleSettings.LiveStream,

                    Logo = new Uri("http://media.example/thumbnails/poster.png"),
                    Name = "Columbia Broadcasting System",
                    NameAbbreviation = "CBS",
                    Programs = new List<LiveProgramModel>
                    {
                        new SampleLiveProgramModel
                        {
                            // Program Id values run from 1 to 21 across all channels with no
                            // repeats, so an Id identifies a single program whatever its channel.
                            // On this channel the three programs start at construction, three
                            // hours later and five hours later, and each runs 120 minutes. Between
                            // the two-hour and three-hour marks nothing here is current, so
                            // GetAllCurrentProgramming returns this channel with an empty Programs
                            // list.
                            Id = 1,
                            Title = "The Hat Man",
                            Subtitle = "Season 3, Episode 1",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Clothing Dramas"},
                                new SampleCategoryModel {Name = "Anime"},
                            },
                            Duration = TimeSpan.FromMinutes(120),
                            Description = "Sample content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-R",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "CBS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 2,
                            Title = "I Love Lucy",
                            Subtitle = "Season 3, Episode 1",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Clothing Dramas"},
                                new SampleCategoryModel {Name = "Anime"},
                            },
                            Duration = TimeSpan.FromMinutes(120),
                            Description = "Sample content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-R",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now + TimeSpan.FromHours(3),
                            PublisherName = "CBS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 3,
                            Title = "Joey",
                            Subtitle = "Season 3, Episode 1",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Clothing Dramas"},
                                new SampleCategoryModel {Name = "Anime"},
                            },
                            Duration = TimeSpan.FromMinutes(120),
                            Description = "Sample content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-R",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now + TimeSpan.FromHours(5),
                            PublisherName = "CBS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                    }
                },
                
                new SampleLiveChannelModel
                {
                    Index = 1,
                    Number = 22,
                    LiveStream = SampleSettings.LiveStream,

                    Logo = new Uri("http://media.example/thumbnails/poster.png"),
                    Name = "Columbia Broadcasting System",
                    NameAbbreviation = "CBS",
                    Programs = new List<LiveProgramModel>
                    {
                        new SampleLiveProgramModel
                        {
                            // Each program on this channel runs 90 minutes, starting at
                            // construction, one hour later and three hours later. The first two
                            // overlap: between the 60-minute and 90-minute marks both pass
                            // IsInTimeRange, so a current query returns two programs for this one
                            // channel. Between 2.5 and 3 hours after construction, none of its
                            // programs is current.
                            Id = 4,
                            Title = "Purple Monkey Dishwasher",
                            Subtitle = "The Return",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Mystery"},
                                new SampleCategoryModel {Name = "Thriller"},
                                new SampleCategoryModel {Name = "Action"},
                            },
                            Duration = TimeSpan.FromMinutes(90),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "CBS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 5,
                            Title = "Slime Bucket Chronicles",
                            Subtitle = "The Return",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Mystery"},
                                new SampleCategoryModel {Name = "Thriller"},
                                new SampleCategoryModel {Name = "Action"},
                            },
                            Duration = TimeSpan.FromMinutes(90),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now + TimeSpan.FromHours(1),
                            PublisherName = "CBS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 6,
                            Title = "Carmen San Diego",
                            Subtitle = "2",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Mystery"},
                                new SampleCategoryModel {Name = "Thriller"},
                                new SampleCategoryModel {Name = "Action"},
                            },
                            Duration = TimeSpan.FromMinutes(90),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now + TimeSpan.FromHours(3),
                            PublisherName = "CBS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                    }
                },
                
                new SampleLiveChannelModel
                {
                    Index = 2,
                    Number = 23,
                    LiveStream = SampleSettings.LiveStream,

                    Logo = new Uri("http://media.example/thumbnails/poster.png"),
                    Name = "Fox Broadcasting",
                    NameAbbreviation = "FOX",
                    Programs = new List<LiveProgramModel>
                    {
                        new SampleLiveProgramModel
                        {
                            // All three programs on this channel start at construction and run 30
                            // minutes. A current query made within that half hour returns all
                            // three together, and any later one returns none of them. The first
                            // two share title and subtitle, so only Id tells them apart.
                            Id = 7,
                            Title = "The Simpsons",
                            Subtitle = "Much Ado About Lisa",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Kids/Cartoon"},
                                new SampleCategoryModel {Name = "Animated"},
                            },
                            Duration = TimeSpan.FromMinutes(30),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "FOX",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 8,
                            Title = "The Simpsons",
                            Subtitle = "Much Ado About Lisa",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Kids/Cartoon"},
                                new SampleCategoryModel {Name = "Animated"},
                            },
                            Duration = TimeSpan.FromMinutes(30),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "FOX",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 9,
                            Title = "The Simpsons 3",
                            Subtitle = "Much Ado About Lisa",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Kids/Cartoon"},
                                new SampleCategoryModel {Name = "Animated"},
                            },
                            Duration = TimeSpan.FromMinutes(30),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "FOX",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                    }
                },
                
                new SampleLiveChannelModel
                {
                    Index = 3,
                    Number = 13,
                    LiveStream = SampleSettings.LiveStream,

                    Logo = new Uri("http://media.example/thumbnails/poster.png"),
                    Name = "Public Broadcasting Station",
                    NameAbbreviation = "PBS",
                    Programs = new List<LiveProgramModel>
                    {
                        new SampleLiveProgramModel
                        {
                            // Follows the same pattern as the previous channel, but with 60-minute
                            // programs, so all three stay current for one hour after construction.
                            // Worked example: a window from 30 to 90 minutes after construction
                            // includes all three. Each starts at 0, which is at or before 90, and
                            // ends at 60, which is after 30.
                            Id = 10,
                            Title = "Nova",
                            Subtitle = "Kings of Camouflage",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Kids/Cartoon"},
                                new SampleCategoryModel {Name = "Animated"},
                            },
                            Duration = TimeSpan.FromMinutes(60),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-G",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "PBS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 11,
                            Title = "Nova",
                            Subtitle = "Kings of Camouflage",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Kids/Cartoon"},
                                new SampleCategoryModel {Name = "Animated"},
                            },
                            Duration = TimeSpan.FromMinutes(60),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-G",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "PBS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 12,
                            Title = "Nova",
                            Subtitle = "Kings of Camouflage",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Kids/Cartoon"},
                                new SampleCategoryModel {Name = "Animated"},
                            },
                            Duration = TimeSpan.FromMinutes(60),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-G",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "PBS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                    }
                },
                
                new SampleLiveChannelModel
                {
                    Index = 4,
                    Number = 14,
                    LiveStream = SampleSettings.LiveStream,

                    Logo = new Uri("http://media.example/thumbnails/poster.png"),
                    Name = "The Discovery Channel",
                    NameAbbreviation = "DIS",
                    Programs = new List<LiveProgramModel>
                    {
                        new SampleLiveProgramModel
                        {
                            // Holds three matching 60-minute programs that start at construction
                            // and differ only in Id. A window from 60 to 120 minutes after
                            // construction excludes them all. Each ends exactly at the window
                            // start, and IsInTimeRange requires the end to be strictly later.
                            Id = 13,
                            Title = "Myth Busters",
                            Subtitle = "Season 8, Episode 12",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Invention"},
                                new SampleCategoryModel {Name = "Action"},
                                new SampleCategoryModel {Name = "Documentary"},
                            },
                            Duration = TimeSpan.FromMinutes(60),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG13",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "DIS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 14,
                            Title = "Myth Busters",
                            Subtitle = "Season 8, Episode 12",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Invention"},
                                new SampleCategoryModel {Name = "Action"},
                                new SampleCategoryModel {Name = "Documentary"},
                            },
                            Duration = TimeSpan.FromMinutes(60),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG13",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "DIS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 15,
                            Title = "Myth Busters",
                            Subtitle = "Season 8, Episode 12",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Invention"},
                                new SampleCategoryModel {Name = "Action"},
                                new SampleCategoryModel {Name = "Documentary"},
                            },
                            Duration = TimeSpan.FromMinutes(60),
                            Description = "Sample Content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG13",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "DIS",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                    }
                },
                
                new SampleLiveChannelModel
                {
                    Index = 5,
                    Number = 98,
                    LiveStream = SampleSettings.LiveStream,

                    Logo = new Uri("http://media.example/thumbnails/poster.png"),
                    Name = "American Broadcasting Company",
                    NameAbbreviation = "ABC",
                    Programs = new List<LiveProgramModel>
                    {
                        new SampleLiveProgramModel
                        {
                            // This channel and the one at Index 6 share Name and NameAbbreviation,
                            // so they cannot be told apart by name. Only Index, Number (98 here,
                            // 34 there) and the program subtitles differ. Its three programs all
                            // start at construction and run 120 minutes each.
                            Id = 16,
                            Title = "The Stand: Mini-Series",
                            Subtitle = "Season 1, Episode 1",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Mystery"},
                                new SampleCategoryModel {Name = "Thriller"},
                                new SampleCategoryModel {Name = "Action"},
                                new SampleCategoryModel {Name = "Apocalypse Drama"},
                            },
                            Duration = TimeSpan.FromMinutes(120),
                            Description = "Sample content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG14",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "ABC",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 17,
                            Title = "The Stand: Mini-Series",
                            Subtitle = "Season 1, Episode 1",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Mystery"},
                                new SampleCategoryModel {Name = "Thriller"},
                                new SampleCategoryModel {Name = "Action"},
                                new SampleCategoryModel {Name = "Apocalypse Drama"},
                            },
                            Duration = TimeSpan.FromMinutes(120),
                            Description = "Sample content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG14",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "ABC",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 18,
                            Title = "The Stand: Mini-Series",
                            Subtitle = "Season 1, Episode 1",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Mystery"},
                                new SampleCategoryModel {Name = "Thriller"},
                                new SampleCategoryModel {Name = "Action"},
                                new SampleCategoryModel {Name = "Apocalypse Drama"},
                            },
                            Duration = TimeSpan.FromMinutes(120),
                            Description = "Sample content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG14",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "ABC",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                    }
                },
                new SampleLiveChannelModel
                {
                    Index = 6,
                    Number = 34,
                    LiveStream = SampleSettings.LiveStream,

                    Logo = new Uri("http://media.example/thumbnails/poster.png"),
                    Name = "American Broadcasting Company",
                    NameAbbreviation = "ABC",
                    Programs = new List<LiveProgramModel>
                    {
                        new SampleLiveProgramModel
                        {
                            // This is the last channel, Index 6, so it is the final element of
                            // every unfiltered result. Its three 120-minute programs all start at
                            // construction. Their Id values end at 21, the highest Id in the data.
                            // A channel added after it needs Index 7 and Id values from 22 upward
                            // to keep both keys unique.
                            Id = 19,
                            Title = "The Stand: Mini-Series",
                            Subtitle = "Season 1, Episode 2",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Mystery"},
                                new SampleCategoryModel {Name = "Thriller"},
                                new SampleCategoryModel {Name = "Action"},
                                new SampleCategoryModel {Name = "Apocalypse Drama"},
                            },
                            Duration = TimeSpan.FromMinutes(120),
                            Description = "Sample content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG14",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "ABC",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 20,
                            Title = "The Stand: Mini-Series",
                            Subtitle = "Season 1, Episode 2",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Mystery"},
                                new SampleCategoryModel {Name = "Thriller"},
                                new SampleCategoryModel {Name = "Action"},
                                new SampleCategoryModel {Name = "Apocalypse Drama"},
                            },
                            Duration = TimeSpan.FromMinutes(120),
                            Description = "Sample content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG14",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "ABC",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                        new SampleLiveProgramModel
                        {
                            Id = 21,
                            Title = "The Stand: Mini-Series",
                            Subtitle = "Season 1, Episode 2",
                            Categories = new List<CategoryModel>
                            {
                                new SampleCategoryModel {Name = "Mystery"},
                                new SampleCategoryModel {Name = "Thriller"},
                                new SampleCategoryModel {Name = "Action"},
                                new SampleCategoryModel {Name = "Apocalypse Drama"},
                            },
                            Duration = TimeSpan.FromMinutes(120),
                            Description = "Sample content",
                            HighDef = true,
                            HasSubtitles = true,
                            Video = null,
                            Language = "English",
                            ParentalRating = "TV-PG14",
                            ParentalRatingSystem = "urn:USA",
                            PosterArt = new Uri("http://media.example/thumbnails/poster.png"),
                            ReleaseYear = 2011,
                            PublicationDate = DateTime.Now,
                            StarRating = 3.0,
                            PublisherLogo = new Uri("http://media.example/thumbnails/poster.png"),
                            StartDateTime = DateTime.Now,
                            PublisherName = "ABC",
                            Thumbnail = new Uri("http://media.example/thumbnails/episode.jpg"),
                        },
                    }
                },
            };
        }

        /// <summary>
        /// Hands over every channel with the programs that overlap the time window.
        /// </summary>
        public void GetAllProgrammingInTimeRange(DateTime programStartDateTime, DateTime programEndDateTime, Action<List<LiveChannelModel>> callback)
        {
            // The callback runs synchronously, on the calling thread, before this method returns.
            callback(this.SelectPrograms(int.MinValue, int.MaxValue, program => IsInTimeRange(program, programStartDateTime, programEndDateTime)));
        }

        /// <summary>
        /// Hands over every channel with the programs running at the time of the call.
        /// </summary>
        public void GetAllCurrentProgramming(Action<List<LiveChannelModel>> callback)
        {
            // The clock is read once and the same value is passed as both window bounds, which
            // makes the window a single instant. For such a window, IsInTimeRange reduces to a
            // start at or before now and an end strictly after now.
            DateTime now = DateTime.Now;
            // Worked example: 45 minutes after construction, a 30-minute program that started at
            // construction ended at the 30-minute mark. That is not after now, so it is dropped. A
            // 60-minute program started at construction ends at 60 minutes and is kept. A program
            // starting three hours later fails the start test. Every channel still appears, some
            // with empty Programs lists.
            callback(this.SelectPrograms(int.MinValue, int.MaxValue, program => IsInTimeRange(program, now, now)));
        }

        /// <summary>
        /// Hands over the channels whose Index lies from channelStartIndex to channelEndIndex,
        /// both included, with the programs that overlap the time window.
        /// </summary>
        public void GetProgrammingInTimeRangeByChannelRange(DateTime programStartDateTime, DateTime programEndDateTime, int channelStartIndex, int channelEndIndex, Action<List<LiveChannelModel>> callback)
        {
            // Both bounds are inclusive and compared against Index, not Number. A range of 2 to 4
            // returns the channels at Index 2, 3 and 4. If the start is greater than the end, or
            // the range lies wholly outside 0 to 6, no channel passes and the callback gets an
            // empty list, not null. Channels inside the range are returned even when none of their
            // programs overlaps the window.
            callback(this.SelectPrograms(channelStartIndex, channelEndIndex, program => IsInTimeRange(program, programStartDateTime, programEndDateTime)));
        }

        /// <summary>
        /// Fills each given channel's thumbnails with the thumbnails of its programs.
        /// </summary>
        public void GetThumbnailForChannels(List<LiveChannelModel> channels, Action<List<LiveChannelModel>> callback)
        {
            // The loop writes into the caller's own channel objects, not into copies. A null list
            // makes the foreach throw before the callback runs, and so does a null element when
            // its Index is read. An empty list goes straight to the callback. Of each channel,
            // only Index is read.
            foreach (LiveChannelModel channel in channels)
            {
                // Passing the same Index as both bounds returns at most one copied channel,
                // because Index values are unique, and the always-true filter keeps all of its
                // programs. SelectMany flattens those programs and Select takes each one's
                // Thumbnail. For Index 1 this gives three thumbnails in program order. For an
                // Index not in the data it gives an empty list, which replaces whatever the
                // channel held before.
                channel.Thubmnails = this.SelectPrograms(channel.Index, channel.Index, program => true)
                    .SelectMany(sampleChannel => sampleChannel.Programs)
                    .Select(program => program.Thumbnail)
                    .ToList();
            }

            // The callback gets the same list instance that came in, with its channels updated.
            // Nothing is added or removed, so count and order match the input.
            callback(channels);
        }

        /// <summary>
        /// Hands over the channel list, with every program.
        /// </summary>
        public void GetChannels(Action<List<LiveChannelModel>> callback)
        {
            // Unlike the time-filtered queries, this keeps every program of every channel: seven
            // channels with three programs each. The Programs lists are new on each call, so a
            // caller may add or remove entries without touching the stored schedule. Changes made
            // to a program object itself do show up in later results.
            callback(this.SelectPrograms(int.MinValue, int.MaxValue, program => true));
        }

        /// <summary>
        /// Hands over the channel of the same Index, with every program, or null when there is none.
        /// </summary>
        public void GetSingleChannel(LiveChannelModel channel, Action<LiveChannelModel> callback)
        {
            // Only the given channel's Index is read. The callback receives a new copy built from
            // the stored data, not the argument. For an Index outside 0 to 6, FirstOrDefault
            // yields null, and a null channel argument throws before the callback is reached.
            callback(this.SelectPrograms(channel.Index, channel.Index, program => true).FirstOrDefault());
        }

        /// <summary>
        /// Hands over every channel with the programs running now, marked as featured.
        /// </summary>
        public void GetFeaturedPrograms(Action<List<LiveChannelModel>> callback)
        {
            // GetAllCurrentProgramming invokes this lambda synchronously, so the flags are set and
            // the outer callback has run before GetFeaturedPrograms returns. The lambda receives
            // the programs current at this moment, and only those are marked.
            this.GetAllCurrentProgramming(channels =>
            {
                // The ToList call is needed because ForEach is a List method, not a LINQ one. The
                // program objects are the ones stored in the schedule, so IsFromFeatured stays
                // true on them after this call. Later results from GetChannels or the time queries
                // return those same programs with the flag still set, and nothing in this class
                // sets it back to false.
                channels.SelectMany(channel => channel.Programs).ToList().ForEach(program => program.IsFromFeatured = true);
                // The outer callback receives the channel copies built for the current-programming
                // query. That includes channels with an empty Programs list because nothing on
                // them is running now.
                callback(channels);
            });
        }

        /// <summary>
        /// A program is in the window when it starts before the window ends and ends after the
        /// window starts; a window of one instant holds the programs running then.
        /// </summary>
        private static bool IsInTimeRange(LiveProgramModel program, DateTime windowStart, DateTime windowEnd)
        {
            // Both tests are needed: the first drops programs that start after the window ends,
            // and the second drops programs that have already finished when the window starts. The
            // end test is strict and the start test is not. So a program ending exactly at
            // windowStart is excluded, while one starting exactly at windowEnd is included.
            // Example: a 120-minute program starting at three hours, against a window from four to
            // six hours, starts at 3h, which is at or before 6h, and ends at 5h, after 4h, so it
            // is kept.
            return program.StartDateTime <= windowEnd && program.StartDateTime + program.Duration > windowStart;
        }

        /// <summary>
        /// Copies the channels of the index range, each with only the programs that pass the filter;
        /// the programs themselves are shared with the sample data.
        /// </summary>
        private List<LiveChannelModel> SelectPrograms(int firstIndex, int lastIndex, Func<LiveProgramModel, bool> programFilter)
        {
            // The Index test runs first. Each surviving channel is then rebuilt with its programs
            // passed through programFilter, so a channel is never dropped for having no matching
            // programs. Results keep the order of liveChannelData. The final ToList runs the query
            // at once, so the filter is evaluated during this call rather than later, when the
            // caller enumerates, and each call returns its own list.
            return this.liveChannelData
                .Where(channel => channel.Index >= firstIndex && channel.Index <= lastIndex)
                .Select(channel => (LiveChannelModel)new SampleLiveChannelModel
                {
                    // Each field value is assigned as it stands, so any reference held by Logo,
                    // LiveStream or Thubmnails is shared with the stored channel. Programs is a
                    // new list built by ToList from the filtered sequence. Because a new
                    // SampleLiveChannelModel is created, assigning a field on the returned
                    // channel, as GetThumbnailForChannels does with Thubmnails, leaves the stored
                    // channel unchanged.
                    Index = channel.Index,
                    Id = channel.Id,
                    Number = channel.Number,
                    Name = channel.Name,
                    NameAbbreviation = channel.NameAbbreviation,
                    Logo = channel.Logo,
                    LiveStream = channel.LiveStream,
                    Thubmnails = channel.Thubmnails,
                    Programs = channel.Programs.Where(programFilter).ToList()
                })
                .ToList();
        }

        #endregion ILiveDataProvider Implementation
    }
}
