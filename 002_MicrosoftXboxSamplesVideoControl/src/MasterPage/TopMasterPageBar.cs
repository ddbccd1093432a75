namespace Microsoft.Xbox.Samples.Video.Controls.MasterPage
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// The top master page navigation bar
    /// </summary>
    [TemplatePart(Name = "SettingsButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "BackButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "HomeButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "SearchButton", Type = typeof(ButtonBase))]
    public class TopMasterPageBar : Control
    {
        /// <summary>
        /// Identifies the Title dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(TopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Subtitle dependency property.
        /// </summary>
        public static readonly DependencyProperty SubtitleProperty =
            DependencyProperty.Register("Subtitle", typeof(string), typeof(TopMasterPageBar), new PropertyMetadata(null));
        /// <summary>
        /// Back button
        /// </summary>
        private ButtonBase backButton;
        /// <summary>
        /// HomeButton
        /// </summary>
        private ButtonBase homeButton;
        /// <summary>
        /// search button
        /// </summary>
        private ButtonBase searchButton;
        /// <summary>
        /// Settings button
        /// </summary>
        private ButtonBase settingsButton;
        /// <summary>
        /// Initializes a new instance of the TopMasterPageBar class.
        /// </summary>
        public TopMasterPageBar()
        {
            // Setting DefaultStyleKey makes the control pick up its default template from the
            // theme style keyed on this type, so the named button parts are available in
            // OnApplyTemplate.
            this.DefaultStyleKey = typeof(TopMasterPageBar);
            // Subscribed once in the constructor, so it stays active across template
            // re-applications.
            this.GotFocus += this.TopMasterPageBar_GotFocus;
        }
        /// <summary>
        /// Gets or sets the title of the page
        /// </summary>
        public string Title
        {
            get
            {
                return this.GetValue(TitleProperty) as string;
            }

            set
            {
                this.SetValue(TitleProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the Subtitle
        /// </summary>
        public string Subtitle
        {
            get
            {
                return this.GetValue(SubtitleProperty) as string;
            }

            set
            {
                this.SetValue(SubtitleProperty, value);
            }
        }
        /// <summary>
        /// Handle the focus on the control
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void TopMasterPageBar_GotFocus(object sender, RoutedEventArgs e)
        {
            // The check that the bar itself holds focus keeps focus moves within the bar's own
            // buttons from being redirected. The null check covers a template that has no
            // BackButton part, or a template not yet applied.
            if (this.backButton != null && FocusManager.GetFocusedElement() == this)
            {
                // Focus is handed on to the back button, so a gamepad user landing on the bar
                // starts on a real button and not on the container.
                this.backButton.Focus();
            }
        }
        /// <summary>
        /// Occurs when the back button is clicked
        /// </summary>
        public event EventHandler<RoutedEventArgs> BackButtonClick;
        /// <summary>
        /// Raise the back button clicked event
        /// </summary>
        /// <param name="e">the argument</param>
        private void RaiseBackButtonClick(RoutedEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handler = this.BackButtonClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the home button is clicked
        /// </summary>
        public event EventHandler<RoutedEventArgs> HomeButtonClick;

        /// <summary>
        /// Raise the home button clicked event
        /// </summary>
        /// <param name="e">the argument</param>
        private void RaiseHomeButtonClick(RoutedEventArgs e)
        {
            var handler = this.HomeButtonClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Occurs when the search button is clicked
        /// </summary>
        public event EventHandler<RoutedEventArgs> SearchButtonClick;
        /// <summary>
        /// Raise the search button clicked event
        /// </summary>
        /// <param name="e">the argument</param>
        private void RaiseSearchButtonClick(RoutedEventArgs e)
        {
            var handler = this.SearchButtonClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Occurs when the Settings is clicked
        /// </summary>
        public event EventHandler<RoutedEventArgs> SettingsButtonClick;
        /// <summary>
        /// Raise the Settings clicked event
        /// </summary>
        /// <param name="e">the argument</param>
        private void RaiseSettingsButtonClick(RoutedEventArgs e)
        {
            var handler = this.SettingsButtonClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Apply the ControlTemplate
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Every part is optional. A template that leaves one out just loses that event,
            // because the lookup gives null and no handler is attached.
            this.backButton = this.GetTemplateChild("BackButton") as ButtonBase;
            if (this.backButton != null)
            {
                // The button's own RoutedEventArgs are passed through, but the sender becomes this
                // bar and not the inner button.
                this.backButton.Click += (s, args) => this.RaiseBackButtonClick(args);
            }

            this.homeButton = this.GetTemplateChild("HomeButton") as ButtonBase;
            if (this.homeButton != null)
            {
                this.homeButton.Click += (s, args) => this.RaiseHomeButtonClick(args);
            }

            this.searchButton = this.GetTemplateChild("SearchButton") as ButtonBase;
            if (this.searchButton != null)
            {
                this.searchButton.Click += (s, args) => this.RaiseSearchButtonClick(args);
            }

            this.settingsButton = this.GetTemplateChild("SettingsButton") as ButtonBase;
            if (this.settingsButton != null)
            {
                this.settingsButton.Click += (s, args) => this.RaiseSettingsButtonClick(args);
            }

            // If the template is applied again, the handlers stay on the old buttons, which are no
            // longer referenced here.
            base.OnApplyTemplate();
        }
    }
}
