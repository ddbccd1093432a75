/*
 * Positions each NuiTimelineMarker child horizontally in proportion to its Time over the panel's
 * Duration, and stretches every other child over the whole panel. Duration is not set directly: it
 * is bound to the nearest QuickJumpSliderItemsControl ancestor, on the first arrange that finds
 * one. Each change of Duration runs arrange again. On Loaded, a non-null MarkerStyle is assigned
 * to the children present at that moment.
 */
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.Helpers;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Microsoft.Xbox.Samples.Video.Controls.QuickJump
{
    /// <summary>
    /// Custom Panel class designed to position each NuiTimelineMarker according
    /// to the value of the attached Time property.
    /// </summary>
    public class QuickJumpSliderPanel : Panel
    {
        #region Fields (2)

        /// <summary>
        /// Changing Duration invalidates arrange, so each marker is repositioned and its visibility
        /// recomputed.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration",
                                        typeof(TimeSpan),
                                        typeof(QuickJumpSliderPanel),
                                        new PropertyMetadata(TimeSpan.Zero, (o, e) => ((QuickJumpSliderPanel)o).InvalidateArrange()));

        /// <summary>
        /// Null by default. When set, it is applied once on Loaded and replaces each child's own
        /// Style.
        /// </summary>
        public static readonly DependencyProperty MarkerStyleProperty =
            DependencyProperty.Register("MarkerStyle",
                                        typeof(Style),
                                        typeof(QuickJumpSliderPanel),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Stays false until an ancestor has been found, so EnsureDuration searches again on each
        /// arrange until then and binds only once after that.
        /// </summary>
        private bool _isDurationBound = false;

        #endregion Fields

        #region Properties (2)

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public Style MarkerStyle
        {
            get { return (Style)GetValue(MarkerStyleProperty); }
            set { SetValue(MarkerStyleProperty, value); }
        }

        #endregion Properties

        #region Constructors (1)

        public QuickJumpSliderPanel()
        {
            Loaded += QuickJumpSliderPanel_Loaded;
        }

        #endregion Constructors

        #region Methods (6)

        // Protected Methods (4)

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The Duration read below depends on this binding; until an ancestor is found,
            // Duration stays at its zero default.
            EnsureDuration();

            double panelWidth = finalSize.Width;
            double panelHeight = finalSize.Height;

            foreach (UIElement child in Children)
            {
                 var marker = child as NuiTimelineMarker;
            
                 if (marker != null)
                 {
                    FrameworkElement fe = child as FrameworkElement;

                    // A marker takes its measured width and the full panel height; only its left
                    // edge depends on time. Example: Duration 100 s, width 500, Time 20 s gives x
                    // = 100.
                    Rect location = new Rect( ConvertTimeToPosition( marker.Time, panelWidth),
                                            0D,
                                            fe.DesiredSize.Width,
                                            panelHeight);

                    // After arranging, a marker whose span ends past Duration or starts before
                    // zero is collapsed. Example: with Duration 100 s, a marker at Time 90 s
                    // lasting 20 s ends at 110 s and is hidden.
                    fe.Arrange(location);

                    // Hide markers that fall outside the timeline.
                    fe.Visibility = marker.Time + marker.Duration > Duration
                                 || marker.Time < TimeSpan.Zero
                                    ? Visibility.Collapsed
                                    : Visibility.Visible;
                }
                else
                {
                    // Children that are not markers fill the entire panel.
                    child.Arrange(new Rect(new Point(0, 0), finalSize));
                }
            }

            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Each child is measured with the full available size, so the DesiredSize that
            // ArrangeOverride uses for marker width is up to date. The panel then reports zero
            // size and asks for no space of its own.
            UIElement child;
            // Measure child controls.
            for (int i = 0; i < Children.Count; ++i)
            {
                child = Children[i];
                child.Measure(availableSize);
            }

            // Show nothing, to be overridden by layout.
            return new Size(0, 0);
        }

        // Private Methods (2)

        /// <summary>
        /// Bind Duration from parent the first time.
        /// 
        /// The following pattern replicates
        /// ItemsControl/ItemsPresenter, where we need to be able to
        /// access via binding a sibling defined in a DataTemplate.
        /// </summary>
        private void EnsureDuration()
        {
            if (!_isDurationBound)
            {
                QuickJumpSliderItemsControl itemsControl = null;

                // The lambda keeps the visited element cast to QuickJumpSliderItemsControl and
                // returns false at the first match. If no match is found, itemsControl stays null
                // and the search is repeated on the next arrange.
                VisualTreeQueryHelper.ClimbVisualTree(this,
                                                      p =>
                                                      {
                                                          itemsControl = p as QuickJumpSliderItemsControl;
                                                          return itemsControl == null;
                                                      });
                if (itemsControl != null)
                {
                    // One-way binding to the items control's Duration. Later changes there flow in
                    // and, through the property callback, arrange the markers again.
                    var binding = new System.Windows.Data.Binding("Duration")
                    {
                        Mode = BindingMode.OneWay,
                        Source = itemsControl
                    };
                    SetBinding(DurationProperty, binding);

                    _isDurationBound = true;
                }
            }
        }

        private void QuickJumpSliderPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Setup the style for all children. This is the developer's markers.
            if (MarkerStyle != null)
            {
                // Only the children present at load time are styled, each one cast to
                // FrameworkElement.
                foreach (FrameworkElement child in Children)
                {
                    child.Style = MarkerStyle;
                }
            }
        }

        private double ConvertTimeToPosition(TimeSpan time, double panelWidth)
        {
            double position = ConvertTimeToPostion(time, Duration, panelWidth);

            return position;
        }

        /// <summary>
        /// Clamps time into 0 to duration, then scales by the panel width. Example with duration
        /// 100 s and width 500: time 150 s is clamped to 100 s and gives 500, time -5 s gives 0,
        /// time 25 s gives 125.
        /// </summary>
        private double ConvertTimeToPostion(TimeSpan time, TimeSpan duration, double panelWidth)
        {
            if (time < TimeSpan.Zero)
            {
                time = TimeSpan.Zero;
            }
            else if (time > duration)
            {
                time = duration;
            }

            double fractionOfTime = 0;
            double currentTimeInSeconds = time.TotalSeconds;
            double durationInSeconds = duration.TotalSeconds;
            // A zero or negative duration leaves the fraction at 0, so every marker sits at x = 0
            // instead of dividing by zero.
            if (durationInSeconds > double.Epsilon)
            {
                fractionOfTime = currentTimeInSeconds / durationInSeconds;
            }

            return fractionOfTime * panelWidth;
        }

        #endregion Methods
    }
}
