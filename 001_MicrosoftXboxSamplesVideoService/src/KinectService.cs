namespace Microsoft.Xbox.Samples.Video.Services
{
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Xbox.Input;
    using Messages;

    /// <summary>
    /// Kinect Service
    /// </summary>
    public class KinectService : IKinectService, IAppService
    {
        /// <summary>
        /// Implementation of IKinectService isKinectReady property.
        /// </summary>
        public bool IsKinectReady
        {
            get
            {
                // Ready is the only status counted as ready; every other device status reads as
                // false.
                return Kinect.DeviceStatus == KinectDeviceStatus.Ready;
            }
        }

        /// <summary>
        /// Start IKinectService.
        /// </summary>
        public void StartService()
        {
            // The handler is static, so several service instances would each add it again;
            // StopService removes one copy.
            Kinect.DeviceStatusChanged += KinectDeviceStatusChanged;
        }

        /// <summary>
        /// When the device status changes, send a message notification to those who are listening.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Device status changes.</param>
        private static void KinectDeviceStatusChanged(object sender, KinectDeviceStatusChangedEventArgs e)
        {
            // The message carries no status, so receivers read IsKinectReady to learn the new
            // state.
            Messenger.Default.Send(new KinectDeviceStatusChangedMessage());
        }

        /// <summary>
        /// Stop IKinectService.
        /// </summary>
        public void StopService()
        {
            Kinect.DeviceStatusChanged -= KinectDeviceStatusChanged;
        }
    }
}
