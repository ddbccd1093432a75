/*
 * Central source of the canned sample data used by the models and providers. Fixed strings and
 * Uris come from read-only properties, while the factory methods build new object graphs on every
 * call: Movie and Episode each get their own 16-member cast from CastAndCrewmembers, and Series
 * builds one episode per results page through Episode. Because nothing is shared between calls,
 * callers can change Ids and titles freely.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Microsoft.Xbox.Samples.Video.Common;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.Sample.Models;

    public static class SampleSettings
    {
        /// <summary>
        /// Gets the categories.
        /// </summary>
        public static string Categories
        {
            get
            {
                // Comma-separated so the episode and program models can split it into category
                // models; a space after a comma would end up inside a name.
                return "Comedy,Drama";
            }
        }

        /// <summary>
        /// Gets thumbnail for all content.
        /// </summary>
        public static Uri StandardThumbnail
        {
            // A new Uri object is returned on every read.
            get { return new Uri("http://media.example/thumbnails/bbb-poster.png"); }
        }

        /// <summary>
        /// Gets video for all content.
        /// </summary>
        public static Uri Video
        {
            get { return new Uri("http://media.example/ElephantsDream.ism/manifest"); }
        }

        /// <summary>
        /// Gets video for live shows
        /// </summary>
        public static Uri LiveStream
        {
            get { return new Uri("http://media.example/ElephantsDream.ism/manifest"); }
        }

        /// <summary>
        /// Gets a sample cast and crew member.
        /// </summary>
        public static SampleCastAndCrewmemberModel CastAndCrewmember()
        {
            // Id is 0 for every member; CastAndCrewmembers varies only the character and name
            // text.
            return new SampleCastAndCrewmemberModel()
            {
                Character = "Some Character",
                Id = 0,
                Name = "Somebody Named",
                Role = "Actor",
            };
        }

        /// <summary>
        /// Gets the cast and crew.
        /// </summary>
        /// <returns>List of casts and crew</returns>
        public static IList<CastAndCrewmemberModel> CastAndCrewmembers()
        {
            IList<SampleCastAndCrewmemberModel> castAndCrews = new List<SampleCastAndCrewmemberModel>();

            // Sixteen members with suffixes 0 to 15, for example "Somebody Named 7" playing "Some
            // Character 7".
            for (int i = 0; i < 16; i++)
            {
                SampleCastAndCrewmemberModel card = CastAndCrewmember();
                card.Character += " " + i;
                card.Name += " " + i;
                castAndCrews.Add(card);
            }

            // ToList yields a List, which the factories below cast back to
            // List<CastAndCrewmemberModel>; returning any other IList implementation would make
            // those casts throw InvalidCastException.
            return castAndCrews.Cast<CastAndCrewmemberModel>().ToList();
        }

        public static SampleSeriesModel Series()
        {
            SampleSeriesModel sampleSeries = new SampleSeriesModel
            {
                Id = 3000,
                SeasonCount = 3,
                EpisodeCount = 42,
                CategoriesValue = Categories,
                CastAndCrew = (List<CastAndCrewmemberModel>)CastAndCrewmembers(),
                Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Vestibulum et felis vel nunc elementum placerat sed non lorem. In quis fringilla risus.",
                HasSubtitles = false,
                HighDef = true,
                Language = "English",
                Title = "Sample Series Title",
                Thumbnail = StandardThumbnail,
                PublicationDate = "2011",
                ReleaseYear = 2011
            };

            // One episode per page slot, so a page size of 3 gives Ids 3000, 3001 and 3002, with
            // titles "Sample Episode Title 0" to "Sample Episode Title 2".
            for (int i = 0; i < Settings.ResultsPageSize; i++)
            {
                var episode = Episode();
                episode.Id = 3000 + i;
                episode.Title += " " + i;
                sampleSeries.Episodes.Add(episode);
            }

            return sampleSeries;
        }

        public static SampleEpisodeModel Episode()
        {
            // Initializers run in order, so ReleaseYear = 2011 is applied after PublicationDate
            // and overwrites it with "2011". The thumbnail is given as ThumbnailValue text, which
            // the model's Thumbnail getter wraps in a Uri. A duration of 4242 seconds is 1 h 10
            // min 42 s.
            SampleEpisodeModel sampleEpisodeModel = new SampleEpisodeModel
            {
                CategoriesValue = Categories,
                CastAndCrew = (List<CastAndCrewmemberModel>)CastAndCrewmembers(),
                Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Vestibulum et felis vel nunc elementum placerat sed non lorem. In quis fringilla risus.",
                Duration = TimeSpan.FromSeconds(4242),
                HasSubtitles = false,
                HighDef = true,
                Language = "English",
                Title = "Sample Episode Title",
                ParentalRating = "TV-PG",
                ThumbnailValue = StandardThumbnail.OriginalString,
                SeriesName = "Sample Series Title",
                SeasonNumber = 1,
                Number = 1,
                PublicationDate = "2011",
                ReleaseYear = 2011,
                Video = Video,
                PurchasingContentType = PurchasingContentType.Rent
            };

            return sampleEpisodeModel;
        }

        public static SampleMovieModel Movie()
        {
            // Set to be bought by default at 3.99, with 2.99 as the rental price; 6000 seconds is
            // a duration of 1 h 40 min.
            SampleMovieModel sampleMovieModel = new SampleMovieModel
            {
                CategoriesValue = Categories,
                CastAndCrew = (List<CastAndCrewmemberModel>)CastAndCrewmembers(),
                Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Vestibulum et felis vel nunc elementum placerat sed non lorem. In quis fringilla risus.",
                Duration = TimeSpan.FromSeconds(6000),
                HasSubtitles = false,
                HighDef = true,
                Language = "English",
                Title = "Sample Movie Title",
                ParentalRating = "PG",
                Thumbnail = StandardThumbnail,
                PosterArt = StandardThumbnail,
                ReleaseYear = 2011,
                Video = Video,
                PurchasingContentType = PurchasingContentType.Buy,
                PurchasePrice = 3.99m,
                RentalPrice = 2.99m
            };

            return sampleMovieModel;
        }

        public static string UserLocalStorageFileName
        {
            // Only a file name, with no directory part.
            get { return "userdata.dat"; }
        }
    }
}
