using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xbox.Samples.Video.Common.Resources;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Helper class to assist in the input from a user regardless if they utilize a Kinect, Xbox One controller, or XboxOne controller in combination with Xbox One SmartGlass
    /// </summary>
    public static class NuiGuideHelper
    {
        /// <summary>
        /// 1200 retries at 500 ms apart is about 10 minutes of waiting before giving up.
        /// </summary>
        public const int BeginInvokeWhenGuideNotVisibleMax = 1200;
        public const int BeginInvokeWhenGuideNotVisibleIntervalInMilliseconds = 500;

        static System.Windows.Threading.DispatcherTimer timerHelper;

        /// <summary>
        /// Show the Kinect setup prompt from the NUI guide
        /// </summary>
        public static void ShowTroubleshooting()
        {
            NuiGuide.ShowTroubleShooting();
        }

        /// <summary>
        /// Is the guide currently visible
        /// </summary>
        /// <returns>Whether or not the guide is currently visible</returns>
        public static bool GuideIsVisible()
        {
            return Guide.IsVisible;
        }

        /// <summary>
        /// The first check happens only after one interval, even if the guide is already hidden.
        /// </summary>
        public static void BeginInvokeWhenGuideNotVisible(Delegate actionToInvoke, params object[] args)
        {
            DispatcherTimerHelper.On(
                new TimeSpan(0, 0, 0, 0, BeginInvokeWhenGuideNotVisibleIntervalInMilliseconds),
                new Action<Delegate, object[], int>(BeginInvokeWhenGuideNotVisible),
                new object[] { actionToInvoke, args, 1 });
        }

        /// <summary>
        /// Each retry schedules a fresh one-shot timer with the count raised by one. Once the limit
        /// is passed, the action is silently dropped.
        /// </summary>
        private static void BeginInvokeWhenGuideNotVisible(
            Delegate actionToInvoke,
            object[] args,
            int callCount)
        {
            if (callCount > BeginInvokeWhenGuideNotVisibleMax)
            {
                // Stop trying
                return;
            }

            if (GuideIsVisible())
            {
                DispatcherTimerHelper.On(
                    new TimeSpan(0, 0, 0, 0, BeginInvokeWhenGuideNotVisibleIntervalInMilliseconds),
                    new Action<Delegate, object[], int>(BeginInvokeWhenGuideNotVisible),
                    new object[] { actionToInvoke, args, callCount + 1 });
                return;
            }

            // This field is never assigned anywhere in this class, so this branch only matters if
            // it gets set elsewhere.
            if (timerHelper != null)
            {
                timerHelper.Stop();
                timerHelper = null;
            }

            // Runs only once the guide is hidden, queued behind any other pending UI work.
            DispatcherHelper.BeginInvokeAtEndOfUiQueue(actionToInvoke, args);
        }
    }
}
