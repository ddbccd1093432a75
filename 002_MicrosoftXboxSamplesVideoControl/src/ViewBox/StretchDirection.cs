/*
 * Enumerates three stretch directions: up only, down only, or both.
 */
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Xbox.Samples.Video.Controls.ViewBox
{
    public enum StretchDirection
    {
        UpOnly,
        DownOnly,
        Both
    }
}
