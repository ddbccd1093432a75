namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    using System;
    using System.Windows;

    /// <summary>
    /// Dispatcher helper class.
    /// </summary>
    public class DispatcherHelper
    {
        /// <summary>
        /// Executes the code on the Xbox UI dispatcher.
        /// </summary>
        /// <param name="actionToInvoke">The action to execute.</param>
        public static void BeginInvoke(Action actionToInvoke)
        {
            // When already on the UI thread the action runs synchronously before return, so
            // despite the name it may not be queued.
            if (Deployment.Current.Dispatcher.CheckAccess())
            {
                actionToInvoke.Invoke();
            }
            else
            {
                Deployment.Current.Dispatcher.BeginInvoke(actionToInvoke);
            }
        }

        /// <summary>
        /// Executes the code on the Xbox UI dispatcher.
        /// </summary>
        /// <param name="actionToInvoke">The action to execute.</param>
        /// <param name="args">
        /// The parameters associated with the method to execute.
        /// </param>
        public static void BeginInvoke(Delegate actionToInvoke, object[] args)
        {
            if (Deployment.Current.Dispatcher.CheckAccess())
            {
                // DynamicInvoke wraps exceptions in TargetInvocationException and requires args to
                // match the delegate's parameters.
                actionToInvoke.DynamicInvoke(args);
            }
            else
            {
                Deployment.Current.Dispatcher.BeginInvoke(actionToInvoke, args);
            }
        }

        /// <summary>
        /// Executes the code on the UI dispatcher. The invoked code happens at the
        /// end of the UI thread process queue.
        /// </summary>
        /// <param name="actionToInvoke">The action to execute.</param>
        public static void BeginInvokeAtEndOfUiQueue(Action actionToInvoke)
        {
            // Always queues, even on the UI thread, so the action runs after work already pending.
            Deployment.Current.Dispatcher.BeginInvoke(actionToInvoke);
        }

        /// <summary>
        /// Executes the code on the UI dispatcher. The invoked code happens at the
        /// end of the UI thread process queue.
        /// </summary>
        /// <param name="actionToInvoke">The action to execute.</param>
        /// <param name="args">
        /// The parameters associated with the method to execute.
        /// </param>
        public static void BeginInvokeAtEndOfUiQueue(Delegate actionToInvoke, object[] args)
        {
            Deployment.Current.Dispatcher.BeginInvoke(actionToInvoke, args);
        }
    }
}
