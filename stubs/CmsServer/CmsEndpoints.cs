// Stands in for the content provider's CMS web service, which cannot be reached from here.
// Reads each request, asks the catalogue or the user store, and answers.
namespace CmsServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Xml;
    using Microsoft.AspNetCore.Http;

    /// <summary>
    /// The request handlers. Errors are answered with a Response document whose Code is not 0.
    /// </summary>
    public sealed class CmsEndpoints
    {
        /// <summary>The Response code for success.</summary>
        public const int CodeSuccess = 0;

        /// <summary>The Response code for a missing or malformed Authorization header.</summary>
        public const int CodeUnauthorized = 1;

        /// <summary>The Response code for a user name and password that match no account.</summary>
        public const int CodeBadCredentials = 2;

        /// <summary>The Response code for a request the service cannot read.</summary>
        public const int CodeBadRequest = 3;

        /// <summary>The Response code for something the catalogue does not have.</summary>
        public const int CodeNotFound = 4;

        private const string TokenPrefix = "XBL2.0 x=";
        private const string XmlType = "application/xml";

        /// <summary>Live times further than about a century from the origin are refused.</summary>
        private const long MaxTimeSeconds = 100L * 366 * 24 * 3600;

        /// <summary>Seconds in the app's live times count from this instant.</summary>
        private static readonly DateTime TimeOrigin = new DateTime(1980, 1, 6, 0, 0, 0, DateTimeKind.Utc);

        private readonly Catalogue catalogue;
        private readonly UserStore users;

        /// <summary>
        /// Initializes a new instance of the <see cref="CmsEndpoints"/> class.
        /// </summary>
        /// <param name="catalogue">The catalogue.</param>
        /// <param name="users">The in-memory user store.</param>
        public CmsEndpoints(Catalogue catalogue, UserStore users)
        {
            this.catalogue = catalogue;
            this.users = users;
        }

        /// <summary>
        /// GET categories.xml.
        /// </summary>
        /// <returns>The category list.</returns>
        public IResult Categories()
        {
            return Xml(FeedWriter.Categories(this.catalogue.Data.Categories));
        }

        /// <summary>
        /// GET VOD/category/{name}/videos.xml?sort=&amp;filter=&amp;resultsize=.
        /// </summary>
        /// <param name="name">The category name, already unescaped.</param>
        /// <param name="request">The request.</param>
        /// <returns>The category's movies and series.</returns>
        public IResult CategoryVideos(string name, HttpRequest request)
        {
            string category = this.catalogue.FindCategory(name);
            if (category == null)
            {
                return Error(StatusCodes.Status404NotFound, CodeNotFound, "No category named '" + name + "'.");
            }

            return this.Browse(category, request);
        }

        /// <summary>
        /// GET VOD/featured/videos.xml?resultsize=.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The featured movies, series and episodes, most popular first.</returns>
        public IResult FeaturedVideos(HttpRequest request)
        {
            int? size;
            string error;
            if (!TryReadCount(request, "resultsize", out size, out error))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, error);
            }

            return this.Feed(this.catalogue.Featured(), size);
        }

        /// <summary>
        /// GET VOD/video/{id}.xml.
        /// </summary>
        /// <param name="id">The id text.</param>
        /// <returns>A feed holding that one movie, episode or series.</returns>
        public IResult Video(string id)
        {
            int number;
            if (!TryReadId(id, out number))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, "The id '" + id + "' is not a number.");
            }

            CatalogueEntry entry = this.catalogue.FindById(number);
            if (entry == null)
            {
                return Error(StatusCodes.Status404NotFound, CodeNotFound, "No video with id " + number + ".");
            }

            return this.Feed(new List<CatalogueEntry> { entry }, null);
        }

        /// <summary>
        /// GET VOD/series/{id}/videos.xml.
        /// </summary>
        /// <param name="id">The series id text.</param>
        /// <returns>The series with its episodes.</returns>
        public IResult SeriesVideos(string id)
        {
            int number;
            if (!TryReadId(id, out number))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, "The id '" + id + "' is not a number.");
            }

            CatalogueEntry entry = this.catalogue.FindById(number);
            if (entry == null || entry.Kind != ContentKind.Series)
            {
                return Error(StatusCodes.Status404NotFound, CodeNotFound, "No series with id " + number + ".");
            }

            return Xml(FeedWriter.Series(this.catalogue, entry.Series));
        }

        /// <summary>
        /// GET VOD/castandcrew/{id}/videos.xml?resultsize=.
        /// </summary>
        /// <param name="id">The cast member id text.</param>
        /// <param name="request">The request.</param>
        /// <returns>The movies and episodes crediting that person, newest first.</returns>
        public IResult CastVideos(string id, HttpRequest request)
        {
            int number;
            if (!TryReadId(id, out number))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, "The id '" + id + "' is not a number.");
            }

            int? size;
            string error;
            if (!TryReadCount(request, "resultsize", out size, out error))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, error);
            }

            if (this.catalogue.FindCastMember(number) == null)
            {
                return Error(StatusCodes.Status404NotFound, CodeNotFound, "No cast or crew member with id " + number + ".");
            }

            return this.Feed(this.catalogue.ByCastMember(number), size);
        }

        /// <summary>
        /// GET VOD/search.xml?startswith=&amp;resultsize=. The app does not escape the query text,
        /// so everything between "startswith=" and "&amp;resultsize=" is taken as the text, even
        /// when it holds an '&amp;'.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The movies, series and episodes whose title starts with the text.</returns>
        public IResult Search(HttpRequest request)
        {
            string prefix = ReadSearchText(request.QueryString.Value);
            if (prefix == null)
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, "The startswith parameter is missing.");
            }

            int? size;
            string error;
            if (!TryReadCount(request, "resultsize", out size, out error))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, error);
            }

            return this.Feed(this.catalogue.Search(prefix), size);
        }

        /// <summary>
        /// GET Live/channels.xml?index=&amp;resultsize=&amp;startdatetime=&amp;enddatetime=, the
        /// times in seconds since 1980-01-06 UTC.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Channels index to index + resultsize - 1 with the programmes overlapping the window.</returns>
        public IResult LiveChannels(HttpRequest request)
        {
            int? index;
            int? size;
            DateTime start;
            DateTime end;
            string error;
            if (!TryReadCount(request, "index", out index, out error) ||
                !TryReadCount(request, "resultsize", out size, out error) ||
                !TryReadTime(request, "startdatetime", out start, out error) ||
                !TryReadTime(request, "enddatetime", out end, out error))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, error);
            }

            if (end < start)
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, "enddatetime is before startdatetime.");
            }

            return Xml(FeedWriter.LiveChannels(this.catalogue.Live(index ?? 0, size, start, end)));
        }

        /// <summary>
        /// GET invoice/{id}.
        /// </summary>
        /// <param name="id">The movie or episode id text.</param>
        /// <returns>The invoice as plain text.</returns>
        public IResult Invoice(string id)
        {
            int number;
            if (!TryReadId(id, out number))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, "The id '" + id + "' is not a number.");
            }

            CatalogueEntry entry = this.catalogue.FindById(number);
            if (entry == null || entry.Kind == ContentKind.Series)
            {
                return Error(StatusCodes.Status404NotFound, CodeNotFound, "No movie or episode with id " + number + " to invoice.");
            }

            string currency = this.catalogue.Data.Currency ?? "USD";
            string title = entry.Kind == ContentKind.Episode ? entry.Series.Title + ": " + entry.Title : entry.Title;
            decimal price = entry.Program.IsPaid ? entry.Program.PurchasePrice : 0m;
            var text = new StringBuilder();
            text.Append("INVOICE\r\n");
            text.Append("Item id: ").Append(entry.Id.ToString(CultureInfo.InvariantCulture)).Append("\r\n");
            text.Append("Title: ").Append(title).Append("\r\n");
            text.Append("Price: ").Append(Money(price, currency)).Append("\r\n");
            text.Append("Rental price: ").Append(Money(entry.Program.IsPaid ? entry.Program.RentPrice : 0m, currency)).Append("\r\n");
            return Results.Content(text.ToString(), "text/plain", Encoding.UTF8);
        }

        /// <summary>
        /// GET token. Accepts an Authorization header of "XBL2.0 x=" and a non-empty token.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Response Code 0 with IsNewEula true the first time a token is seen; 401 with Code 1 otherwise.</returns>
        public IResult Token(HttpRequest request)
        {
            string token;
            string error;
            if (!TryReadToken(request, out token, out error))
            {
                return Error(StatusCodes.Status401Unauthorized, CodeUnauthorized, error);
            }

            bool isNew = this.users.RegisterToken(token);
            string account = this.users.AccountFor(token);
            string message = account == null ? "Token accepted." : "Token accepted for account " + account + ".";
            return Xml(FeedWriter.Response(CodeSuccess, message, isNew));
        }

        /// <summary>
        /// PUT user (authorization root): body "name,password" as text/plain, split at the first
        /// comma.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>200 with Code 0 on success; 401, 400 or 403 with another code otherwise.</returns>
        public async Task<IResult> AssociateUser(HttpRequest request)
        {
            string token;
            string error;
            if (!TryReadToken(request, out token, out error))
            {
                return Error(StatusCodes.Status401Unauthorized, CodeUnauthorized, error);
            }

            string body = await ReadBody(request);
            int comma = body.IndexOf(',');
            if (comma <= 0)
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, "The body must be 'name,password'.");
            }

            Account account = this.catalogue.FindAccount(body.Substring(0, comma), body.Substring(comma + 1));
            if (account == null)
            {
                return Error(StatusCodes.Status403Forbidden, CodeBadCredentials, "The user name or password is incorrect.");
            }

            this.users.Associate(token, account.Name);
            return Xml(FeedWriter.Response(CodeSuccess, "Account " + account.Name + " is now associated.", null));
        }

        /// <summary>
        /// GET user/{xuid}.
        /// </summary>
        /// <param name="xuid">The Xbox user id.</param>
        /// <param name="request">The request.</param>
        /// <returns>The stored record, or an empty CmsUserModel when none was stored.</returns>
        public IResult GetUser(string xuid, HttpRequest request)
        {
            IResult refusal = this.CheckUserRequest(xuid, request);
            if (refusal != null)
            {
                return refusal;
            }

            return Xml(this.users.GetUserRecord(xuid) ?? FeedWriter.EmptyUser());
        }

        /// <summary>
        /// PUT user/{xuid}: stores the body, which must be a CmsUserModel document, as sent.
        /// </summary>
        /// <param name="xuid">The Xbox user id.</param>
        /// <param name="request">The request.</param>
        /// <returns>Response Code 0 once stored.</returns>
        public async Task<IResult> PutUser(string xuid, HttpRequest request)
        {
            IResult refusal = this.CheckUserRequest(xuid, request);
            if (refusal != null)
            {
                return refusal;
            }

            string body = await ReadBody(request);
            if (!IsUserRecord(body))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, "The body is not a CmsUserModel XML document.");
            }

            this.users.SaveUserRecord(xuid, body);
            return Xml(FeedWriter.Response(CodeSuccess, "User " + xuid + " saved.", null));
        }

        private static IResult Xml(string text)
        {
            return Results.Content(text, XmlType, Encoding.UTF8);
        }

        private static IResult Error(int status, int code, string message)
        {
            return Results.Content(FeedWriter.Response(code, message, null), XmlType, Encoding.UTF8, status);
        }

        private static string Money(decimal amount, string currency)
        {
            return amount.ToString("0.00", CultureInfo.InvariantCulture) + " " + currency;
        }

        private static async Task<string> ReadBody(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body, Encoding.UTF8))
            {
                return await reader.ReadToEndAsync();
            }
        }

        private static bool TryReadId(string text, out int id)
        {
            return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out id);
        }

        /// <summary>
        /// Reads a non-negative whole number parameter; a missing one gives null.
        /// </summary>
        private static bool TryReadCount(HttpRequest request, string name, out int? value, out string error)
        {
            value = null;
            error = null;
            string text = request.Query[name].LastOrDefault();
            if (text == null)
            {
                return true;
            }

            int number;
            if (!int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                error = "The " + name + " parameter must be a whole number of 0 or more.";
                return false;
            }

            value = number;
            return true;
        }

        /// <summary>
        /// Reads a required time given in whole seconds since 1980-01-06 UTC.
        /// </summary>
        private static bool TryReadTime(HttpRequest request, string name, out DateTime value, out string error)
        {
            value = DateTime.MinValue;
            error = "The " + name + " parameter must be whole seconds since 1980-01-06 UTC.";
            long seconds;
            string text = request.Query[name].LastOrDefault();
            if (!long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out seconds) ||
                Math.Abs(seconds) > MaxTimeSeconds)
            {
                return false;
            }

            value = TimeOrigin.AddSeconds(seconds);
            error = null;
            return true;
        }

        /// <summary>
        /// Takes the token from an Authorization header of exactly "XBL2.0 x=" and a token.
        /// </summary>
        private static bool TryReadToken(HttpRequest request, out string token, out string error)
        {
            token = null;
            error = null;
            var values = request.Headers.Authorization;
            if (values.Count == 0 || string.IsNullOrEmpty(values[0]))
            {
                error = "The Authorization header is missing.";
                return false;
            }

            string header = values[0];
            if (values.Count > 1 || !header.StartsWith(TokenPrefix, StringComparison.Ordinal) || header.Length == TokenPrefix.Length)
            {
                error = "The Authorization header must be '" + TokenPrefix + "' followed by a token.";
                return false;
            }

            token = header.Substring(TokenPrefix.Length);
            return true;
        }

        /// <summary>
        /// Finds the search text in the raw query: from "startswith=" up to "&amp;resultsize="
        /// or the end, unescaped like any query value ('+' and %20 are spaces). Returns null
        /// when there is no startswith parameter.
        /// </summary>
        private static string ReadSearchText(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                return null;
            }

            const string Key = "&startswith=";
            string raw = "&" + query.TrimStart('?');
            int key = raw.IndexOf(Key, StringComparison.OrdinalIgnoreCase);
            if (key < 0)
            {
                return null;
            }

            int start = key + Key.Length;
            int end = raw.IndexOf("&resultsize=", start, StringComparison.OrdinalIgnoreCase);
            string text = end < 0 ? raw.Substring(start) : raw.Substring(start, end - start);
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        private static bool IsUserRecord(string body)
        {
            try
            {
                var document = new XmlDocument();
                document.LoadXml(body);
                return document.DocumentElement.LocalName == "CmsUserModel" && document.DocumentElement.NamespaceURI.Length == 0;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the xuid is a number and that a token came along.
        /// </summary>
        private IResult CheckUserRequest(string xuid, HttpRequest request)
        {
            ulong number;
            if (!ulong.TryParse(xuid, NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, "The xuid '" + xuid + "' is not a number.");
            }

            string token;
            string error;
            if (!TryReadToken(request, out token, out error))
            {
                return Error(StatusCodes.Status401Unauthorized, CodeUnauthorized, error);
            }

            return null;
        }

        private IResult Browse(string category, HttpRequest request)
        {
            ResultsSort sort;
            ResultsFilter filter;
            int? size;
            string error;
            if (!TryReadName(request, "sort", out sort, out error) ||
                !TryReadName(request, "filter", out filter, out error) ||
                !TryReadCount(request, "resultsize", out size, out error))
            {
                return Error(StatusCodes.Status400BadRequest, CodeBadRequest, error);
            }

            return this.Feed(this.catalogue.Browse(category, sort, filter), size);
        }

        private IResult Feed(List<CatalogueEntry> entries, int? size)
        {
            IEnumerable<CatalogueEntry> page = size.HasValue ? entries.Take(size.Value) : entries;
            return Xml(FeedWriter.Programs(this.catalogue, page));
        }

        /// <summary>
        /// Reads an optional parameter holding an enum member name; a missing one gives the first member.
        /// </summary>
        private static bool TryReadName<T>(HttpRequest request, string name, out T value, out string error)
            where T : struct, Enum
        {
            value = default(T);
            error = null;
            string text = request.Query[name].LastOrDefault();
            if (text == null)
            {
                return true;
            }

            if (Enum.TryParse(text, true, out value) && Enum.IsDefined(value) && !char.IsDigit(text[0]))
            {
                return true;
            }

            error = "The " + name + " parameter must be one of " + string.Join(", ", Enum.GetNames<T>()) + ".";
            return false;
        }
    }
}
