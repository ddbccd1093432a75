/*
 * Pairs a content id with the receipt text for that purchase.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Purchase
{
    public class CmsPurchaseRecord
    {
        public int ContentId { get; set; }

        public string Receipt { get; set; }
    }
}
