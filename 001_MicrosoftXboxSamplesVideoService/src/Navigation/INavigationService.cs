/*
 * Navigation types: the back actions an item may request, the item kinds used for its legend, a
 * service that returns data passed to a page after navigation, and back behaviour for each item.
 */
using System;
using System.Windows.Navigation;

namespace Microsoft.Xbox.Samples.Video.Services.Navigation
{
    public enum BackAction
    {
        ExitApp, 
        NavigateBack, 
        NavigateHome
    }

    public enum NavigationItemType
    {
        Default,
        Endpoint,
        ModalDialog,
        Search,
        Home
    }

    public interface INavigationService
    {
        object GetPostNavigationData(NavigationContext navigationContext);
    }

    public interface IRefAppNavigationItem
    {
        BackAction BackActionValue { get; }

        NavigationItemType LegendType { get; }

        /// <summary>
        /// Action to run in place of normal back navigation.
        /// </summary>
        Action NavigateBackOverrideAction { get; }
    }
}
