namespace Microsoft.Xbox.Samples.Video.Services
{
    using Microsoft.Xbox.Samples.Video.Common.Helpers;

    /// <summary>
    /// IAppService Interface
    /// </summary>
    public interface IAppService
    {
        /// <summary>
        /// Start service
        /// </summary>
        void StartService();

        /// <summary>
        /// Stop Service
        /// </summary>
        void StopService();
    }
}
