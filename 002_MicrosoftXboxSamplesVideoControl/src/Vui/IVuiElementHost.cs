using System.Collections.Generic;
using System.Windows;

namespace Microsoft.Xbox.Samples.Video.Controls.Vui
{
    /// <summary>
    /// Implemented by controls that decide which of their descendants count as active for voice
    /// commands, using the parent path and the host's index in it.
    /// </summary>
    public interface IVuiElementHost
    {
        /// <summary>
        /// Checks to see if the element is an active control on vui
        /// </summary>
        /// <param name="element">The element to check</param>
        /// <param name="parentPath">the list of dependency parents</param>
        /// <param name="iHost">index in optimized path of the element</param>
        /// <returns>True of false</returns>
        bool IsElementVuiActive(DependencyObject element, IList<DependencyObject> parentPath, int iHost);
    }
}
