/*
 * Wraps a templated NuiTimeline as a quick jump control. Its dependency properties hold the
 * duration and the marker collections, which are copied onto the timeline and onto three optional
 * ItemsControl parts of the template. The template must contain PART_NuiTimeline. Once that part
 * is found, the timeline's TimelineBaseWidth and IsScrubbing flow back through one-way bindings,
 * and its three scrubbing events are raised again from this control. State is pushed in
 * UpdateQuickJumpSliderLayout, which runs when the template is applied, on Loaded and whenever a
 * marker collection is replaced. IsScrubbing switches the ZoomStates visual state between ZoomedIn
 * and ZoomedOut.
 */
using Microsoft.Xbox.Controls;

using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Microsoft.Xbox.Samples.Video.Controls.QuickJump
{
    /// <summary>
    /// Quick jump slider inspired from the NUI aka Xbox UX quick jump slider.
    /// </summary>
    [TemplatePart(Name = PART_NuiTimeline, Type = typeof(NuiTimeline))]
    [TemplatePart(Name = PART_TextMarkers, Type = typeof(ItemsControl))]
    [TemplatePart(Name = PART_FavoriteMarkers, Type = typeof(ItemsControl))]
    [TemplatePart(Name = PART_AggregateFavoriteMarkers, Type = typeof(ItemsControl))]
    [TemplateVisualState(GroupName = STATES_ZoomStates, Name = STATE_ZoomedIn)]
    [TemplateVisualState(GroupName = STATES_ZoomStates, Name = STATE_ZoomedOut)]
    public class QuickJumpSlider : Control
    {
        #region Fields (15)

        /// <summary>
        /// Typed object, so a string or an element can be assigned alike; null by default, with no
        /// change callback.
        /// </summary>
        public static readonly DependencyProperty RangeLabelStartProperty =
            DependencyProperty.Register("RangeLabelStart",
                                        typeof(object),
                                        typeof(QuickJumpSlider),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty RangeLabelEndProperty =
            DependencyProperty.Register("RangeLabelEnd",
                                        typeof(object),
                                        typeof(QuickJumpSlider),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Also typed object with no change callback, so assigning it causes no work in this class.
        /// </summary>
        public static readonly DependencyProperty ThumbLabelProperty =
                                 DependencyProperty.Register("ThumbLabel",
                                                             typeof(object),
                                                             typeof(QuickJumpSlider),
                                                             new PropertyMetadata(null));

        /// <summary>
        /// Defaults to TimeSpan.Zero and has no change callback.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position",
                                        typeof(TimeSpan),
                                        typeof(QuickJumpSlider),
                                        new PropertyMetadata(TimeSpan.Zero));

        /// <summary>
        /// Defaults to zero. OnDurationPropertyChanged forwards each change to the timeline at
        /// once, and UpdateQuickJumpSliderLayout copies it again whenever state is resynchronised.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration",
                                        typeof(TimeSpan),
                                        typeof(QuickJumpSlider),
                                        new PropertyMetadata(TimeSpan.Zero, OnDurationPropertyChanged));

        /// <summary>
        /// Filled by the one-way binding to the timeline's TimelineBaseWidth that OnApplyTemplate
        /// sets up, so it stays 0.0 until the template has been applied.
        /// </summary>
        public static readonly DependencyProperty BaseWidthProperty =
            DependencyProperty.Register("BaseWidth",
                                        typeof(double),
                                        typeof(QuickJumpSlider),
                                        new PropertyMetadata((double)0.0));

        /// <summary>
        /// Filled by a one-way binding to the timeline's IsScrubbing. Its callback changes the
        /// visual state, so zooming follows the timeline without any event handler.
        /// </summary>
        public static readonly DependencyProperty IsScrubbingProperty =
            DependencyProperty.Register("IsScrubbing",
                                        typeof(bool),
                                        typeof(QuickJumpSlider),
                                        new PropertyMetadata(false, OnIsScrubbingChanged));

        /// <summary>
        /// Each slider is given its own collection in its constructor, so markers added on one
        /// slider show only on that slider.
        /// </summary>
        public static readonly DependencyProperty SegmentMarkersProperty =
            DependencyProperty.Register("SegmentMarkers",
                                        typeof(ObservableCollection<NuiTimelineMarker>),
                                        typeof(QuickJumpSlider),
                                        new PropertyMetadata(null,
                                                             OnSegmentMarkersPropertyChanged));

        /// <summary>
        /// Replacing this collection resets the ItemsSource of PART_TextMarkers. Unlike
        /// SegmentMarkers it starts as null, so that part shows no items until a collection is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty TextMarkersProperty =
            DependencyProperty.Register("TextMarkers",
                                        typeof(ObservableCollection<NuiTimelineMarker>),
                                        typeof(QuickJumpSlider),
                                        new PropertyMetadata(null,
                                                             OnTextMarkersChanged));

        /// <summary>
        /// Same pattern as TextMarkers, feeding PART_FavoriteMarkers; null until a collection is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty FavoriteMarkersProperty =
            DependencyProperty.Register("FavoriteMarkers",
                                        typeof(ObservableCollection<NuiTimelineMarker>),
                                        typeof(QuickJumpSlider),
                                        new PropertyMetadata(null,
                                                             OnFavoriteMarkersChanged));

        /// <summary>
        /// Same pattern again, feeding PART_AggregateFavoriteMarkers; null until a collection is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty AggregateFavoriteMarkersProperty =
            DependencyProperty.Register("AggregateFavoriteMarkers",
                                        typeof(ObservableCollection<NuiTimelineMarker>),
                                        typeof(QuickJumpSlider),
                                        new PropertyMetadata(null,
                                                             OnAggregateFavoriteMarkersChanged));

        /// <summary>
        /// Required part: OnApplyTemplate throws if the template has no element of this name that
        /// is a NuiTimeline.
        /// </summary>
        private const string PART_NuiTimeline = "PART_NuiTimeline";

        /// <summary>
        /// Optional parts: when one is absent or of another type, its field stays null and its
        /// collection is simply not shown.
        /// </summary>
        private const string PART_TextMarkers = "PART_TextMarkers";

        private const string PART_FavoriteMarkers = "PART_FavoriteMarkers";

        private const string PART_AggregateFavoriteMarkers = "PART_AggregateFavoriteMarkers";

        /// <summary>
        /// UpdateVisualState chooses between the ZoomedIn and ZoomedOut states of this group from
        /// IsScrubbing.
        /// </summary>
        private const string STATES_ZoomStates = "ZoomStates";

        private const string STATE_ZoomedIn = "ZoomedIn";

        private const string STATE_ZoomedOut = "ZoomedOut";

        /// <summary>
        /// Set once in OnApplyTemplate and never replaced. It is null until then, and each method
        /// that pushes state to it checks that first.
        /// </summary>
        private NuiTimeline _nuiTimeline;

        /// <summary>
        /// Looked up again on every template application, so this field and the two below may be
        /// null.
        /// </summary>
        private ItemsControl _textMarkers;

        private ItemsControl _favoriteMarkers;

        private ItemsControl _aggregateFavoriteMarkers;

        #endregion Fields

        #region Properties (11)

        // Public Properties (10)

        public object RangeLabelStart
        {
            get { return GetValue(RangeLabelStartProperty); }
            set { SetValue(RangeLabelStartProperty, value); }
        }

        public object RangeLabelEnd
        {
            get { return GetValue(RangeLabelEndProperty); }
            set { SetValue(RangeLabelEndProperty, value); }
        }

        public object ThumbLabel
        {
            get { return GetValue(ThumbLabelProperty); }
            set { SetValue(ThumbLabelProperty, value); }
        }

        public TimeSpan Position
        {
            get { return (TimeSpan)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }
        
        /// <summary>
        /// The static callback gets back the instance by a cast; the null check guards that cast.
        /// </summary>
        private static void OnDurationPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            QuickJumpSlider instance = o as QuickJumpSlider;
            if (null != instance)
            {
                instance.DoDurationPropertyChange(e.OldValue, e.NewValue);
            }
        }

        /// <summary>
        /// Only the new value is used. A change made before the template is applied is not lost,
        /// because UpdateQuickJumpSliderLayout copies Duration again once the timeline exists.
        /// </summary>
        private void DoDurationPropertyChange(object oldValue, object newValue)
        {
            if (_nuiTimeline != null)
            {
                _nuiTimeline.Duration = (TimeSpan)newValue;
            }
        }

        public double BaseWidth
        {
            get { return (double)GetValue(BaseWidthProperty); }
            set { SetValue(BaseWidthProperty, value); }
        }

        public bool IsScrubbing
        {
            get { return (bool)GetValue(IsScrubbingProperty); }
            // The setter is private; the value normally arrives through the binding set up in
            // OnApplyTemplate.
            private set { SetValue(IsScrubbingProperty, value); }
        }

        /// <summary>
        /// Example: the timeline starts scrubbing, the binding sets true and the control moves to
        /// ZoomedIn with transitions; when scrubbing ends it moves back to ZoomedOut.
        /// </summary>
        private static void OnIsScrubbingChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            QuickJumpSlider instance = o as QuickJumpSlider;
            if (null != instance)
            {
                instance.UpdateVisualState(true);
            }
        }

        public ObservableCollection<NuiTimelineMarker> SegmentMarkers
        {
            get { return (ObservableCollection<NuiTimelineMarker>)GetValue(SegmentMarkersProperty); }
            set { SetValue(SegmentMarkersProperty, value); }
        }

        /// <summary>
        /// Runs only when the collection instance is replaced, not when items are added to or
        /// removed from the same collection. It resynchronises the whole layout, not just the
        /// segment markers.
        /// </summary>
        private static void OnSegmentMarkersPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            QuickJumpSlider instance = o as QuickJumpSlider;
            if (null != instance)
            {
                instance.UpdateQuickJumpSliderLayout();
            }
        }

        public ObservableCollection<NuiTimelineMarker> TextMarkers
        {
            get { return (ObservableCollection<NuiTimelineMarker>)GetValue(TextMarkersProperty); }
            set { SetValue(TextMarkersProperty, value); }
        }

        private static void OnTextMarkersChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            QuickJumpSlider instance = o as QuickJumpSlider;
            if (null != instance)
            {
                instance.UpdateQuickJumpSliderLayout();
            }
        }

        public ObservableCollection<NuiTimelineMarker> FavoriteMarkers
        {
            get { return (ObservableCollection<NuiTimelineMarker>)GetValue(FavoriteMarkersProperty); }
            set { SetValue(FavoriteMarkersProperty, value); }
        }

        private static void OnFavoriteMarkersChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            QuickJumpSlider instance = o as QuickJumpSlider;
            if (null != instance)
            {
                instance.UpdateQuickJumpSliderLayout();
            }
        }

        public ObservableCollection<NuiTimelineMarker> AggregateFavoriteMarkers
        {
            get { return (ObservableCollection<NuiTimelineMarker>)GetValue(AggregateFavoriteMarkersProperty); }
            set { SetValue(AggregateFavoriteMarkersProperty, value); }
        }

        private static void OnAggregateFavoriteMarkersChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            QuickJumpSlider instance = o as QuickJumpSlider;
            if (null != instance)
            {
                instance.UpdateQuickJumpSliderLayout();
            }
        }

        #endregion Properties

        #region Events and delegates (3)

        /// <summary>
        /// Each of the three scrubbing events is raised with the same argument object the timeline
        /// produced, with this slider as sender.
        /// </summary>
        public event EventHandler<ScrubbingEventArgs> Scrubbing;

        protected virtual void OnScrubbing(ScrubbingEventArgs e)
        {
            // Copying the delegate before the null check means a handler removed between the check
            // and the call cannot cause a null reference.
            EventHandler<ScrubbingEventArgs> handler = Scrubbing;
            if (null != handler)
                handler(this, e);
        }

        public event EventHandler<ScrubbingEventArgs> ScrubbingStarted;

        protected virtual void OnScrubbingStarted(ScrubbingEventArgs e)
        {
            EventHandler<ScrubbingEventArgs> handler = ScrubbingStarted;
            if (null != handler)
                handler(this, e);
        }

        public event EventHandler<ScrubbingCompletedEventArgs> ScrubbingCompleted;

        protected virtual void OnScrubbingCompleted(ScrubbingCompletedEventArgs e)
        {
            EventHandler<ScrubbingCompletedEventArgs> handler = ScrubbingCompleted;
            if (null != handler)
                handler(this, e);
        }

        #endregion Events and delegates


        #region Constructors (1)

        /// <summary>
        /// DefaultStyleKey selects this type's default style and template. SegmentMarkers gets a
        /// fresh collection per instance while the other marker collections start null. Loaded is
        /// hooked so state is pushed once the control is loaded, whether or not the template was
        /// applied earlier.
        /// </summary>
        public QuickJumpSlider()
        {
            DefaultStyleKey = typeof(QuickJumpSlider);
            SegmentMarkers = new ObservableCollection<NuiTimelineMarker>();
            Loaded += QuickJumpSlider_Loaded;
        }

        #endregion Constructors

        #region Methods (11)

        // Public Methods (1)

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The guard makes the timeline lookup, both bindings and the three event subscriptions
            // happen once per instance. A later template application keeps the first timeline and
            // does not subscribe twice.
            if(null == _nuiTimeline)
            {
                _nuiTimeline = GetTemplateChild(PART_NuiTimeline) as NuiTimeline;
                if (null == _nuiTimeline)
                {
                    // A missing or wrongly typed timeline part stops template application with an
                    // exception.
                    throw new ArgumentNullException(PART_NuiTimeline + " is not found!");
                }

                // BaseWidth mirrors the timeline's TimelineBaseWidth one way; writes to BaseWidth
                // are not sent back.
                this.SetBinding(BaseWidthProperty, new System.Windows.Data.Binding()
                {
                    Path = new PropertyPath("TimelineBaseWidth"),
                    Source = _nuiTimeline,
                    Mode = BindingMode.OneWay
                });
                this.SetBinding(IsScrubbingProperty, new System.Windows.Data.Binding()
                {
                    Path = new PropertyPath("IsScrubbing"),
                    Source = _nuiTimeline,
                    Mode = BindingMode.OneWay
                });

                // Each subscription forwards to the matching On method, which raises this
                // control's own event.
                _nuiTimeline.Scrubbing += _nuiTimeline_Scrubbing;
                _nuiTimeline.ScrubbingStarted += _nuiTimeline_ScrubbingStarted;
                _nuiTimeline.ScrubbingCompleted += _nuiTimeline_ScrubbingCompleted;
            }

            // These optional parts are fetched again each time, so the parts of a new template
            // replace the previous ones; any of them may be null.
            _textMarkers = GetTemplateChild(PART_TextMarkers) as ItemsControl;
            _favoriteMarkers = GetTemplateChild(PART_FavoriteMarkers) as ItemsControl;
            _aggregateFavoriteMarkers = GetTemplateChild(PART_AggregateFavoriteMarkers) as ItemsControl;

            // Pushes current values into the newly found parts, then moves to the state that
            // matches IsScrubbing without animation.
            UpdateQuickJumpSliderLayout();
            UpdateVisualState(false);
        }

        // Private Methods (10)

        private void QuickJumpSlider_Loaded(object sender, RoutedEventArgs e)
        {
            // ApplyTemplate makes sure the template and its parts exist before state is pushed. If
            // the template was already applied, the next call still resynchronises current values.
            ApplyTemplate();
            UpdateQuickJumpSliderLayout();
        }

        private void UpdateQuickJumpSliderLayout()
        {
            // Nothing is pushed before the timeline exists. Because OnApplyTemplate throws when
            // the timeline is missing, the optional parts are only filled once it has been found.
            if (_nuiTimeline != null)
            {
                _nuiTimeline.Duration = Duration;
                _nuiTimeline.Markers = SegmentMarkers;
                if (_textMarkers != null)
                {
                    // Each ItemsSource is replaced on every call, including with null when the
                    // matching collection is unset, which clears that part.
                    _textMarkers.ItemsSource = TextMarkers;
                }
                if (_favoriteMarkers != null)
                {
                    _favoriteMarkers.ItemsSource = FavoriteMarkers;
                }
                if (_aggregateFavoriteMarkers != null)
                {
                    _aggregateFavoriteMarkers.ItemsSource = AggregateFavoriteMarkers;
                }
            }
        }

        /// <summary>
        /// These handlers only forward, so subscribers to the slider's events get the timeline's
        /// arguments unchanged.
        /// </summary>
        private void _nuiTimeline_Scrubbing(object sender, ScrubbingEventArgs e)
        {
            OnScrubbing(e);
        }

        private void _nuiTimeline_ScrubbingStarted(object sender, ScrubbingEventArgs e)
        {
            OnScrubbingStarted(e);
        }

        private void _nuiTimeline_ScrubbingCompleted(object sender, ScrubbingCompletedEventArgs e)
        {
            OnScrubbingCompleted(e);
        }

        /// <summary>
        /// useTransitions is false when the template is applied and true for changes that come from
        /// the IsScrubbing callback.
        /// </summary>
        private void UpdateVisualState(bool useTransitions)
        {
            VisualStateManager.GoToState(this, IsScrubbing ? STATE_ZoomedIn : STATE_ZoomedOut, useTransitions);
        }

        #endregion Methods
    }
}
