/*
 * Tells whether an element or any visual descendant has focus, by climbing the visual tree from
 * the focused element to the root.
 */
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    public static class FocusHelper
    {
        public static bool ContainsFocus(this FrameworkElement element)
        {
            bool containsFocus = false;
            FrameworkElement focusedElement = FocusManager.GetFocusedElement() as FrameworkElement;

            if (focusedElement != null)
            {
                focusedElement.ClimbVisualTree(e =>
                {
                    if (e == element)
                    {
                        containsFocus = true;
                        // Stops the climb at the match; otherwise it runs to the root.
                        return false;
                    }

                    return true;
                });
            }

            return containsFocus;
        }
    }
}
