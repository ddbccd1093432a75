namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    using Microsoft.Xbox.Samples.Video.Models;

    /// <summary>
    /// Representation of Genre model.
    /// Genre can be used to organize media inventory by category.
    /// </summary>
    public class SampleGenreModel : CategoryModel
    {
        /// <summary>
        /// Gets or sets collection name.
        /// </summary>
        public override string Name
        {
            get; set;
        }
    }
}
