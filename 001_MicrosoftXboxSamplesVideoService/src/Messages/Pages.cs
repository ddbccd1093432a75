/*
 * Lists the relative resource addresses of the application's XAML pages in the
 * "/Assembly;component/path" form, which names the assembly a page is compiled into and the folder
 * path inside it. Every property builds a new Uri on each read, so callers get distinct instances
 * and should compare them with Equals, not by reference. Most pages come from
 * Microsoft.Xbox.Sample.UI; MainPage comes from XboxApplication and four control samples from
 * Microsoft.Xbox.Sample.Controls.
 */
using System;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Holds no state, so its properties can be read from anywhere at any time without setup, and
    /// reading one has no side effects.
    /// </summary>
    public static class Pages
    {
        /// <summary>
        /// UriKind.Relative keeps the string unresolved here; renaming the folder, view file or
        /// assembly must be matched in this path by hand, since nothing checks it at compile time.
        /// </summary>
        public static Uri GoldUpsellPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/GoldUpsell/GoldUpsellView.xaml", UriKind.Relative); 
            }
        }

        /// <summary>
        /// The only page looked up in the XboxApplication assembly rather than a shared library, so
        /// moving MainPage.xaml to another assembly means editing the assembly name here.
        /// </summary>
        public static Uri MainPage
        {
            get
            {
                return new Uri("/XboxApplication;component/MainPage.xaml", UriKind.Relative);
            }
        }

        public static Uri CastPivotPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/CastPivot/CastPivotView.xaml", UriKind.Relative); 
            }
        }

        public static Uri CategoryVideosPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/CategoryVideos/CategoryVideosView.xaml", UriKind.Relative); 
            }
        }

        public static Uri MoreOverflowPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/MoreOverflow/MoreOverflowView.xaml", UriKind.Relative); 
            }
        }

        /// <summary>
        /// A separate view from LivePlayerPage below; the two paths point to different folders and
        /// must not be swapped.
        /// </summary>
        public static Uri PlayerPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/Player/PlayerView.xaml", UriKind.Relative); 
            }
        }

        public static Uri LivePlayerPage
        {
            get 
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/LivePlayer/LivePlayerView.xaml", UriKind.Relative);
            }
        }

        public static Uri ProgramPivotPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/ProgramPivot/ProgramPivotView.xaml", UriKind.Relative);
            }
        }

        public static Uri SeriesPivotPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/SeriesPivot/SeriesPivotView.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// The folder and the view file both carry the full VodLandingPage name, unlike the shorter
        /// folder names used by most other pages.
        /// </summary>
        public static Uri VodLandingPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/VodLandingPage/VodLandingPageView.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// The property name is plural, but the folder and the view file are named Bookmark in the
        /// singular.
        /// </summary>
        public static Uri BookmarksPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/Bookmark/BookmarkView.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// A sample page that, unlike the other samples, comes from the UI assembly under its
        /// SharedItemViews/Samples folder.
        /// </summary>
        public static Uri SharedItemViewSamples
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/SharedItemViews/Samples/SharedItemViewSamples.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// First of four sample pages served from the Microsoft.Xbox.Sample.Controls assembly; all
        /// of their paths sit under its Samples folder.
        /// </summary>
        public static Uri MasterPageSample
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.Controls;component/Samples/MasterPageSamples.xaml", UriKind.Relative);
            }
        }

        public static Uri TenGridSample
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.Controls;component/Samples/TenGridSamples.xaml", UriKind.Relative);
            }
        }

        public static Uri FocusSample
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.Controls;component/Samples/FocusSamples.xaml", UriKind.Relative);
            }
        }

        public static Uri QuickJumpSample
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.Controls;component/Samples/QuickJumpSamples.xaml", UriKind.Relative);
            }
        }

        public static Uri SignInPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/SignIn/SignInView.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// ErrorPrompt and ConfirmExit each sit in a folder of the same name as the view, the
        /// pattern most pages here follow.
        /// </summary>
        public static Uri ErrorPromptPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/ErrorPrompt/ErrorPromptView.xaml", UriKind.Relative);
            }
        }

        public static Uri ConfirmExitPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/ConfirmExit/ConfirmExitView.xaml", UriKind.Relative);
            }
        }

        public static Uri AuthenticationPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/Authentication/AuthenticationView.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// Shares the SignInAssociate folder with AssociateSucceededPage; that folder is distinct
        /// from the SignIn folder used by SignInPage.
        /// </summary>
        public static Uri AssociateUserPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/SignInAssociate/AssociateUserView.xaml", UriKind.Relative);
            }
        }

        public static Uri AssociateSucceededPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/SignInAssociate/AssociateSucceededView.xaml", UriKind.Relative);
            }
        }

        public static Uri EulaPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/Eula/EulaView.xaml", UriKind.Relative); 
            }
        }

        public static Uri ParentalMessagePage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/ParentalMessage/ParentalMessageView.xaml", UriKind.Relative); 
            }
        }

        public static Uri SearchPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/Search/SearchView.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// Unlike most properties here, the name has no Page suffix, though it addresses a view in
        /// the same way as the others.
        /// </summary>
        public static Uri LiveProgramGuide
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/LiveProgramGuide/LiveProgramGuideView.xaml", UriKind.Relative);
            }
        }

        public static Uri OptionSelectorPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/OptionSelector/OptionSelectorView.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// Separate from ProgramPivotPage above; the live pivot has its own LiveProgramPivot
        /// folder.
        /// </summary>
        public static Uri LiveProgramPivotPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/LiveProgramPivot/LiveProgramPivotView.xaml", UriKind.Relative);
            }
        }

        public static Uri PlaybackSettingsPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/PlaybackSettings/PlaybackSettingsView.xaml", UriKind.Relative);
            }
        }

        public static Uri UsageSettingPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/UsageSetting/UsageSettingView.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// This page and the two that follow share the SettingsViews folder; the later two sit one
        /// level deeper, under HelpDetails and ParentalControls.
        /// </summary>
        public static Uri SettingsPivotPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/SettingsViews/SettingsPivotView.xaml", UriKind.Relative);
            }
        }

        public static Uri HelpDetailsPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/SettingsViews/HelpDetails/HelpDetailsView.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// The property says FamilySettings while the folder is ParentalControls, so search by
        /// folder when locating this view.
        /// </summary>
        public static Uri FamilySettingsPage
        {
            get
            {
                return new Uri("/Microsoft.Xbox.Sample.UI;component/SettingsViews/ParentalControls/FamilySettingsView.xaml", UriKind.Relative);
            }
        }
    }
}
