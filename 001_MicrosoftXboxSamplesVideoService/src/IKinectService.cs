/*
 * Reports whether the Kinect sensor is ready for use.
 */
namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IKinectService
    {
        bool IsKinectReady { get; }
    }
}
