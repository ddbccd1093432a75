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
        // True while the focus is on an element inside the panel.
        private bool _containsFocus;

        #region Methods (4)

        // Protected Methods (2)

        protected override void OnAttached()
        {
            base.OnAttached();
            // HACK: For whatever reason, neither IsVisibleChanged nor
            //       IsEnabledChanged work on AssociatedObject.
            AssociatedObject.GotFocus += AssociatedObjectGotFocus;
            AssociatedObject.LostFocus += AssociatedObjectLostFocus;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Unsubscribing here stops the panel from calling into a detached behaviour.
            AssociatedObject.GotFocus -= AssociatedObjectGotFocus;
            AssociatedObject.LostFocus -= AssociatedObjectLostFocus;
        }

        // Private Methods (2)

        private void AssociatedObjectGotFocus(object sender, RoutedEventArgs e)
        {
            // Children are searched in collection order. Non-Control children, collapsed children
            // and fully transparent children are skipped. If none qualifies, focus stays on the
            // panel. Only focus that comes into the panel from outside is passed on; a move
            // between elements inside the panel keeps its target.
            var toFocusOnChild = AssociatedObject.Children.FirstOrDefault(child => child is Control
                                                                                && child.Visibility == Visibility.Visible
                                                                                && child.Opacity > 0) as Control;
            if (toFocusOnChild != null && !_containsFocus)
            {
                // BUG: Setting focus immediately on animating opacity masks the effects of the
                //      delay.
                DispatcherTimerHelper.On(TimeSpan.FromSeconds(0.5), () =>
                {
                    // The child chosen when the panel got focus is focused half a second later.
                    toFocusOnChild.Focus();
                });
            }

            _containsFocus = true;
        }

        private void AssociatedObjectLostFocus(object sender, RoutedEventArgs e)
        {
            // Focus that moved on to another element inside the panel has not left it.
            _containsFocus = AssociatedObject.ContainsFocus();
        }

        #endregion Methods
    }
}
