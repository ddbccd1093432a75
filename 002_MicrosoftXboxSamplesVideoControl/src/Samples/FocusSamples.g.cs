namespace Microsoft.Xbox.Samples.Video.Controls.Samples
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The half of FocusSamples that the XAML build generates: it loads FocusSamples.xaml through the
    /// runtime and keeps its named elements.
    /// </summary>
    public partial class FocusSamples : UserControl
    {
        internal Grid LayoutRoot;

        internal Button btnTopLeft;

        internal Button Button0_1;

        internal Button btnTopRight;

        internal Button Button1_1;

        internal Button btnBottomLeft;

        internal Button btnBottomRight;

        private bool contentLoaded;

        /// <summary>
        /// Loads the XAML of this control.
        /// </summary>
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }

            this.contentLoaded = true;
            Application.LoadComponent(this, new Uri("/Microsoft.Xbox.Sample.Controls;component/Samples/FocusSamples.xaml", UriKind.Relative));
            this.LayoutRoot = (Grid)this.FindName("LayoutRoot");
            this.btnTopLeft = (Button)this.FindName("btnTopLeft");
            this.Button0_1 = (Button)this.FindName("Button0_1");
            this.btnTopRight = (Button)this.FindName("btnTopRight");
            this.Button1_1 = (Button)this.FindName("Button1_1");
            this.btnBottomLeft = (Button)this.FindName("btnBottomLeft");
            this.btnBottomRight = (Button)this.FindName("btnBottomRight");
        }
    }
}
