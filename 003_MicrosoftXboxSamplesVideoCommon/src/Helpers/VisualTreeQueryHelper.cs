using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Helper class to assist in querying the visual tree
    /// </summary>
    public static partial class VisualTreeQueryHelper
    {
        /// <summary>
        /// Find the first child control of the given type
        /// </summary>
        /// <param name="control">The control to examine the children of</param>
        /// <returns>The found control</returns>
        public static T FindFirstChild<T>(this DependencyObject control) where T : DependencyObject
        {
            // Direct children are checked first, so a match one level down wins over a deeper
            // match under an earlier sibling.
            for (int childIndex = 0; childIndex < VisualTreeHelper.GetChildrenCount(control); childIndex++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(control, childIndex);
                if (child is T)
                {
                    return (T)child;
                }
            }

            // Only reached when no direct child matches. This pass searches depth-first, in child
            // order.
            for (int childIndex = 0; childIndex < VisualTreeHelper.GetChildrenCount(control); childIndex++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(control, childIndex);
                T recursiveFoundChild = child.FindFirstChild<T>();
                if (recursiveFoundChild != null)
                {
                    return recursiveFoundChild;
                }
            }

            return null;
        }

        /// <summary>
        /// Find a control by name using the XAML name
        /// </summary>
        /// <param name="elementToFindFrom">The element to find the XAML name off of</param>
        /// <param name="controlName">The name of the control</param>
        /// <returns>The detected framework element, or null if none is found</returns>
        public static FrameworkElement FindName(this FrameworkElement elementToFindFrom, string controlName)
        {
            // Calls the instance FindName, which takes precedence over this extension, so this
            // does not recurse.
            FrameworkElement foundControl = elementToFindFrom.FindName(controlName) as FrameworkElement;
            if (foundControl == null)
                return null;

            return foundControl;
        }

        /// <summary>
        /// Find a control from a name based off of the the given control's ancestory
        /// </summary>
        /// <param name="elementToFindNameInItsParent">The current element to search by</param>
        /// <param name="nameOfControl">The name that's to be searched for</param>
        /// <returns>The found control, null if none are found</returns>
        public static FrameworkElement FindNameFromParent(this UIElement elementToFindNameInItsParent, string nameOfControl)
        {
            // A null or empty name returns null instead of being passed on to FindName.
            if (string.IsNullOrEmpty(nameOfControl))
                return null; // cannot find with empty string of null

            // see if the passed in control is the parent
            Control parentControl = elementToFindNameInItsParent as Control;
            if (parentControl != null && parentControl.FindName(nameOfControl) != null)
                return parentControl.FindName(nameOfControl) as FrameworkElement;

            // see if we're at the top of the visual tree and there's no parent element
            if (VisualTreeHelper.GetParent(elementToFindNameInItsParent) == null)
                return null;

            // Get the parent element through the visual tree, and see if the control exists on it
            FrameworkElement parentElement = VisualTreeHelper.GetParent(elementToFindNameInItsParent) as FrameworkElement;
            // Assumes the visual parent is a FrameworkElement. A parent of any other type gives
            // null here and throws a NullReferenceException.
            if (parentElement.FindName(nameOfControl) != null)
                return parentElement.FindName(nameOfControl) as FrameworkElement;

            // if we still didn't find the parent, recursively do another search up the visual tree
            return FindNameFromParent(parentElement, nameOfControl);
        }

        /// <summary>
        /// Find a parent control of the given type within the current visual tree
        /// </summary>
        /// <param name="objectInParentTreeToSearchFor">The current element to search by</param>
        /// <returns>The found control, null if none are found</returns>
        public static T FindParentOfType<T>(DependencyObject objectInParentTreeToSearchFor)
            where T : DependencyObject
        {
            // check the object that was passed in for matching type
            if (objectInParentTreeToSearchFor is T)
                return (T)objectInParentTreeToSearchFor;

            // get the parent object
            DependencyObject parentObject = VisualTreeHelper.GetParent(objectInParentTreeToSearchFor);
            if (parentObject == null)
                return null; // got to the top of the visual tree and couldn't find any matching controls

            // Recurses once per ancestor and returns the nearest ancestor of type T, or the
            // element itself if it already matches.
            return FindParentOfType<T>(parentObject);
        }

        /// <summary>
        /// Attempts to find all controls with the given type
        /// </summary>
        /// <param name="objectInParentTreeToStartFrom">The control to start searching from</param>
        /// <returns>The found controls</returns>
        public static IEnumerable<T> FindChildrenOfType<T>(DependencyObject objectInParentTreeToStartFrom)
            where T : DependencyObject
        {
            List<T> foundObjects = new List<T>();

            // The results are filled into a list before returning, so the whole subtree is walked
            // before the caller sees anything.
            FindChildrenOfTypeImpl<T>(objectInParentTreeToStartFrom, foundObjects);

            return foundObjects;
        }

        /// <summary>
        /// Visits the element itself and then each visual parent, stopping when the callback
        /// returns false or the root is passed.
        /// </summary>
        public static void ClimbVisualTree(this DependencyObject element, Func<DependencyObject, bool> shouldContinue)
        {
            while (element != null)
            {
                if (!shouldContinue(element))
                {
                    return;
                }

                element = VisualTreeHelper.GetParent(element);
            }
        }
    }
}
