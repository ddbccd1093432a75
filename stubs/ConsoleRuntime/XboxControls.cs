// Stands in for the console SDK's controls and its game pad focus and voice settings: pivots, lists, the
// Kinect timeline and its markers, thumb stick moves, and the focus and voice settings an element carries.
// Settings are kept on the element and can be read back; focus moves for real; nothing is drawn or heard.
namespace Microsoft.Xbox.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// A thumb stick of the game pad.
    /// </summary>
    public enum GamePadSide
    {
        Left,
        Right,
    }

    /// <summary>
    /// Carries a thumb stick move.
    /// </summary>
    public class GamePadThumbStickMovedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Gets or sets the stick.
        /// </summary>
        public GamePadSide Side { get; set; }

        /// <summary>
        /// Gets or sets the stick's horizontal position, from -1 (left) to 1 (right).
        /// </summary>
        public double XPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a handler has handled the move; a handled move goes no
        /// further up the tree.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// A control that pages between its items.
    /// </summary>
    public class Pivot : ItemsControl
    {
    }

    /// <summary>
    /// A list that scrolls round from its last item to its first.
    /// </summary>
    public class ContinuousList : ItemsControl
    {
    }

    /// <summary>
    /// A content control that animates from its old content to its new one.
    /// </summary>
    public class TransitioningContentControl : ContentControl
    {
    }

    /// <summary>
    /// The game pad focus settings an element carries, and moving the focus onto an element.
    /// </summary>
    public static class GamePadFocusManager
    {
        /// <summary>
        /// The name of the control inside the element that takes the focus first.
        /// </summary>
        public static readonly DependencyProperty StartFocusControlNameProperty = Attached("StartFocusControlName", typeof(string), null);

        /// <summary>
        /// The name of the control the focus moves to on Up.
        /// </summary>
        public static readonly DependencyProperty GamePadUpControlNameProperty = Attached("GamePadUpControlName", typeof(string), null);

        /// <summary>
        /// The name of the control the focus moves to on Down.
        /// </summary>
        public static readonly DependencyProperty GamePadDownControlNameProperty = Attached("GamePadDownControlName", typeof(string), null);

        /// <summary>
        /// The name of the control the focus moves to on Left.
        /// </summary>
        public static readonly DependencyProperty GamePadLeftControlNameProperty = Attached("GamePadLeftControlName", typeof(string), null);

        /// <summary>
        /// The name of the control the focus moves to on Right.
        /// </summary>
        public static readonly DependencyProperty GamePadRightControlNameProperty = Attached("GamePadRightControlName", typeof(string), null);

        /// <summary>
        /// Whether the element gives the focus back to the control inside it that had it last.
        /// </summary>
        public static readonly DependencyProperty HasFocusRetentionProperty = Attached("HasFocusRetention", typeof(bool), false);

        /// <summary>
        /// Whether the element is a top-level view for focus.
        /// </summary>
        public static readonly DependencyProperty IsTopLevelViewForFocusProperty = Attached("IsTopLevelViewForFocus", typeof(bool), false);

        /// <summary>
        /// Whether the element is the pivot the focus moves through.
        /// </summary>
        public static readonly DependencyProperty IsPivotControlProperty = Attached("IsPivotControl", typeof(bool), false);

        /// <summary>
        /// Moves the focus onto an element: the control named by its StartFocusControlName when it has
        /// one, else the element itself when it is a control, else the first visible control inside it.
        /// </summary>
        /// <param name="element">The element; null moves nothing.</param>
        /// <returns>True when a control took the focus.</returns>
        public static bool FocusOn(FrameworkElement element)
        {
            if (element == null)
            {
                return false;
            }

            Control target = null;
            string startName = GetStartFocusControlName(element);
            if (!string.IsNullOrEmpty(startName))
            {
                target = element.FindName(startName) as Control;
            }

            if (target == null)
            {
                target = FirstVisibleControl(element);
            }

            return target != null && target.Focus();
        }

        /// <summary>
        /// Sets the name of the control inside the element that takes the focus first.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The name.</param>
        public static void SetStartFocusControlName(DependencyObject element, string value)
        {
            Set(element, StartFocusControlNameProperty, value);
        }

        /// <summary>
        /// Gets the name of the control inside the element that takes the focus first.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The name, or null.</returns>
        public static string GetStartFocusControlName(DependencyObject element)
        {
            return (string)element.GetValue(StartFocusControlNameProperty);
        }

        /// <summary>
        /// Sets the name of the control the focus moves to on Up.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The name.</param>
        public static void SetGamePadUpControlName(DependencyObject element, string value)
        {
            Set(element, GamePadUpControlNameProperty, value);
        }

        /// <summary>
        /// Gets the name of the control the focus moves to on Up.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The name, or null.</returns>
        public static string GetGamePadUpControlName(DependencyObject element)
        {
            return (string)element.GetValue(GamePadUpControlNameProperty);
        }

        /// <summary>
        /// Sets the name of the control the focus moves to on Down.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The name.</param>
        public static void SetGamePadDownControlName(DependencyObject element, string value)
        {
            Set(element, GamePadDownControlNameProperty, value);
        }

        /// <summary>
        /// Gets the name of the control the focus moves to on Down.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The name, or null.</returns>
        public static string GetGamePadDownControlName(DependencyObject element)
        {
            return (string)element.GetValue(GamePadDownControlNameProperty);
        }

        /// <summary>
        /// Sets the name of the control the focus moves to on Left.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The name.</param>
        public static void SetGamePadLeftControlName(DependencyObject element, string value)
        {
            Set(element, GamePadLeftControlNameProperty, value);
        }

        /// <summary>
        /// Gets the name of the control the focus moves to on Left.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The name, or null.</returns>
        public static string GetGamePadLeftControlName(DependencyObject element)
        {
            return (string)element.GetValue(GamePadLeftControlNameProperty);
        }

        /// <summary>
        /// Sets the name of the control the focus moves to on Right.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The name.</param>
        public static void SetGamePadRightControlName(DependencyObject element, string value)
        {
            Set(element, GamePadRightControlNameProperty, value);
        }

        /// <summary>
        /// Gets the name of the control the focus moves to on Right.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The name, or null.</returns>
        public static string GetGamePadRightControlName(DependencyObject element)
        {
            return (string)element.GetValue(GamePadRightControlNameProperty);
        }

        /// <summary>
        /// Sets whether the element gives the focus back to the control inside it that had it last.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The setting.</param>
        public static void SetHasFocusRetention(DependencyObject element, bool value)
        {
            Set(element, HasFocusRetentionProperty, value);
        }

        /// <summary>
        /// Gets whether the element gives the focus back to the control inside it that had it last.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The setting.</returns>
        public static bool GetHasFocusRetention(DependencyObject element)
        {
            return (bool)element.GetValue(HasFocusRetentionProperty);
        }

        /// <summary>
        /// Sets whether the element is a top-level view for focus.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The setting.</param>
        public static void SetIsTopLevelViewForFocus(DependencyObject element, bool value)
        {
            Set(element, IsTopLevelViewForFocusProperty, value);
        }

        /// <summary>
        /// Gets whether the element is a top-level view for focus.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The setting.</returns>
        public static bool GetIsTopLevelViewForFocus(DependencyObject element)
        {
            return (bool)element.GetValue(IsTopLevelViewForFocusProperty);
        }

        /// <summary>
        /// Sets whether the element is the pivot the focus moves through.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The setting.</param>
        public static void SetIsPivotControl(DependencyObject element, bool value)
        {
            Set(element, IsPivotControlProperty, value);
        }

        /// <summary>
        /// Gets whether the element is the pivot the focus moves through.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The setting.</returns>
        public static bool GetIsPivotControl(DependencyObject element)
        {
            return (bool)element.GetValue(IsPivotControlProperty);
        }

        internal static DependencyProperty Attached(string name, Type type, object defaultValue)
        {
            return DependencyProperty.RegisterAttached(name, type, typeof(GamePadFocusManager), new PropertyMetadata(defaultValue));
        }

        internal static void Set(DependencyObject element, DependencyProperty property, object value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element", "There is no element to set " + property.Name + " on.");
            }

            element.SetValue(property, value);
        }

        private static Control FirstVisibleControl(DependencyObject element)
        {
            UIElement uiElement = element as UIElement;
            if (uiElement == null || uiElement.Visibility != Visibility.Visible)
            {
                return null;
            }

            Control control = element as Control;
            if (control != null)
            {
                return control;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Control found = FirstVisibleControl(VisualTreeHelper.GetChild(element, i));
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Marks grids whose cells the game pad focus moves between.
    /// </summary>
    public static class GridFocusHelper
    {
        /// <summary>
        /// Whether the grid is a focus target.
        /// </summary>
        public static readonly DependencyProperty IsFocusTargetProperty =
            DependencyProperty.RegisterAttached("IsFocusTarget", typeof(bool), typeof(GridFocusHelper), new PropertyMetadata(false));

        /// <summary>
        /// Sets whether the grid is a focus target.
        /// </summary>
        /// <param name="element">The grid.</param>
        /// <param name="value">The setting.</param>
        public static void SetIsFocusTarget(Grid element, bool value)
        {
            GamePadFocusManager.Set(element, IsFocusTargetProperty, value);
        }

        /// <summary>
        /// Gets whether the grid is a focus target.
        /// </summary>
        /// <param name="element">The grid.</param>
        /// <returns>The setting.</returns>
        public static bool GetIsFocusTarget(Grid element)
        {
            return (bool)element.GetValue(IsFocusTargetProperty);
        }
    }

    /// <summary>
    /// The voice settings an element carries.
    /// </summary>
    public static class VuiManager
    {
        /// <summary>
        /// Whether a continuous list's items can be spoken.
        /// </summary>
        public static readonly DependencyProperty IsContinuousListVuiEnabledProperty =
            DependencyProperty.RegisterAttached("IsContinuousListVuiEnabled", typeof(bool), typeof(VuiManager), new PropertyMetadata(false));

        /// <summary>
        /// Whether a pivot's pages can be spoken.
        /// </summary>
        public static readonly DependencyProperty IsPivotVuiEnabledProperty =
            DependencyProperty.RegisterAttached("IsPivotVuiEnabled", typeof(bool), typeof(VuiManager), new PropertyMetadata(false));

        /// <summary>
        /// Whether the voice bar tells apart elements that have the same phrase.
        /// </summary>
        public static readonly DependencyProperty IsDisambiguationEnabledProperty =
            DependencyProperty.RegisterAttached("IsDisambiguationEnabled", typeof(bool), typeof(VuiManager), new PropertyMetadata(false));

        /// <summary>
        /// The phrase that selects the element.
        /// </summary>
        public static readonly DependencyProperty VuiValueProperty =
            DependencyProperty.RegisterAttached("VuiValue", typeof(string), typeof(VuiManager), new PropertyMetadata(null));

        /// <summary>
        /// Sets whether a continuous list's items can be spoken.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The setting.</param>
        public static void SetIsContinuousListVuiEnabled(DependencyObject element, bool value)
        {
            GamePadFocusManager.Set(element, IsContinuousListVuiEnabledProperty, value);
        }

        /// <summary>
        /// Gets whether a continuous list's items can be spoken.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The setting.</returns>
        public static bool GetIsContinuousListVuiEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(IsContinuousListVuiEnabledProperty);
        }

        /// <summary>
        /// Sets whether a pivot's pages can be spoken.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The setting.</param>
        public static void SetIsPivotVuiEnabled(DependencyObject element, bool value)
        {
            GamePadFocusManager.Set(element, IsPivotVuiEnabledProperty, value);
        }

        /// <summary>
        /// Gets whether a pivot's pages can be spoken.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The setting.</returns>
        public static bool GetIsPivotVuiEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(IsPivotVuiEnabledProperty);
        }

        /// <summary>
        /// Sets whether the voice bar tells apart elements that have the same phrase.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The setting.</param>
        public static void SetIsDisambiguationEnabled(DependencyObject element, bool value)
        {
            GamePadFocusManager.Set(element, IsDisambiguationEnabledProperty, value);
        }

        /// <summary>
        /// Gets whether the voice bar tells apart elements that have the same phrase.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The setting.</returns>
        public static bool GetIsDisambiguationEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(IsDisambiguationEnabledProperty);
        }

        /// <summary>
        /// Sets the phrase that selects the element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The phrase.</param>
        public static void SetVuiValue(DependencyObject element, string value)
        {
            GamePadFocusManager.Set(element, VuiValueProperty, value);
        }

        /// <summary>
        /// Gets the phrase that selects the element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The phrase, or null.</returns>
        public static string GetVuiValue(DependencyObject element)
        {
            return (string)element.GetValue(VuiValueProperty);
        }

        /// <summary>
        /// Tells whether an object is in part of an element's parent path (the element first, then its
        /// parents outwards): from the start index up to, not including, the end index.
        /// </summary>
        /// <param name="parentPath">The parent path.</param>
        /// <param name="value">The object looked for.</param>
        /// <param name="startIndex">The first index looked at.</param>
        /// <param name="endIndex">The index the search stops before (a host's own index in the path).</param>
        /// <returns>True when the object is in that part of the path.</returns>
        public static bool ParentPathContainsObject(IList<DependencyObject> parentPath, DependencyObject value, int startIndex, int endIndex)
        {
            if (parentPath == null || value == null)
            {
                return false;
            }

            int end = Math.Min(endIndex, parentPath.Count);
            for (int i = Math.Max(0, startIndex); i < end; i++)
            {
                if (object.ReferenceEquals(parentPath[i], value))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Carries the position a timeline is scrubbed to.
    /// </summary>
    public class ScrubbingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrubbingEventArgs"/> class.
        /// </summary>
        /// <param name="position">The position.</param>
        public ScrubbingEventArgs(TimeSpan position)
        {
            this.Position = position;
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        public TimeSpan Position { get; private set; }
    }

    /// <summary>
    /// Carries the position a timeline was scrubbed to when the scrub ended.
    /// </summary>
    public class ScrubbingCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrubbingCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="position">The position.</param>
        public ScrubbingCompletedEventArgs(TimeSpan position)
        {
            this.Position = position;
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        public TimeSpan Position { get; private set; }
    }

    /// <summary>
    /// A mark on a timeline: a time and how long it lasts.
    /// </summary>
    public class NuiTimelineMarker : Control
    {
        /// <summary>
        /// The Time property.
        /// </summary>
        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register("Time", typeof(TimeSpan), typeof(NuiTimelineMarker), new PropertyMetadata(TimeSpan.Zero));

        /// <summary>
        /// The Duration property.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(NuiTimelineMarker), new PropertyMetadata(TimeSpan.Zero));

        /// <summary>
        /// Gets or sets the time it marks.
        /// </summary>
        public TimeSpan Time
        {
            get { return (TimeSpan)this.GetValue(TimeProperty); }
            set { this.SetValue(TimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets how long it lasts.
        /// </summary>
        public TimeSpan Duration
        {
            get { return (TimeSpan)this.GetValue(DurationProperty); }
            set { this.SetValue(DurationProperty, value); }
        }
    }

    /// <summary>
    /// The Kinect timeline the user scrubs along with a hand: a duration, its markers and the position
    /// scrubbed to.
    /// </summary>
    public class NuiTimeline : Control
    {
        /// <summary>
        /// The Duration property.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(NuiTimeline), new PropertyMetadata(TimeSpan.Zero));

        /// <summary>
        /// The Markers property.
        /// </summary>
        public static readonly DependencyProperty MarkersProperty =
            DependencyProperty.Register("Markers", typeof(ObservableCollection<NuiTimelineMarker>), typeof(NuiTimeline), new PropertyMetadata(null));

        /// <summary>
        /// The Position property.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(TimeSpan), typeof(NuiTimeline), new PropertyMetadata(TimeSpan.Zero));

        /// <summary>
        /// The IsScrubbing property.
        /// </summary>
        public static readonly DependencyProperty IsScrubbingProperty =
            DependencyProperty.Register("IsScrubbing", typeof(bool), typeof(NuiTimeline), new PropertyMetadata(false));

        /// <summary>
        /// The TimelineBaseWidth property.
        /// </summary>
        public static readonly DependencyProperty TimelineBaseWidthProperty =
            DependencyProperty.Register("TimelineBaseWidth", typeof(double), typeof(NuiTimeline), new PropertyMetadata(0.0));

        /// <summary>
        /// Initializes a new instance of the <see cref="NuiTimeline"/> class, with no markers.
        /// </summary>
        public NuiTimeline()
        {
            this.Markers = new ObservableCollection<NuiTimelineMarker>();
        }

        /// <summary>
        /// Raised as the user scrubs to a new position.
        /// </summary>
        public event EventHandler<ScrubbingEventArgs> Scrubbing;

        /// <summary>
        /// Raised when the user starts scrubbing.
        /// </summary>
        public event EventHandler<ScrubbingEventArgs> ScrubbingStarted;

        /// <summary>
        /// Raised when the user lets go of the timeline.
        /// </summary>
        public event EventHandler<ScrubbingCompletedEventArgs> ScrubbingCompleted;

        /// <summary>
        /// Gets or sets the length of the timeline.
        /// </summary>
        public TimeSpan Duration
        {
            get { return (TimeSpan)this.GetValue(DurationProperty); }
            set { this.SetValue(DurationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the markers.
        /// </summary>
        public ObservableCollection<NuiTimelineMarker> Markers
        {
            get { return (ObservableCollection<NuiTimelineMarker>)this.GetValue(MarkersProperty); }
            set { this.SetValue(MarkersProperty, value); }
        }

        /// <summary>
        /// Gets the position last scrubbed to.
        /// </summary>
        public TimeSpan Position
        {
            get { return (TimeSpan)this.GetValue(PositionProperty); }
            private set { this.SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the user is scrubbing.
        /// </summary>
        public bool IsScrubbing
        {
            get { return (bool)this.GetValue(IsScrubbingProperty); }
            private set { this.SetValue(IsScrubbingProperty, value); }
        }

        /// <summary>
        /// Gets the width of the timeline's base: the width it was last arranged at.
        /// </summary>
        public double TimelineBaseWidth
        {
            get { return (double)this.GetValue(TimelineBaseWidthProperty); }
            private set { this.SetValue(TimelineBaseWidthProperty, value); }
        }

        /// <summary>
        /// Starts a scrub at a position, as the console does when the user grabs the timeline.
        /// </summary>
        /// <param name="position">The position; it is kept within the duration.</param>
        public void StartScrubbing(TimeSpan position)
        {
            if (this.IsScrubbing)
            {
                throw new InvalidOperationException("The timeline is being scrubbed already.");
            }

            this.Position = this.Clamp(position);
            this.IsScrubbing = true;
            EventHandler<ScrubbingEventArgs> handler = this.ScrubbingStarted;
            if (handler != null)
            {
                handler(this, new ScrubbingEventArgs(this.Position));
            }
        }

        /// <summary>
        /// Moves a scrub to a position, as the console does when the user moves the hand holding the
        /// timeline.
        /// </summary>
        /// <param name="position">The position; it is kept within the duration.</param>
        public void ScrubTo(TimeSpan position)
        {
            if (!this.IsScrubbing)
            {
                throw new InvalidOperationException("The timeline is not being scrubbed.");
            }

            this.Position = this.Clamp(position);
            EventHandler<ScrubbingEventArgs> handler = this.Scrubbing;
            if (handler != null)
            {
                handler(this, new ScrubbingEventArgs(this.Position));
            }
        }

        /// <summary>
        /// Ends a scrub at the position last scrubbed to, as the console does when the user lets go.
        /// </summary>
        public void CompleteScrubbing()
        {
            if (!this.IsScrubbing)
            {
                throw new InvalidOperationException("The timeline is not being scrubbed.");
            }

            this.IsScrubbing = false;
            EventHandler<ScrubbingCompletedEventArgs> handler = this.ScrubbingCompleted;
            if (handler != null)
            {
                handler(this, new ScrubbingCompletedEventArgs(this.Position));
            }
        }

        /// <summary>
        /// Takes the size given and keeps its width as the width of the timeline's base.
        /// </summary>
        /// <param name="finalSize">The size given.</param>
        /// <returns>The size taken.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            this.TimelineBaseWidth = finalSize.Width;
            return finalSize;
        }

        private TimeSpan Clamp(TimeSpan position)
        {
            return position < TimeSpan.Zero ? TimeSpan.Zero : position > this.Duration ? this.Duration : position;
        }
    }
}
