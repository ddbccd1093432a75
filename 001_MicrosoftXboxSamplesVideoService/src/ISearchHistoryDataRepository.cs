/*
 * Appends search queries to a history and returns the stored history through a callback.
 */
using Microsoft.Xbox.Samples.Video.Common;
using System;
using System.Collections.Generic;


namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface ISearchHistoryDataRepository
    {
        void AddSearchHistory(string query);

        void GetSearchHistory(Action<List<String>> searchHistory);
    }
}
