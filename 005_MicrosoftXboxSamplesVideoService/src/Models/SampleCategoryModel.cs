/*
 * Category model whose name is kept in a private field that starts as "sports" until a caller
 * assigns another value.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    using Microsoft.Xbox.Samples.Video.Models;

    /// <summary>
    /// Sample category model.
    /// </summary>
    public class SampleCategoryModel : CategoryModel
    {
        public override string Name 
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private string name = "sports";
    }
}
