/*
 * Declares an items control whose only added state is a Duration dependency property, and a plain
 * enumeration of aspect-ratio categories; neither holds further logic.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Xbox.Samples.Video.Controls.QuickJump
{
    public class QuickJumpSliderItemsControl : ItemsControl
    {
        public QuickJumpSliderItemsControl() 
            : base()
        { }

        /// <summary>
        /// Registered with TimeSpan.Zero as its default, so Duration reads zero until something
        /// sets it.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(QuickJumpSliderItemsControl), 
            new PropertyMetadata(TimeSpan.Zero));

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }
    }

    public enum AspectRatio
    {
        SixteenByNine,
        FourByThree,
        Other,
        Unknown,
    }
}
