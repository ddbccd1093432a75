// Stands in for the content provider's CMS web service, which cannot be reached from here.
// These classes mirror catalogue.json; System.Text.Json fills them.
namespace CmsServer
{
    using System.Collections.Generic;

    /// <summary>
    /// The whole catalogue file.
    /// </summary>
    public sealed class CatalogueData
    {
        /// <summary>Gets or sets the currency written on invoices.</summary>
        public string Currency { get; set; }

        /// <summary>Gets or sets the category names, in the order the service lists them.</summary>
        public List<string> Categories { get; set; }

        /// <summary>Gets or sets the people that programmes credit.</summary>
        public List<CastMember> CastAndCrew { get; set; }

        /// <summary>Gets or sets the movies.</summary>
        public List<ProgramItem> Movies { get; set; }

        /// <summary>Gets or sets the TV series, each with its episodes.</summary>
        public List<SeriesItem> Series { get; set; }

        /// <summary>Gets or sets the live channels; a channel's index is its position here.</summary>
        public List<LiveChannel> Channels { get; set; }

        /// <summary>Gets or sets the content provider accounts that a gamer can associate.</summary>
        public List<Account> Accounts { get; set; }
    }

    /// <summary>
    /// A parental rating in the CMS's own text and scheme, for example "PG13" in "URN:MPAA".
    /// </summary>
    public sealed class RatingData
    {
        /// <summary>Gets or sets the rating scheme.</summary>
        public string Scheme { get; set; }

        /// <summary>Gets or sets the rating text.</summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// A person that programmes credit.
    /// </summary>
    public sealed class CastMember
    {
        /// <summary>Gets or sets the id.</summary>
        public int Id { get; set; }

        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the thumbnail address.</summary>
        public string Thumbnail { get; set; }
    }

    /// <summary>
    /// One credit of a programme: who, in which role, playing which character.
    /// </summary>
    public sealed class CreditData
    {
        /// <summary>Gets or sets the id of the credited cast member.</summary>
        public int CastId { get; set; }

        /// <summary>Gets or sets the role, for example Actor or Director.</summary>
        public string Role { get; set; }

        /// <summary>Gets or sets the character played, if any.</summary>
        public string Character { get; set; }
    }

    /// <summary>
    /// A movie, or an episode of a series (then Season and Number are set).
    /// </summary>
    public sealed class ProgramItem
    {
        /// <summary>Gets or sets the id, unique among movies, episodes and series.</summary>
        public int Id { get; set; }

        /// <summary>Gets or sets the season number of an episode.</summary>
        public int Season { get; set; }

        /// <summary>Gets or sets the episode number within its season.</summary>
        public int Number { get; set; }

        /// <summary>Gets or sets the title.</summary>
        public string Title { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the release date as yyyy-MM-dd.</summary>
        public string ReleaseDate { get; set; }

        /// <summary>Gets or sets the category names; an episode without any takes its series'.</summary>
        public List<string> Categories { get; set; }

        /// <summary>Gets or sets the rating; an episode without one takes its series'.</summary>
        public RatingData Rating { get; set; }

        /// <summary>Gets or sets the running time in seconds.</summary>
        public int DurationSeconds { get; set; }

        /// <summary>Gets or sets the audio language code, for example "en".</summary>
        public string Language { get; set; }

        /// <summary>Gets or sets the video address.</summary>
        public string VideoUrl { get; set; }

        /// <summary>Gets or sets the large thumbnail address.</summary>
        public string Thumbnail { get; set; }

        /// <summary>Gets or sets the poster art address (movies).</summary>
        public string PosterArt { get; set; }

        /// <summary>Gets or sets the publisher logo address; an episode without one takes its series'.</summary>
        public string PublisherLogo { get; set; }

        /// <summary>Gets or sets a value indicating whether the video is high definition.</summary>
        public bool HighDef { get; set; }

        /// <summary>Gets or sets a value indicating whether subtitles exist.</summary>
        public bool HasSubtitles { get; set; }

        /// <summary>Gets or sets the popularity score; higher is more popular.</summary>
        public int Popularity { get; set; }

        /// <summary>Gets or sets a value indicating whether the item is in the featured feed.</summary>
        public bool Featured { get; set; }

        /// <summary>Gets or sets a value indicating whether the item must be paid for.</summary>
        public bool IsPaid { get; set; }

        /// <summary>Gets or sets the purchase price.</summary>
        public decimal PurchasePrice { get; set; }

        /// <summary>Gets or sets the rental price.</summary>
        public decimal RentPrice { get; set; }

        /// <summary>Gets or sets the credits; an episode also has its series' credits.</summary>
        public List<CreditData> Credits { get; set; }
    }

    /// <summary>
    /// A TV series and its episodes.
    /// </summary>
    public sealed class SeriesItem
    {
        /// <summary>Gets or sets the id, unique among movies, episodes and series.</summary>
        public int Id { get; set; }

        /// <summary>Gets or sets the title.</summary>
        public string Title { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the years the series ran, for example "2010-2012".</summary>
        public string Years { get; set; }

        /// <summary>Gets or sets the category names.</summary>
        public List<string> Categories { get; set; }

        /// <summary>Gets or sets the rating that episodes take by default.</summary>
        public RatingData Rating { get; set; }

        /// <summary>Gets or sets the large thumbnail address.</summary>
        public string Thumbnail { get; set; }

        /// <summary>Gets or sets the publisher logo address.</summary>
        public string PublisherLogo { get; set; }

        /// <summary>Gets or sets the popularity score.</summary>
        public int Popularity { get; set; }

        /// <summary>Gets or sets a value indicating whether the series is in the featured feed.</summary>
        public bool Featured { get; set; }

        /// <summary>Gets or sets the credits that every episode has.</summary>
        public List<CreditData> Credits { get; set; }

        /// <summary>Gets or sets the episodes.</summary>
        public List<ProgramItem> Episodes { get; set; }
    }

    /// <summary>
    /// A live channel and its daily schedule.
    /// </summary>
    public sealed class LiveChannel
    {
        /// <summary>Gets or sets the channel number shown to viewers.</summary>
        public int Number { get; set; }

        /// <summary>Gets or sets the long name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the short name.</summary>
        public string ShortName { get; set; }

        /// <summary>Gets or sets the logo address.</summary>
        public string Logo { get; set; }

        /// <summary>Gets or sets the stream address.</summary>
        public string StreamUrl { get; set; }

        /// <summary>Gets or sets the programmes of one day; together they cover the day.</summary>
        public List<LiveProgramme> Programmes { get; set; }
    }

    /// <summary>
    /// A programme of a channel's daily schedule, placed by minutes after midnight UTC.
    /// </summary>
    public sealed class LiveProgramme
    {
        /// <summary>Gets or sets the id.</summary>
        public int Id { get; set; }

        /// <summary>Gets or sets the title.</summary>
        public string Title { get; set; }

        /// <summary>Gets or sets the subtitle.</summary>
        public string Subtitle { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the start, in minutes after midnight UTC.</summary>
        public int StartMinutes { get; set; }

        /// <summary>Gets or sets the length in minutes.</summary>
        public int LengthMinutes { get; set; }

        /// <summary>Gets or sets the year of publication.</summary>
        public string Year { get; set; }

        /// <summary>Gets or sets the rating.</summary>
        public RatingData Rating { get; set; }

        /// <summary>Gets or sets the category names.</summary>
        public List<string> Categories { get; set; }

        /// <summary>Gets or sets the cast as one comma separated text.</summary>
        public string Cast { get; set; }

        /// <summary>Gets or sets a value indicating whether the programme is high definition.</summary>
        public bool HighDef { get; set; }

        /// <summary>Gets or sets a value indicating whether closed captions exist.</summary>
        public bool ClosedCaptioned { get; set; }

        /// <summary>Gets or sets the language code.</summary>
        public string Language { get; set; }

        /// <summary>Gets or sets the thumbnail address.</summary>
        public string Thumbnail { get; set; }

        /// <summary>Gets or sets a value indicating whether the programme is premium content.</summary>
        public bool IsPaid { get; set; }

        /// <summary>Gets or sets the purchase price.</summary>
        public decimal PurchasePrice { get; set; }

        /// <summary>Gets or sets the rental price.</summary>
        public decimal RentPrice { get; set; }
    }

    /// <summary>
    /// A content provider account.
    /// </summary>
    public sealed class Account
    {
        /// <summary>Gets or sets the user name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the password.</summary>
        public string Password { get; set; }
    }
}
