namespace Microsoft.Xbox.Samples.Video.Controls.MasterPage
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
    using Microsoft.Xbox.Samples.Video.Services;
    using Microsoft.Xbox.Samples.Video.Services.Messages;
    using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
    using Ninject;

    /// <summary>
    /// The application landing top master page navigation bar
    /// </summary>
    [TemplatePart(Name = "ExitButton", Type = typeof(ButtonBase))]
    public class AppLandingTopMasterPageBar : Control
    {
        /// <summary>
        /// Identifies the Title dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
           DependencyProperty.Register("Title", typeof(string), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Subtitle dependency property.
        /// </summary>
        public static readonly DependencyProperty SubtitleProperty =
            DependencyProperty.Register("Subtitle", typeof(string), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the dependency property for the title of the first gamertag panel
        /// </summary>
        public static readonly DependencyProperty GamerTag0Property =
            DependencyProperty.Register("GamerTag0", typeof(string), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the dependency property for the image of the first gamer panel
        /// </summary>
        public static readonly DependencyProperty GamerImage0Property =
            DependencyProperty.Register("GamerImage0", typeof(BitmapImage), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the dependency property for the image of the second gamer panel
        /// </summary>
        public static readonly DependencyProperty GamerImage1Property =
            DependencyProperty.Register("GamerImage1", typeof(BitmapImage), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the dependency property for the image of the third gamer panel
        /// </summary>
        public static readonly DependencyProperty GamerImage2Property =
            DependencyProperty.Register("GamerImage2", typeof(BitmapImage), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the dependency property for the image of the fourth gamer panel
        /// </summary>
        public static readonly DependencyProperty GamerImage3Property =
            DependencyProperty.Register("GamerImage3", typeof(BitmapImage), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the dependency property for the visbility of the third gamer panel
        /// </summary>
        public static readonly DependencyProperty GamerImage2VisibilityProperty =
            DependencyProperty.Register("GamerImage2Visibility", typeof(Visibility), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the dependency property for the visibility of the fourth gamer panel
        /// </summary>
        public static readonly DependencyProperty GamerImage3VisibilityProperty =
            DependencyProperty.Register("GamerImage3Visibility", typeof(Visibility), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the dependency property for the visibility of the second gamer panel
        /// </summary>
        public static readonly DependencyProperty GamerImage1VisibilityProperty =
            DependencyProperty.Register("GamerImage1Visibility", typeof(Visibility), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Maximum number of profiles shown
        /// </summary>
        private const int MaxProfileCount = 4;

        /// <summary>
        /// Exit button
        /// </summary>
        private ButtonBase exitButton;
        /// <summary>
        /// Initializes a new instance of the AppLandingTopMasterPageBar class.
        /// </summary>
        public AppLandingTopMasterPageBar()
        {
            // Messenger registration is tied to Loaded and Unloaded, so the bar only listens while
            // it is in the visual tree.
            this.Loaded += this.AppLandingTopMasterPageBarLoaded;
            this.Unloaded += this.AppLandingTopMasterPageBarUnloaded;
            // Injection and provider calls are skipped in the design tool. The provider is only
            // set by IoC.Buildup, and the code below reads it.
            if (!DesignerProperties.IsInDesignTool)
            {
                // This must run before the GamerSignInSignOutHandler call below, which reads
                // SignedInGamersProvider.
                IoC.Buildup(this);
            }

            this.DefaultStyleKey = typeof(AppLandingTopMasterPageBar);
            this.GotFocus += this.TopMasterPageBar_GotFocus;

            if (!DesignerProperties.IsInDesignTool)
            {
                // Fills in the player slots at construction. The Loaded handler runs the same
                // refresh again.
                this.GamerSignInSignOutHandler(null);
            }
            else
            {
                // The designer gets only one placeholder picture in slot 0, so the layout can be
                // previewed without a provider.
                this.InitializeDesignTimeIcons();
            }
        }

        /// <summary>
        /// Gets or sets the SignedInGamersProvider
        /// </summary>
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        /// <summary>
        /// Occurs when the back button is clicked
        /// </summary>
        public event EventHandler<RoutedEventArgs> BackButtonClick;

        /// <summary>
        /// Gets the messenger instance
        /// </summary>
        public IMessenger MessengerInstance
        {
            get
            {
                return Messenger.Default;
            }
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
        /// Gets or sets first gamer title
        /// </summary>
        public string GamerTag0
        {
            get
            {
                return this.GetValue(GamerTag0Property) as string;
            }

            set
            {
                this.SetValue(GamerTag0Property, value);
            }
        }

        /// <summary>
        /// Gets or sets first gamer picture
        /// </summary>
        public BitmapImage GamerImage0
        {
            get
            {
                return this.GetValue(GamerImage0Property) as BitmapImage;
            }

            set
            {
                this.SetValue(GamerImage0Property, value);
            }
        }

        /// <summary>
        /// Gets or sets second gamer picture
        /// </summary>
        public BitmapImage GamerImage1
        {
            get
            {
                return this.GetValue(GamerImage1Property) as BitmapImage;
            }

            set
            {
                this.SetValue(GamerImage1Property, value);
            }
        }

        /// <summary>
        /// Gets or sets third gamer picture
        /// </summary>
        public BitmapImage GamerImage2
        {
            get
            {
                return this.GetValue(GamerImage2Property) as BitmapImage;
            }

            set
            {
                this.SetValue(GamerImage2Property, value);
            }
        }

        /// <summary>
        /// Gets or sets forth gamer picture
        /// </summary>
        public BitmapImage GamerImage3
        {
            get
            {
                return this.GetValue(GamerImage3Property) as BitmapImage;
            }

            set
            {
                this.SetValue(GamerImage3Property, value);
            }
        }

        /// <summary>
        /// Gets the visibility of the third signed in gamer
        /// </summary>
        public Visibility GamerImage2Visibility
        {
            get
            {
                return (Visibility)this.GetValue(GamerImage2VisibilityProperty);
            }

            private set
            {
                this.SetValue(GamerImage2VisibilityProperty, value);
            }
        }
        /// <summary>
        /// Gets the visibility of the fourth signed in gamer
        /// </summary>
        public Visibility GamerImage3Visibility
        {
            get
            {
                return (Visibility)this.GetValue(GamerImage3VisibilityProperty);
            }

            private set
            {
                this.SetValue(GamerImage3VisibilityProperty, value);
            }
        }
        /// <summary>
        /// Gets the visibility of the second signed in gamer
        /// </summary>
        public Visibility GamerImage1Visibility
        {
            get
            {
                return (Visibility)this.GetValue(GamerImage1VisibilityProperty);
            }

            private set
            {
                this.SetValue(GamerImage1VisibilityProperty, value);
            }
        }
        /// <summary>
        /// Handle the unloaded event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        protected void AppLandingTopMasterPageBarUnloaded(object sender, RoutedEventArgs e)
        {
            // These calls match the two registrations in the Loaded handler. Without them, the
            // static Messenger.Default would keep delivering to a bar that has been unloaded.
            this.MessengerInstance.Unregister<XboxLiveUserSignedInMessage>(this, this.GamerSignInSignOutHandler);
            this.MessengerInstance.Unregister<XboxLiveUserSignedOutMessage>(this, this.GamerSignInSignOutHandler);
        }

        /// <summary>
        /// Handle the loaded event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        protected void AppLandingTopMasterPageBarLoaded(object sender, RoutedEventArgs e)
        {
            // The true argument asks for subclasses of each message type to be received too. Both
            // sign-in and sign-out lead to the same full refresh of all four slots.
            this.MessengerInstance.Register<XboxLiveUserSignedInMessage>(this, true, this.GamerSignInSignOutHandler);
            this.MessengerInstance.Register<XboxLiveUserSignedOutMessage>(this, true, this.GamerSignInSignOutHandler);
            // Refreshes right away, because sign-ins that happened while the bar was unloaded
            // produced no messages for it.
            this.GamerSignInSignOutHandler(null);
        }

        /// <summary>
        /// Initialize design-time icons
        /// </summary>
        private void InitializeDesignTimeIcons()
        {
            this.SetGamerImage(0, new BitmapImage()
            {
                UriSource = new Uri("/Microsoft.Xbox.Sample.Controls;component/MasterPage/user.jpg", UriKind.Relative)
            });
        }

        /// <summary>
        /// Signed-out/in handler
        /// </summary>
        /// <param name="msg">Message argument</param>
        private void GamerSignInSignOutHandler(MessageBase msg)
        {
            // The reordered list can be shorter than the provider's list, because null entries are
            // dropped. For example, a provider list of [A, null, B] gives [A, B].
            List<ISignedInGamer> gamers = this.CreateListOfGamers();

            for (int i = 0; i < MaxProfileCount; i++)
            {
                ISignedInGamer gamer = null;

                // Slots past the end of the reordered list are given null, which clears them.
                if (gamers.Count > i)
                {
                    gamer = gamers[i];
                }

                // Slots with no gamer are still updated with null, so a player who signed out has
                // their picture and tag cleared.
                this.UpdateSignedInGamer(i, gamer);
            }
        }

        /// <summary>
        /// Create a list of gamers
        /// </summary>
        /// <returns>List of gamers</returns>
        private List<ISignedInGamer> CreateListOfGamers()
        {
            List<ISignedInGamer> gamers = new List<ISignedInGamer>();
            var owner = this.SignedInGamersProvider.ApplicationOwnerUser;
            // Only the first MaxProfileCount (4) provider entries are looked at.
            for (int i = 0; i < MaxProfileCount; i++)
            {
                if (this.SignedInGamersProvider.SignedInGamers.Count > i)
                {
                    var gamer = this.SignedInGamersProvider.SignedInGamers[i];
                    // The gamer whose tag matches the application owner is moved to the front, so
                    // slot 0, which also carries GamerTag0, shows the owner. For example, provider
                    // [A, B, Owner] gives [Owner, A, B]. The owner object from the provider is
                    // inserted, not the list entry.
                    if (owner != null && gamer != null && owner.Gamertag == gamer.Gamertag)
                    {
                        gamers.Insert(0, owner);
                    }
                    else if (gamer != null)
                    {
                        gamers.Add(gamer);
                    }
                }
            }

            return gamers;
        }

        /// <summary>
        /// Update gamer tag in the specific index
        /// </summary>
        /// <param name="index">Index of the signed-in gamer</param>
        /// <param name="gamer">The signed-in gamer</param>
        private void UpdateSignedInGamer(int index, ISignedInGamer gamer)
        {
            // Reading the gamer's properties happens on a pool thread. Any property set on this
            // control is marshalled back through the Dispatcher, because dependency properties can
            // only be changed on the UI thread.
            ThreadPool.QueueUserWorkItem(
                     o =>
                     {
                         BitmapImage bitmapImage = null;
                         Stream gamerpic = null;
                         string gamerName = string.Empty;
                         // A gamer who is present but not signed in to Live is treated like an
                         // empty slot: empty tag and null image.
                         if (gamer != null && gamer.IsSignedInToLive)
                         {
                             gamerName = gamer.Gamertag;
                             // A signed-in gamer with no picture gets their tag and no image
                             // below.
                             gamerpic = gamer.GamerPicture;
                             if (gamerpic != null)
                             {
                                 this.Dispatcher.BeginInvoke(
                                     delegate
                                     {
                                         // The BitmapImage is created on the UI thread because it
                                         // is a dependency object and belongs to the thread that
                                         // creates it.
                                         bitmapImage = new BitmapImage();
                                         // BackgroundCreation asks for the picture to be decoded
                                         // off the UI thread.
                                         bitmapImage.CreateOptions = BitmapCreateOptions.BackgroundCreation;
                                         bitmapImage.SetSource(gamerpic);
                                         this.SetGamerTag(index, gamerName);
                                         this.SetGamerImage(index, bitmapImage);
                                     });
                             }
                         }

                         if (gamerpic == null)
                         {
                             this.Dispatcher.BeginInvoke(() =>
                             {
                                 this.SetGamerTag(index, gamerName);
                                 this.SetGamerImage(index, bitmapImage);
                             });
                         }
                     });
        }

        /// <summary>
        /// Set the gamer tag for a specific index
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="gamerTag">Gamer tag</param>
        private void SetGamerTag(int index, string gamerTag)
        {
            // Only slot 0 has a tag property. Tags for the other slots are ignored.
            if (index == 0)
            {
                this.GamerTag0 = gamerTag;
            }
        }

        /// <summary>
        /// Set the gamer image for a specific index
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="image">Gamer image</param>
        private void SetGamerImage(int index, BitmapImage image)
        {
            // Indexes outside 0 to 3 are ignored. Slot 0 has no visibility property and always
            // stays shown. Slots 1 to 3 collapse when their image is null.
            switch (index)
            {
                case 0:
                    this.GamerImage0 = image;
                    break;

                case 1:
                    this.GamerImage1 = image;
                    this.GamerImage1Visibility = this.GamerImage1 == null ? Visibility.Collapsed : Visibility.Visible;
                    break;

                case 2:
                    this.GamerImage2 = image;
                    this.GamerImage2Visibility = this.GamerImage2 == null ? Visibility.Collapsed : Visibility.Visible;
                    break;

                case 3:
                    this.GamerImage3 = image;
                    this.GamerImage3Visibility = this.GamerImage3 == null ? Visibility.Collapsed : Visibility.Visible;
                    break;
            }
        }
        /// <summary>
        /// Handle the focus on the control
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void TopMasterPageBar_GotFocus(object sender, RoutedEventArgs e)
        {
            // When focus falls on the bar itself, it is handed on to the exit button. This only
            // happens if the template supplied an ExitButton part.
            if (this.exitButton != null && FocusManager.GetFocusedElement() == this)
            {
                this.exitButton.Focus();
            }
        }
        /// <summary>
        /// Raise the back button clicked event
        /// </summary>
        /// <param name="e">the argument</param>
        private void RaiseBackButtonClick(RoutedEventArgs e)
        {
            var handler = this.BackButtonClick;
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
            // ExitButton is optional. Without it, the bar never raises BackButtonClick and never
            // sends the back navigation message.
            this.exitButton = this.GetTemplateChild("ExitButton") as ButtonBase;
            if (this.exitButton != null)
            {
                this.exitButton.Click += this.ExitButton_Click;
            }

            base.OnApplyTemplate();
        }
        /// <summary>
        /// Handle the click on the exit button by sending back navigation message
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            // raise event
            this.RaiseBackButtonClick(e);

            // send navigation back message
            Messenger.Default.Send(new NavigateBackMessage());
        }
    }
}
