/*
 * Category model whose only member is Name, set from each comma-separated episode category.
 */
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Category;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Category
{
    public class CmsCategoryModel : CategoryModel
    {
        public override string Name { get; set; }
    }
}
