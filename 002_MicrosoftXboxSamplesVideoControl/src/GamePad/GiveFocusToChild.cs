using Microsoft.Xbox.Samples.Video.Common.Helpers;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Microsoft.Xbox.Samples.Video.Controls.GamePad
{
    /// <summary>
    /// Add this behavior to a Panel with one ore more children (for example, a
    /// Grid) that contain controls and want to give focus toFIRST child control
    /// (that is Visible) when the parent panel gets focus.
    /// </summary>
    public class GiveFocusToChild : Behavior<Panel>
    {
        #region Methods (3)

        // Protected Methods (2)

        protected override void OnAttached()
        {
            base.OnAttached();
            // HACK: For whatever reason, neither IsVisibleChanged nor
            //       IsEnabledChanged work on AssociatedObject.
            AssociatedObject.GotFocus += AssociatedObjectGotFocus;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Unsubscribing here stops the panel from calling into a detached behaviour.
            AssociatedObject.GotFocus -= AssociatedObjectGotFocus;
        }

        // Private Methods (1)

        private void AssociatedObjectGotFocus(object sender, RoutedEventArgs e)
        {
            // Children are searched in collection order. Non-Control children, collapsed children
            // and fully transparent children are skipped. If none qualifies, focus stays on the
            // panel.
            var toFocusOnChild = AssociatedObject.Children.FirstOrDefault(child => child is Control
                                                                                && child.Visibility == Visibility.Visible
                                                                                && child.Opacity > 0) as Control;
            if (toFocusOnChild != null)
            {
                // BUG: Setting focus immediately on animating opacity masks the effects of the
                //      delay.
                DispatcherTimerHelper.On(TimeSpan.FromSeconds(0.5), () =>
                {
                    // The child chosen when the panel got focus is focused half a second later.
                    toFocusOnChild.Focus();
                });
            }
        }

        #endregion Methods
    }
}
