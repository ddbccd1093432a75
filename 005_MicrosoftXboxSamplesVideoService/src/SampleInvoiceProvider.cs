/*
 * Invoice provider that answers each request with the text of the bundled invoice.txt, read
 * synchronously before the callback runs. The media argument is not read, so every item gets the
 * same invoice.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xna.Framework;

namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    public class SampleInvoiceProvider : IInvoiceProvider
    {
        public void GetInvoice(MediaContentModel media, Action<string> callback)
        {
            callback(this.LoadOrder());
        }

        private string LoadOrder()
        {
            StringBuilder output = new StringBuilder();
            // TitleContainer opens the file from the title's deployed content, and a missing file
            // throws here, before the callback is reached.
            using (Stream inputStream = TitleContainer.OpenStream("invoice.txt"))
            {
                StreamReader sr = new StreamReader(inputStream);
                output.Append(sr.ReadToEnd());
            }
            return output.ToString();
        }
    }
}
