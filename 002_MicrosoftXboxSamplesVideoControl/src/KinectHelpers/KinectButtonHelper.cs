namespace Microsoft.Xbox.Samples.Video.Controls.KinectHelpers
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Attached Kinect settings of a button.
    /// </summary>
    public static class KinectButtonHelper
    {
        /// <summary>
        /// IsSmallButton Attached Property: a small button gets a larger magnetism size only while the
        /// voice chrome is up or open.
        /// </summary>
        public static readonly DependencyProperty IsSmallButtonProperty =
            DependencyProperty.RegisterAttached("IsSmallButton", typeof(bool), typeof(KinectButtonHelper), new PropertyMetadata(false));

        /// <summary>
        /// Marks whether the button is a small button
        /// </summary>
        /// <param name="button">The button</param>
        /// <param name="value">Whether it is a small button</param>
        public static void SetIsSmallButton(Button button, bool value)
        {
            button.SetValue(IsSmallButtonProperty, value);
        }
    }
}
