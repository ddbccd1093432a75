using System;
using System.Windows.Threading;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Class to help perform actions after certain intervals in time (via DispatcherTimer)
    /// </summary>
    public static class DispatcherTimerHelper
    {
        /// <summary>
        /// Execute the given action after the specified interval
        /// </summary>
        /// <param name="fromSeconds">How long before we take the action</param>
        /// <param name="action">The action to take</param>
        public static DispatcherTimer On(TimeSpan fromSeconds, Action action)
        {
            // The timer is returned so the caller can stop it before it fires; once it has fired
            // it stops itself.
            DispatcherTimer timer = new DispatcherTimer { Interval = fromSeconds };
            timer.Tick += (s, args) =>
            {
                action();
                // Stop runs after the action, so if the action throws, the timer stays running and
                // fires again on the next tick.
                timer.Stop();
            };

            // Start the timer
            timer.Start();

            return timer;
        }

        /// <summary>
        /// Same one-shot behavior, but the delegate is late-bound through DynamicInvoke. The
        /// argument count and types are only checked when the timer fires, and no timer is
        /// returned, so this one can't be cancelled.
        /// </summary>
        public static void On(TimeSpan fromSeconds, Delegate action, object[] actionArgs)
        {
            DispatcherTimer timer = new DispatcherTimer { Interval = fromSeconds };
            timer.Tick += (s, args) =>
            {
                action.DynamicInvoke(actionArgs);
                timer.Stop();
            };

            // Start the timer
            timer.Start();
        }

        /// <summary>
        /// Execute the given action periodically
        /// </summary>
        /// <param name="fromSeconds">How many seconds between actions</param>
        /// <param name="action">The action to take</param>
        public static DispatcherTimer RepeatEvery(TimeSpan fromSeconds, Action action)
        {
            // Set up a timer based on the given time span
            DispatcherTimer timer = new DispatcherTimer { Interval = fromSeconds };
            // Repeats until the caller stops the returned timer; nothing here ever stops it.
            timer.Tick += (s, args) =>
            {
                action();
            };

            // Start the timer
            timer.Start();

            return timer;
        }

        /// <summary>
        /// Execute the given action periodically with the given input arguments
        /// </summary>
        /// <param name="fromSeconds">How many seconds between actions</param>
        /// <param name="action">The action to take</param>
        /// <param name="actionArgs">The input arguments to provide the action</param>
        public static DispatcherTimer RepeatEvery(TimeSpan fromSeconds, Delegate action, object[] actionArgs)
        {
            // Set up a timer based on the given time span
            DispatcherTimer timer = new DispatcherTimer { Interval = fromSeconds };
            // DynamicInvoke wraps any exception the action throws in a TargetInvocationException.
            timer.Tick += (s, args) =>
            {
                action.DynamicInvoke(actionArgs);
            };

            // Start the timer
            timer.Start();

            return timer;
        }
    }
}
