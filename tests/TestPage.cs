using System;
using System.Windows;
using Microsoft.Xbox.Samples.Video.Services.Navigation;

namespace Microsoft.Xbox.Samples.Video.Tests
{
    /// <summary>
    /// A page as the absent UI project's pages are: the frame loads it by its address, and it tells
    /// the services how Back and the legend behave on it. A test sets what the next one will say.
    /// </summary>
    public class TestPage : FrameworkElement, IRefAppNavigationItem
    {
        public static readonly Uri Address = new Uri("/Microsoft.Xbox.Samples.Video.Tests;component/TestPage.xaml", UriKind.Relative);

        public static BackAction NextBackAction = BackAction.NavigateBack;

        public static NavigationItemType NextLegendType = NavigationItemType.Default;

        public static Action NextOverride;

        public BackAction BackActionValue { get; } = NextBackAction;

        public NavigationItemType LegendType { get; } = NextLegendType;

        public Action NavigateBackOverrideAction { get; } = NextOverride;

        /// <summary>
        /// Sets what the next page says, and returns its address.
        /// </summary>
        public static Uri Saying(BackAction back, NavigationItemType legend = NavigationItemType.Default, Action backOverride = null)
        {
            NextBackAction = back;
            NextLegendType = legend;
            NextOverride = backOverride;
            return Address;
        }
    }
}
