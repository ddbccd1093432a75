using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Helper class to assist in querying the visual tree
    /// </summary>
    public static partial class VisualTreeQueryHelper
    {
        /// <summary>
        /// Collects every child of the given type below the control, depth-first in child order
        /// </summary>
        /// <param name="control">The control to examine the children of</param>
        /// <param name="foundObjects">The list the found controls are added to</param>
        private static void FindChildrenOfTypeImpl<T>(DependencyObject control, List<T> foundObjects)
            where T : DependencyObject
        {
            for (int childIndex = 0; childIndex < VisualTreeHelper.GetChildrenCount(control); childIndex++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(control, childIndex);
                if (child is T)
                {
                    foundObjects.Add((T)child);
                }

                FindChildrenOfTypeImpl<T>(child, foundObjects);
            }
        }
    }
}
