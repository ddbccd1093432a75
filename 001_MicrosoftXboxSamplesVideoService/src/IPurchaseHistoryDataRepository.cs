/*
 * Records which media items were purchased, keeping a receipt string, and answers purchase
 * queries.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IPurchaseHistoryDataRepository
    {
        bool GetIsPurchased(MediaContentModel media);

        void AddPurchasedMedia(MediaContentModel media, String receipt);

        void RemovePurchasedMedia(MediaContentModel media);
    }
}
