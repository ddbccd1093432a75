namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// A movie.
    /// </summary>
    public abstract class MovieModel : ProgramModel
    {
    }
}
