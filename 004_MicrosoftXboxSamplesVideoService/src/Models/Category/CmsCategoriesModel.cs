/*
 * Deserializes a categories element whose category children are plain names and turns each name
 * into a category model on request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Category
{
    [XmlRoot("categories")]
    public class CmsCategoriesModel
    {
        [XmlElement(ElementName = "category")]
        public List<string> Items { get; set; }

        public List<CmsCategoryModel> Categories
        {
            get 
            { 
                // A new list of new objects is built on every read, so changes to it are not
                // stored back in Items.
                return this.Items.Select(item => new CmsCategoryModel { Name = item }).ToList(); 
            }
        }
    }
}
