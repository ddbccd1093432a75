/*
 * Shows the current short time as content and refreshes it about once a minute, since each update
 * asks DispatcherTimerHelper.On to run it again.
 */
namespace Microsoft.Xbox.Samples.Video.Controls.MasterPage
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using Microsoft.Xbox.Samples.Video.Common.Helpers;

    public class Clock : ContentControl
    {
        private const int SecondsInMinute = 60;

        public Clock()
        {
            this.DefaultStyleKey = typeof(Clock);

            this.OnUpdateContent();
        }

        private void StartTimerToUpdateContent()
        {
            // At 10:15:42 this waits 60 - 42 + 1 = 19 seconds, landing just past the next minute.
            var duration = (SecondsInMinute - DateTime.Now.Second) + 1;
            DispatcherTimerHelper.On(TimeSpan.FromSeconds(duration), this.OnUpdateContent);
        }

        private void OnUpdateContent()
        {
            this.Content = DateTime.Now.ToShortTimeString();
            this.StartTimerToUpdateContent();
        }
    }
}
