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
    /// Builds the stand-in CMS service. Its routes mirror the roots the app uses (authentication
    /// is always on): video content under "cms/", live channels and invoices under "cms2/", tokens
    /// and account association under "auth/".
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
        /// Runs the service until stopped, on the address given as --urls URL (default
        /// http://127.0.0.1:5080).
        /// </summary>
        /// <param name="args">The command line.</param>
        public static void Main(string[] args)
        {
            int at = Array.IndexOf(args, "--urls");
            Create(at >= 0 && at + 1 < args.Length ? args[at + 1] : DefaultUrl).Run();
        }

        /// <summary>
        /// Builds the service, ready to start. Call StartAsync (or Run), then read the bound
        /// address from app.Urls; with port 0 the system picks a free port.
        /// </summary>
        /// <param name="url">The address to listen on, for example http://127.0.0.1:0.</param>
        /// <param name="cataloguePath">The catalogue file; null for the one next to the assembly.</param>
        /// <returns>The application, not yet started.</returns>
        public static WebApplication Create(string url, string cataloguePath = null)
        {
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
            // Video content and user records.
            app.MapGet("/cms/categories.xml", () => endpoints.Categories());
            app.MapGet("/cms/VOD/category/{name}/videos.xml", (string name, HttpRequest request) => endpoints.CategoryVideos(name, request));
            app.MapGet("/cms/VOD/featured/videos.xml", (HttpRequest request) => endpoints.FeaturedVideos(request));
            app.MapGet("/cms/VOD/video/{id}.xml", (string id) => endpoints.Video(id));
            app.MapGet("/cms/VOD/series/{id}/videos.xml", (string id) => endpoints.SeriesVideos(id));
            app.MapGet("/cms/VOD/castandcrew/{id}/videos.xml", (string id, HttpRequest request) => endpoints.CastVideos(id, request));
            app.MapGet("/cms/VOD/search.xml", (HttpRequest request) => endpoints.Search(request));
            app.MapGet("/cms/user/{xuid}", (string xuid, HttpRequest request) => endpoints.GetUser(xuid, request));
            app.MapPut("/cms/user/{xuid}", (string xuid, HttpRequest request) => endpoints.PutUser(xuid, request));

            // Live channels and invoices.
            app.MapGet("/cms2/Live/channels.xml", (HttpRequest request) => endpoints.LiveChannels(request));
            app.MapGet("/cms2/invoice/{id}", (string id) => endpoints.Invoice(id));

            // Authorization.
            app.MapGet("/auth/token", (HttpRequest request) => endpoints.Token(request));
            app.MapPut("/auth/user", (HttpRequest request) => endpoints.AssociateUser(request));
        }
    }
}
