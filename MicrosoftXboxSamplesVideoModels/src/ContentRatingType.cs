namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// The kind of rating a programme carries.
    /// </summary>
    public enum ContentRatingType
    {
        TVRating,

        AgeBased,

        ErrCoreParentalRatingTypeNotSupported,
    }
}
