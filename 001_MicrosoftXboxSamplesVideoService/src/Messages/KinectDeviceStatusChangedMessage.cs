namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Message that the Kinect Device Changed
    /// </summary>
    public class KinectDeviceStatusChangedMessage
    {
    }
}
