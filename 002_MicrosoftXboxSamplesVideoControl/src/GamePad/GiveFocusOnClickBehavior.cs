namespace Microsoft.Xbox.Samples.Video.Controls.GamePad
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;
    using Microsoft.Xbox.Samples.Video.Common.Helpers;

    /// <summary>
    /// Behavior that give focus to another control when the button is clicked
    /// </summary>
    public class GiveFocusOnClickBehavior : Behavior<Button>
    {
        /// <summary>
        /// Gets or sets the name of the control to give focus to
        /// </summary>
        public string ToGiveFocusControlName { get; set; }

        /// <summary>
        /// Handle the Click event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void AssociatedObjectClick(object sender, RoutedEventArgs e)
        {
            // With no target name set, the click does nothing.
            if (string.IsNullOrEmpty(this.ToGiveFocusControlName))
            {
                return;
            }

            // The lookup begins at the button this behavior is attached to. Anything found that is
            // not a Control, or no match at all, gives null, and nothing happens.
            Control control = VisualTreeQueryHelper.FindNameFromParent(this.AssociatedObject, this.ToGiveFocusControlName) as Control;
            if (control != null)
            {
                control.Focus();
            }
        }

        /// <summary>
        /// Attach the events
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // Subscribing on attach and unsubscribing on detach keeps the behavior from holding
            // the button alive or firing after it is removed.
            this.AssociatedObject.Click += this.AssociatedObjectClick;
        }

        /// <summary>
        /// Detach the events
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.Click -= this.AssociatedObjectClick;
            base.OnDetaching();
        }
    }
}
