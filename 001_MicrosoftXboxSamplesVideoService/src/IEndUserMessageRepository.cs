/*
 * Looks up user-facing error data by a string key or by KeyReturnCodes, and returns it through a
 * callback rather than directly.
 */
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using System;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IEndUserMessageRepository
    {
        void GetErrorMessage(string errorKey, Action<ErrorData> callback);

        void GetErrorMessage(KeyReturnCodes returnCodes, Action<ErrorData> callback);
    }
}
