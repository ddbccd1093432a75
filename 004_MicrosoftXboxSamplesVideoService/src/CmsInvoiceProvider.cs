/*
 * Requests the invoice for one media item by its Id and passes the raw reply string to the
 * callback without parsing it.
 */
using System;
using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    public class CmsInvoiceProvider : IInvoiceProvider
    {
        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        public void GetInvoice(MediaContentModel media, Action<string> callback)
        {
            // The lambda passes the reply on unchanged.
            this.NetworkWebRequestMaker.FetchUrl(CmsReferenceUriHelper.GetInvoiceUri(media.Id), (result) => { callback(result); }, true);
        }
    }
}
