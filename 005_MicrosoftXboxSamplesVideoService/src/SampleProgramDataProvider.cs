/*
 * Answers deep-link requests with a fresh sample movie carrying the requested id, a fixed title
 * and a fixed thumbnail, delivered synchronously through the callback.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    using System;

    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.Sample.Models;

    public class SampleProgramDataProvider : IProgramDataProvider
    {
        public void GetDeepLinkedProgram(int id, Action<MediaContentModel> callback, Action<Exception> actionOnException)
        {
            SampleMovieModel movie = SampleSettings.Movie();
            // Any id, including zero or a negative value, is echoed back unchanged.
            movie.Id = id;
            movie.Title = "Sample Movie";
            movie.Thumbnail = new Uri("http://media.example/thumbnails/bbb-poster.png");
            callback(movie);
        }
    }
}
