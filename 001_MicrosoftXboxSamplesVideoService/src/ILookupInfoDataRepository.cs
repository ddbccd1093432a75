/*
 * Holds the lookup lists of categories, ratings, genres and advisories as settable string lists,
 * so callers can replace a whole list.
 */
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Models;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface ILookupInfoDataRepository
    {
        List<string> Categories { get; set; }

        List<string> Ratings { get; set; }

        List<string> Genres { get; set; }

        List<string> Advisories { get; set; }
    }
}
