/*
 * Produces an invoice string for a media item and returns it through a callback.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IInvoiceProvider
    {
        void GetInvoice(MediaContentModel media, Action<string> callback);
    }
}
