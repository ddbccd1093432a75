// Stands in for the content provider's CMS web service, which cannot be reached from here.
// Entry points: Main for "dotnet run", Create for tests that host the service in-process.
namespace CmsServer
{
    using System;
    using System.IO;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Builds the stand-in CMS service. Its routes mirror the roots the app uses: with
    /// authentication on, video content under "cms/", live channels and invoices under "cms2/",
    /// tokens and account association under "auth/"; with authentication off, all of them under
    /// "xboxlive/" and the authorization ones under "xboxlive/auth/".
    /// </summary>
    public static class CmsServerApp
    {
        /// <summary>
        /// The address used when none is given.
        /// </summary>
        public const string DefaultUrl = "http://127.0.0.1:5080";

        /// <summary>
        /// Gets the catalogue copied next to the assembly.
        /// </summary>
        public static string DefaultCataloguePath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "catalogue.json"); }
        }

        /// <summary>
        /// Runs the service until stopped. Options: --urls URL[;URL] (loopback only, default
        /// http://127.0.0.1:5080) and --catalogue PATH.
        /// </summary>
        /// <param name="args">The command line.</param>
        /// <returns>0 after a clean stop, 2 for a bad command line.</returns>
        public static int Main(string[] args)
        {
            string url = DefaultUrl;
            string cataloguePath = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value;
                if (TryReadOption(args, ref i, "--urls", out value))
                {
                    url = value;
                }
                else if (TryReadOption(args, ref i, "--catalogue", out value))
                {
                    cataloguePath = value;
                }
                else
                {
                    Console.Error.WriteLine("Unknown argument '" + args[i] + "'. Use --urls URL and --catalogue PATH.");
                    return 2;
                }
            }

            WebApplication app;
            try
            {
                app = Create(url, cataloguePath);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }

            app.Run();
            return 0;
        }

        /// <summary>
        /// Builds the service, ready to start. Call StartAsync (or Run), then read the bound
        /// address from app.Urls; with port 0 the system picks a free port.
        /// </summary>
        /// <param name="url">One or more loopback addresses separated by ';', for example http://127.0.0.1:0; null for the default.</param>
        /// <param name="cataloguePath">The catalogue file; null for the one next to the assembly.</param>
        /// <returns>The application, not yet started.</returns>
        /// <exception cref="ArgumentException">An address is not a loopback http address.</exception>
        public static WebApplication Create(string url, string cataloguePath = null)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                url = DefaultUrl;
            }

            foreach (string part in url.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                CheckLoopback(part);
            }

            var catalogue = Catalogue.Load(cataloguePath ?? DefaultCataloguePath);
            var endpoints = new CmsEndpoints(catalogue, new UserStore());

            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);

            WebApplication app = builder.Build();
            MapRoutes(app, endpoints);
            return app;
        }

        private static void MapRoutes(WebApplication app, CmsEndpoints endpoints)
        {
            // Video content: authenticated root first, then the unauthenticated one.
            foreach (string root in new[] { "/cms", "/xboxlive" })
            {
                bool secured = root == "/cms";
                app.MapGet(root + "/categories.xml", () => endpoints.Categories());
                app.MapGet(root + "/VOD/category/{name}/videos.xml", (string name, HttpRequest request) => endpoints.CategoryVideos(name, request));
                app.MapGet(root + "/VOD/featured/videos.xml", (HttpRequest request) => endpoints.FeaturedVideos(request));
                app.MapGet(root + "/VOD/video/{id}.xml", (string id) => endpoints.Video(id));
                app.MapGet(root + "/VOD/videos.xml", (HttpRequest request) => endpoints.AllVideos(request));
                app.MapGet(root + "/VOD/series/{id}/videos.xml", (string id) => endpoints.SeriesVideos(id));
                app.MapGet(root + "/VOD/castandcrew/{id}/videos.xml", (string id, HttpRequest request) => endpoints.CastVideos(id, request));
                app.MapGet(root + "/VOD/search.xml", (HttpRequest request) => endpoints.Search(request));
                app.MapGet(root + "/user/{xuid}", (string xuid, HttpRequest request) => endpoints.GetUser(xuid, request, secured));
                app.MapPut(root + "/user/{xuid}", (string xuid, HttpRequest request) => endpoints.PutUser(xuid, request, secured));
            }

            // Live channels and invoices.
            foreach (string root in new[] { "/cms2", "/xboxlive" })
            {
                app.MapGet(root + "/Live/channels.xml", (HttpRequest request) => endpoints.LiveChannels(request));
                app.MapGet(root + "/invoice/{id}", (string id) => endpoints.Invoice(id));
            }

            // Authorization.
            foreach (string root in new[] { "/auth", "/xboxlive/auth" })
            {
                app.MapGet(root + "/token", (HttpRequest request) => endpoints.Token(request));
                app.MapPut(root + "/user", (HttpRequest request) => endpoints.AssociateUser(request));
            }

            // The licence agreement the app reads from its fixed address.
            app.MapGet("/Eula/Eula.xml", () => endpoints.Eula());
        }

        /// <summary>
        /// Refuses any address that is not plain http on 127.0.0.1, ::1 or localhost.
        /// </summary>
        private static void CheckLoopback(string url)
        {
            Uri address;
            if (!Uri.TryCreate(url, UriKind.Absolute, out address) || address.Scheme != Uri.UriSchemeHttp)
            {
                throw new ArgumentException("'" + url + "' is not an http address.", nameof(url));
            }

            string host = address.Host.Trim('[', ']');
            if (host != "127.0.0.1" && host != "::1" && !string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("'" + url + "' is not a loopback address; only 127.0.0.1, [::1] and localhost are allowed.", nameof(url));
            }
        }

        private static bool TryReadOption(string[] args, ref int i, string name, out string value)
        {
            value = null;
            if (args[i].StartsWith(name + "=", StringComparison.Ordinal))
            {
                value = args[i].Substring(name.Length + 1);
                return true;
            }

            if (args[i] == name && i + 1 < args.Length)
            {
                value = args[++i];
                return true;
            }

            return false;
        }
    }
}
