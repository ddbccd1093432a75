/*
 * Runs a search query and returns the matching CoreModel items through a callback.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface ISearchDataProvider
    {
        void GetSearchResult(string query, Action<List<Models.CoreModel>> callback);
    }
}
