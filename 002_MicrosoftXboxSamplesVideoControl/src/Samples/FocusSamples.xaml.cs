/*
 * Sample user control whose constructor only loads its XAML markup.
 */
namespace Microsoft.Xbox.Samples.Video.Controls.Samples
{
    using System.Windows.Controls;
    public partial class FocusSamples : UserControl
    {
        public FocusSamples()
        {
            this.InitializeComponent();
        }
    }
}
