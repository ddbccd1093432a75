// Stands in for the content provider's CMS web service, which cannot be reached from here.
// Writes the XML documents in the element names and namespaces that the app's Cms models read.
namespace CmsServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// Builds every XML answer of the service.
    /// </summary>
    /// <remarks>
    /// A programme feed is rss/channel holding xbox:episode, xbox:movie and xbox:series items.
    /// Fields of an item are in the namespace of the item element (the xbox namespace), except
    /// those the app's models name in no namespace (title, description, pubDate) or in the Media
    /// RSS namespace (content, thumbnail, category, rating).
    /// </remarks>
    public static class FeedWriter
    {
        /// <summary>The namespace of programme items and their fields.</summary>
        public static readonly XNamespace Xbox = "http://xboxservices.evsazo.com/";

        /// <summary>The Media RSS namespace.</summary>
        public static readonly XNamespace Media = "http://search.yahoo.com/mrss/";

        /// <summary>
        /// Writes categories/category.
        /// </summary>
        /// <param name="names">The category names.</param>
        /// <returns>The XML text.</returns>
        public static string Categories(IEnumerable<string> names)
        {
            return Write(new XElement("categories", names.Select(n => new XElement("category", n))));
        }

        /// <summary>
        /// Writes a programme feed: rss/channel with one item per entry, in the given order.
        /// </summary>
        /// <param name="catalogue">The catalogue, for credits and ratings.</param>
        /// <param name="entries">The entries.</param>
        /// <returns>The XML text.</returns>
        public static string Programs(Catalogue catalogue, IEnumerable<CatalogueEntry> entries)
        {
            var channel = new XElement("channel");
            foreach (CatalogueEntry entry in entries)
            {
                channel.Add(entry.Kind == ContentKind.Series ? SeriesItem(entry.Series) : ProgramItem(catalogue, entry));
            }

            return Write(Rss(channel));
        }

        /// <summary>
        /// Writes one series: rss/channel holding the series fields, an xbox:series overview and
        /// the episodes in season and episode order. ReleaseYear, which the models map without a
        /// namespace of its own, is in the namespace of the element holding it.
        /// </summary>
        /// <param name="catalogue">The catalogue.</param>
        /// <param name="series">The series.</param>
        /// <returns>The XML text.</returns>
        public static string Series(Catalogue catalogue, SeriesItem series)
        {
            int year = FirstYear(series.Years);
            var channel = new XElement("channel", SeriesFields(series), new XElement("ReleaseYear", year));
            channel.Add(new XElement(Xbox + "series", SeriesFields(series), new XElement(Xbox + "ReleaseYear", year)));
            foreach (ProgramItem episode in series.Episodes.OrderBy(e => e.Season).ThenBy(e => e.Number))
            {
                channel.Add(ProgramItem(catalogue, new CatalogueEntry { Kind = ContentKind.Episode, Program = episode, Series = series }));
            }

            return Write(Rss(channel));
        }

        /// <summary>
        /// Writes Channels/Channel with each channel's Programs/ChannelProgram.
        /// </summary>
        /// <param name="channels">The channels and their programmes.</param>
        /// <returns>The XML text.</returns>
        public static string LiveChannels(IEnumerable<LiveChannelWindow> channels)
        {
            var root = new XElement("Channels");
            foreach (LiveChannelWindow window in channels)
            {
                root.Add(new XElement(
                    "Channel",
                    new XElement("Index", window.Index),
                    new XElement("Number", window.Channel.Number),
                    new XElement("LongChannelName", window.Channel.Name),
                    new XElement("ShortChannelName", window.Channel.ShortName),
                    Optional("ChannelLogoUrl", window.Channel.Logo),
                    Optional("StreamUrl", window.Channel.StreamUrl),
                    new XElement("Programs", window.Programmes.Select(LiveProgram))));
            }

            return Write(root);
        }

        /// <summary>
        /// Writes Response with Code and Message, and IsNewEula when given.
        /// </summary>
        /// <param name="code">0 for success.</param>
        /// <param name="message">The message.</param>
        /// <param name="isNewEula">Whether the user still has to accept the licence, or null to leave it out.</param>
        /// <returns>The XML text.</returns>
        public static string Response(int code, string message, bool? isNewEula)
        {
            var response = new XElement("Response", new XElement("Code", code), new XElement("Message", message));
            if (isNewEula.HasValue)
            {
                response.Add(new XElement("IsNewEula", isNewEula.Value));
            }

            return Write(response);
        }

        /// <summary>
        /// Writes the record of a user the service has never stored: a CmsUserModel with empty
        /// lists and every flag false.
        /// </summary>
        /// <returns>The XML text.</returns>
        public static string EmptyUser()
        {
            return Write(new XElement(
                "CmsUserModel",
                new XElement("Id", 0),
                new XElement("ProgramBookmarks"),
                new XElement("SeriesBookmarks"),
                new XElement("CastAndCrewmemberBookmarks"),
                new XElement("ProgressList"),
                new XElement("CompletedList"),
                new XElement("SearchHistoryList"),
                new XElement("PurchasedVideos"),
                new XElement("SendUsageData", false),
                new XElement("PromptedUserForUsageData", false),
                new XElement("NotifiedPresenceSharing", false)));
        }

        private static XElement Rss(XElement channel)
        {
            return new XElement(
                "rss",
                new XAttribute("version", "2.0"),
                new XAttribute(XNamespace.Xmlns + "xbox", Xbox.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "media", Media.NamespaceName),
                channel);
        }

        /// <summary>
        /// A movie or episode item.
        /// </summary>
        private static XElement ProgramItem(Catalogue catalogue, CatalogueEntry entry)
        {
            ProgramItem program = entry.Program;
            bool isEpisode = entry.Kind == ContentKind.Episode;
            var item = new XElement(Xbox + (isEpisode ? "episode" : "movie"), new XElement(Xbox + "asset_id", program.Id));
            if (isEpisode)
            {
                item.Add(
                    new XElement(Xbox + "series_id", entry.Series.Id),
                    new XElement(Xbox + "series_name", entry.Series.Title),
                    new XElement(Xbox + "season_number", program.Season),
                    new XElement(Xbox + "episode_number", program.Number));
            }

            item.Add(
                new XElement("title", program.Title),
                new XElement("description", program.Description),
                Optional(Xbox + "releaseDate", program.ReleaseDate),
                new XElement(Xbox + "has_subtitles", program.HasSubtitles),
                new XElement(Xbox + "highdef", program.HighDef),
                Optional(Xbox + "thumbnaillarge", program.Thumbnail),
                Optional(Xbox + "posterart", program.PosterArt),
                Optional(Xbox + "publisherlogo", program.PublisherLogo ?? (isEpisode ? entry.Series.PublisherLogo : null)));

            foreach (CreditData credit in catalogue.CreditsOf(entry))
            {
                CastMember member = catalogue.FindCastMember(credit.CastId);
                item.Add(new XElement(
                    Xbox + "credit",
                    new XAttribute("id", member.Id),
                    OptionalAttribute("role", credit.Role),
                    OptionalAttribute("character", credit.Character),
                    OptionalAttribute("thumbnailurl", member.Thumbnail),
                    member.Name));
            }

            item.Add(new XElement(Media + "category", string.Join(",", entry.Categories)));
            if (program.Thumbnail != null)
            {
                item.Add(new XElement(Media + "thumbnail", new XAttribute("url", program.Thumbnail)));
            }

            item.Add(new XElement(
                Media + "content",
                new XAttribute("url", program.VideoUrl ?? string.Empty),
                new XAttribute("duration", program.DurationSeconds),
                new XAttribute("lang", program.Language ?? "en")));
            item.Add(Rating(Media + "rating", catalogue.RatingOf(entry)));
            item.Add(
                new XElement(Xbox + "PurchasePrice", program.PurchasePrice),
                new XElement(Xbox + "RentPrice", program.RentPrice),
                new XElement(Xbox + "IsPaidContent", program.IsPaid));
            return item;
        }

        /// <summary>
        /// A series item of a programme feed.
        /// </summary>
        private static XElement SeriesItem(SeriesItem series)
        {
            var item = new XElement(Xbox + "series", SeriesFields(series));
            item.Add(Optional("pubDate", series.Years));
            return item;
        }

        /// <summary>
        /// The fields a series carries wherever it appears, all in the xbox namespace.
        /// </summary>
        private static List<XElement> SeriesFields(SeriesItem series)
        {
            var fields = new List<XElement>
            {
                new XElement(Xbox + "series_id", series.Id),
                new XElement(Xbox + "series_name", series.Title),
                new XElement(Xbox + "series_description", series.Description),
                new XElement(Xbox + "season_count", series.Episodes.Select(e => e.Season).Distinct().Count()),
                new XElement(Xbox + "episode_count", series.Episodes.Count),
                Optional(Xbox + "thumbnaillarge", series.Thumbnail),
                Optional(Xbox + "publisherlogo", series.PublisherLogo)
            };
            return fields.Where(f => f != null).ToList();
        }

        /// <summary>
        /// A ChannelProgram; every field is in no namespace, like the channel that holds it.
        /// </summary>
        private static XElement LiveProgram(LiveOccurrence occurrence)
        {
            LiveProgramme programme = occurrence.Programme;
            return new XElement(
                "ChannelProgram",
                new XElement("Id", programme.Id),
                new XElement("TopName", programme.Title),
                Optional("BottomName", programme.Subtitle),
                Optional("Description", programme.Description),
                new XElement("StartTime", occurrence.Start),
                new XElement("Length", programme.LengthMinutes),
                Optional("PublicationDate", programme.Year),
                new XElement("IsClosedCaptioned", programme.ClosedCaptioned),
                new XElement("IsHD", programme.HighDef),
                new XElement("Language", programme.Language ?? "en"),
                Optional("Thumbnail", programme.Thumbnail),
                new XElement("Categories", string.Join(",", programme.Categories ?? new List<string>())),
                Rating("Rating", programme.Rating),
                Optional("Cast", programme.Cast),
                new XElement("PurchasePrice", programme.PurchasePrice),
                new XElement("RentPrice", programme.RentPrice),
                new XElement("IsPaidContent", programme.IsPaid));
        }

        private static XElement Rating(XName name, RatingData rating)
        {
            if (rating == null)
            {
                return null;
            }

            return new XElement(name, OptionalAttribute("scheme", rating.Scheme), rating.Value);
        }

        private static int FirstYear(string years)
        {
            int year;
            if (years != null && years.Length >= 4 && int.TryParse(years.Substring(0, 4), NumberStyles.None, CultureInfo.InvariantCulture, out year))
            {
                return year;
            }

            return 0;
        }

        private static XElement Optional(XName name, string value)
        {
            return value == null ? null : new XElement(name, value);
        }

        private static XAttribute OptionalAttribute(string name, string value)
        {
            return value == null ? null : new XAttribute(name, value);
        }

        private static string Write(XElement root)
        {
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var text = new Utf8StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(text, settings))
                {
                    new XDocument(root).Save(writer);
                }

                return text.ToString();
            }
        }

        /// <summary>
        /// A StringWriter whose XML declaration says utf-8, the encoding the text is sent in.
        /// </summary>
        private sealed class Utf8StringWriter : StringWriter
        {
            public Utf8StringWriter()
                : base(CultureInfo.InvariantCulture)
            {
            }

            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    }
}
