/*
 * Resolves a deep-linked program by integer id, reporting the result and any exception through
 * separate callbacks.
 */
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Models;
using System;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IProgramDataProvider
    {
        void GetDeepLinkedProgram(int id, Action<MediaContentModel> callback, Action<Exception> actionOnException);
    }
}
