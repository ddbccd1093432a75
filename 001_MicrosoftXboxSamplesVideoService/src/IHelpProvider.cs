/*
 * Delivers help content as a string-to-string dictionary through a callback.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IHelpProvider
    {
        void GetHelpFile(Action<Dictionary<string, string>> callback);
    }
}
