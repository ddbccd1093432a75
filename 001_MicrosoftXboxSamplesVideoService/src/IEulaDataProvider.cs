/*
 * Retrieves EULA and parental message content through callbacks, and records the EULA status.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IEulaDataProvider
    {
        void GetEula(Action<EulaModel> callback);

        void SetEulaStatus();

        void GetParentalMessage(Action<EulaModel> callback);
    }
}
