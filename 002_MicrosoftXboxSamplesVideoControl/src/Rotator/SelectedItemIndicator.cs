namespace Microsoft.Xbox.Samples.Video.Controls.Rotator
{
    using GalaSoft.MvvmLight;

    /// <summary>
    /// One dot of the rotator's indicator, telling whether its item is the one shown.
    /// </summary>
    public class SelectedItemIndicator : ObservableObject
    {
        /// <summary>
        /// Whether the item is selected
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Gets or sets a value indicating whether the item is selected; a change is raised, so a
        /// template bound to it follows.
        /// </summary>
        public bool IsSelected
        {
            get { return this.isSelected; }
            set { this.Set(ref this.isSelected, value); }
        }
    }
}
