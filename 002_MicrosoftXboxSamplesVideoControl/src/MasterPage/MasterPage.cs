/*
 * Page shell control that exposes title, subtitle, per-button label text and top-bar visibility as
 * dependency properties, and wires the template's TopMasterPageBar buttons to navigation.
 * OnApplyTemplate finds the bar and subscribes to its back, home, search and settings clicks. Each
 * click first raises a matching public event carrying HandleableEventArgs, and only if no
 * subscriber sets Handled does it send a default navigation message through the MvvmLight
 * Messenger. Focus that lands on the page itself is passed on to the bar once the template has
 * been applied.
 */
namespace Microsoft.Xbox.Samples.Video.Controls.MasterPage
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Microsoft.Xbox.Samples.Video.Services.Messages;

    using Messenger = GalaSoft.MvvmLight.Messaging.Messenger;

    /// <summary>
    /// OnApplyTemplate looks this part up by name, so renaming it in the style disconnects every
    /// bar button and the focus forwarding.
    /// </summary>
    [TemplatePart(Name = "TopMasterPageBar", Type = typeof(TopMasterPageBar))]
    public class MasterPage : ContentControl
    {
        /// <summary>
        /// Label text for the A button; like the other label, title and subtitle properties it
        /// defaults to null, and this class reads it only through its wrapper property.
        /// </summary>
        public static readonly DependencyProperty AButtonTextProperty =
            DependencyProperty.Register("AButtonText", typeof(string), typeof(MasterPage), new PropertyMetadata(null));

        public static readonly DependencyProperty BButtonTextProperty =
            DependencyProperty.Register("BButtonText", typeof(string), typeof(MasterPage), new PropertyMetadata(null));

        public static readonly DependencyProperty YButtonTextProperty =
            DependencyProperty.Register("YButtonText", typeof(string), typeof(MasterPage), new PropertyMetadata(null));

        public static readonly DependencyProperty XButtonTextProperty =
            DependencyProperty.Register("XButtonText", typeof(string), typeof(MasterPage), new PropertyMetadata(null));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(MasterPage), new PropertyMetadata(null));

        public static readonly DependencyProperty SubtitleProperty =
            DependencyProperty.Register("Subtitle", typeof(string), typeof(MasterPage), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to Visible, so the top bar shows unless a page changes it; the registered name
        /// keeps the spelling TopBarVisiblity, which bindings must match exactly.
        /// </summary>
        public static readonly DependencyProperty TopBarVisiblityProperty =
          DependencyProperty.Register("TopBarVisiblity", typeof(Visibility), typeof(MasterPage), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Null until OnApplyTemplate runs, and stays null if the template lacks the part; both the
        /// focus handler and the click wiring check for that.
        /// </summary>
        private TopMasterPageBar topMasterPageBar;

        public MasterPage()
        {
            this.DefaultStyleKey = typeof(MasterPage);

            // Subscribed in the constructor so focus forwarding works for the control's whole
            // lifetime, before and after the template is applied.
            this.GotFocus += this.MasterPage_GotFocus;
        }

        /// <summary>
        /// GotFocus is routed, so it also fires when a child gains focus; requiring that the
        /// focused element is the page itself keeps focus from being pulled away from children.
        /// </summary>
        void MasterPage_GotFocus(object sender, RoutedEventArgs e)
        {
            //pass focus to default element in master page
            if (this.topMasterPageBar != null && FocusManager.GetFocusedElement() == this)
            {
                this.topMasterPageBar.Focus();
            }
        }

        public string AButtonText
        {
            get
            {
                return this.GetValue(AButtonTextProperty) as string;
            }

            set
            {
                this.SetValue(AButtonTextProperty, value);
            }
        }

        public string BButtonText
        {
            get
            {
                return this.GetValue(BButtonTextProperty) as string;
            }

            set
            {
                this.SetValue(BButtonTextProperty, value);
            }
        }

        public string YButtonText
        {
            get
            {
                return this.GetValue(YButtonTextProperty) as string;
            }

            set
            {
                this.SetValue(YButtonTextProperty, value);
            }
        }

        public string XButtonText
        {
            get
            {
                return this.GetValue(XButtonTextProperty) as string;
            }

            set
            {
                this.SetValue(XButtonTextProperty, value);
            }
        }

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

        public override void OnApplyTemplate()
        {
            // The as-cast yields null when the part is missing or of another type, and then no bar
            // events are wired.
            this.topMasterPageBar = this.GetTemplateChild("TopMasterPageBar") as TopMasterPageBar;
            if (this.topMasterPageBar != null)
            {
                this.topMasterPageBar.BackButtonClick += this.TopMasterPageBar_BackButtonClick;
                this.topMasterPageBar.HomeButtonClick += this.TopMasterPageBar_HomeButtonClick;
                this.topMasterPageBar.SearchButtonClick += this.TopMasterPageBar_SearchButtonClick;
                this.topMasterPageBar.SettingsButtonClick += this.topMasterPageBar_SettingsButtonClick;
            }

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Gives page code the first chance at a back press: a subscriber that sets Handled on the
        /// args suppresses the default NavigateBackMessage.
        /// </summary>
        private void TopMasterPageBar_BackButtonClick(object sender, RoutedEventArgs e)
        {
            // A fresh args object per click, so Handled from an earlier click never carries over.
            var ex = new HandleableEventArgs();
            this.RaiseBackButtonClick(ex);
            if (!ex.Handled)
            {
                Messenger.Default.Send(new NavigateBackMessage());
            }
        }

        /// <summary>
        /// Occurs when the user clicks the Back button.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This matches the standard RoutedEvent eventing pattern.")]
        public event EventHandler<HandleableEventArgs> BackButtonClick;

        /// <summary>
        /// Copies the delegate to a local before the null check, so a subscriber removed between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
        private void RaiseBackButtonClick(HandleableEventArgs e)
        {
            var handler = this.BackButtonClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The default action opens SearchPage with an empty string argument unless a
        /// SearchButtonClick subscriber marks the args handled.
        /// </summary>
        private void TopMasterPageBar_SearchButtonClick(object sender, RoutedEventArgs e)
        {
            var ex = new HandleableEventArgs();
            this.RaiseSearchButtonClick(ex);
            if (!ex.Handled)
            {
                Messenger.Default.Send(new NavigateToMessage(Pages.SearchPage, string.Empty));
            }
        }

        /// <summary>
        /// Same handle-or-default flow as the other buttons, defaulting to SettingsPivotPage with
        /// an empty string argument.
        /// </summary>
        private void topMasterPageBar_SettingsButtonClick(object sender, RoutedEventArgs e)
        {
            var ex = new HandleableEventArgs();
            this.RaiseSettingsButtonClick(ex);
            if (!ex.Handled)
            {
                Messenger.Default.Send(new NavigateToMessage(Pages.SettingsPivotPage, string.Empty));
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This matches the standard RoutedEvent eventing pattern.")]
        public event EventHandler<HandleableEventArgs> SearchButtonClick;

        /// <summary>
        /// Same local-copy pattern as RaiseBackButtonClick.
        /// </summary>
        private void RaiseSearchButtonClick(HandleableEventArgs e)
        {
            var handler = this.SearchButtonClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This matches the standard RoutedEvent eventing pattern.")]
        public event EventHandler<HandleableEventArgs> SettingsButtonClick;

        /// <summary>
        /// Same local-copy pattern as RaiseBackButtonClick.
        /// </summary>
        private void RaiseSettingsButtonClick(HandleableEventArgs e)
        {
            var handler = this.SettingsButtonClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Home defaults to VodLandingPage, using the NavigateToMessage constructor without a
        /// second argument.
        /// </summary>
        private void TopMasterPageBar_HomeButtonClick(object sender, RoutedEventArgs e)
        {
            var ex = new HandleableEventArgs();
            this.RaiseHomeButtonClick(ex);
            if (!ex.Handled)
            {
                Messenger.Default.Send(new NavigateToMessage(Pages.VodLandingPage));
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This matches the standard RoutedEvent eventing pattern.")]
        public event EventHandler<HandleableEventArgs> HomeButtonClick;

        /// <summary>
        /// Same local-copy pattern as RaiseBackButtonClick.
        /// </summary>
        private void RaiseHomeButtonClick(HandleableEventArgs e)
        {
            var handler = this.HomeButtonClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The cast is safe when unset because the registered default supplies Visible.
        /// </summary>
        public Visibility TopBarVisiblity
        {
            get
            {
                return (Visibility)this.GetValue(TopBarVisiblityProperty);
            }

            set
            {
                this.SetValue(TopBarVisiblityProperty, value);
            }
        }
    }
}
