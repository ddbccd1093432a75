/*
 * Assigns the localization key for an element's A button legend text.
 */
using System.Windows;

namespace Microsoft.Xbox.Samples.Video.Services.Legend
{
    public interface ILegendService
    {
        void SetAButtonTextLocalizationKey(FrameworkElement frameworkElement, string legendTextLocalizationKey);
    }
}
