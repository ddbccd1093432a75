namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// The base of every item a search can return. It has no members, so callers check the concrete
    /// type of each item.
    /// </summary>
    public abstract class CoreModel
    {
    }
}
