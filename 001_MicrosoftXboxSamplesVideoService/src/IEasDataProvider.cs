/*
 * Fetches the latest EAS message, delivering a model and a bool flag through a callback.
 */
using Microsoft.Xbox.Samples.Video.Common;
using System;
using System.Net.Sockets;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IEasDataProvider
    {
        void GetLatestEasMessage(Action<Models.EasModel, bool> callback);
    }
}
