/*
 * Shows one list item at a time: the element built from ItemTemplate with the item at
 * SelectedIndex as its data context. While the control lacks focus, the VUI bar exists and it is
 * not actively listening, the index advances every five seconds. Setting ItemsSource or
 * ItemTemplate rebuilds AllStates, a parallel list of SelectedItemIndicator objects, and resets
 * the index. Each index change builds a new SelectedContainer, and that change in turn marks the
 * matching indicator as selected. Focus stops the timer and lets the left thumbstick step through
 * items with wrap-around.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Controls.Vui;

namespace Microsoft.Xbox.Samples.Video.Controls.Rotator
{
    /// <summary>
    /// This is an Items-control rotator. It is an items-control that only shows a single item from the collection at a given moment.
    /// Every few seconds, the item changes
    /// </summary>
    [TemplatePart(Name = TransitionControlName, Type = typeof(TransitioningContentControl))]
    public class ItemsControlRotator : Control, IVuiElementHost
    {
        private const string TransitionControlName = "TransitionControl";
        /// <summary>
        /// Created on Loaded and stopped and cleared on Unloaded; HasFocus changes stop or restart
        /// it only while it exists.
        /// </summary>
        private DispatcherTimer RotationTimer { get; set; }

        /// <summary>
        /// This and lastGamePadSide remember the previous stick reading, so a stick easing back
        /// toward centre does not trigger another step.
        /// </summary>
        private double lastXPosition;
        private GamePadSide lastGamePadSide;

        #region DependencyProperties

        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
            "SelectedIndex", typeof(int), typeof(ItemsControlRotator), new PropertyMetadata(0, OnSelectedIndexPropertyChanged));

        public int SelectedIndex
        {
            get
            {
                return (int)this.GetValue(SelectedIndexProperty);
            }

            set
            {
                this.SetValue(SelectedIndexProperty, value);
            }
        }

        /// <summary>
        /// Both ItemTemplate and ItemsSource are required because ChangeSelectedContainer loads the
        /// template and indexes the source.
        /// </summary>
        private static void OnSelectedIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var itemsControlRotator = d as ItemsControlRotator;

            if (itemsControlRotator != null && itemsControlRotator.ItemTemplate != null && itemsControlRotator.ItemsSource != null)
            {
                itemsControlRotator.ChangeSelectedContainer();
            }
        }

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate", typeof(DataTemplate), typeof(ItemsControlRotator), new PropertyMetadata(null, OnItemTemplatePropertyChanged));

        public DataTemplate ItemTemplate
        {
            get
            {
                return GetValue(ItemTemplateProperty) as DataTemplate;
            }

            set
            {
                this.SetValue(ItemTemplateProperty, value);
            }
        }

        /// <summary>
        /// A null template is ignored, so clearing ItemTemplate leaves the current item shown.
        /// </summary>
        private static void OnItemTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var itemsControlRotator = d as ItemsControlRotator;
            var value = e.NewValue as DataTemplate;
            if (itemsControlRotator != null && value != null)
            {
                itemsControlRotator.InitializeAnimation();
            }
        }

        public static readonly DependencyProperty SelectedContainerProperty = DependencyProperty.Register(
            "SelectedContainer", typeof(object), typeof(ItemsControlRotator), new PropertyMetadata(null, OnSelectedContainerPropertyChanged));

        public object SelectedContainer
        {
            get
            {
                return GetValue(SelectedContainerProperty);
            }

            set
            {
                this.SetValue(SelectedContainerProperty, value);
            }
        }

        /// <summary>
        /// ChangeSelectedContainer always assigns a newly loaded element, so every index change
        /// reaches this callback; a null value leaves the indicators untouched.
        /// </summary>
        private static void OnSelectedContainerPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var itemsControlRotator = d as ItemsControlRotator;
            var value = e.NewValue;
            if (itemsControlRotator != null && value != null)
            {
                itemsControlRotator.SetSelectedStateItem();
            }
        }

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IList), typeof(ItemsControlRotator), new PropertyMetadata(null, OnItemsSourcePropertyChanged));

        public IList ItemsSource
        {
            get
            {
                return GetValue(ItemsSourceProperty) as IList;
            }

            set
            {
                this.SetValue(ItemsSourceProperty, value);

            }
        }

        private static void OnItemsSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var itemsControlRotator = d as ItemsControlRotator;
            var value = e.NewValue as IList;
            if (itemsControlRotator != null && value != null)
            {
                itemsControlRotator.InitializeAnimation();
            }
        }

        public static readonly DependencyProperty AllStatesProperty = DependencyProperty.Register(
            "AllStates", typeof(IList), typeof(ItemsControlRotator), new PropertyMetadata(null, OnAllStatesPropertyChanged));

        public IList AllStates
        {
            get
            {
                return GetValue(AllStatesProperty) as IList;
            }

            set
            {
                this.SetValue(AllStatesProperty, value);

            }
        }

        private static void OnAllStatesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var itemsControlRotator = d as ItemsControlRotator;
            var value = e.NewValue as IList;
            if (itemsControlRotator != null)
            {
            }
        }

        #endregion

        /// <summary>
        /// Focus, lifetime and thumbstick handlers are attached here, and DefaultStyleKey makes the
        /// control take its default style by type.
        /// </summary>
        public ItemsControlRotator()
        {
            DefaultStyleKey = typeof(ItemsControlRotator);
            this.GotFocus += ItemsRotator_GotFocus;
            this.LostFocus += ItemsRotator_LostFocus;
            this.Loaded += ItemsControlRotator_Loaded;
            this.Unloaded += ItemsControlRotator_Unloaded;
            this.GamePadThumbStickMoved += ItemsControlRotator_GamePadThumbStickMoved;
        }

        private void ItemsControlRotator_Loaded(object sender, RoutedEventArgs e)
        {
            // The null check keeps a single timer if Loaded is raised again before Unloaded.
            if (RotationTimer == null)
            {
                TimeSpan rotationTime = TimeSpan.FromSeconds(5);
                RotationTimer = DispatcherTimerHelper.RepeatEvery(rotationTime, () =>
                {
                    // The tick does nothing while the control has focus, while the VUI bar is
                    // missing or actively listening, or while there is no source. With three items
                    // the index runs 0, 1, 2, 0.
                    if (!HasFocus && VuiBar.Current != null && !VuiBar.Current.IsActiveListening && ItemsSource != null)
                    {
                        if (SelectedIndex < ItemsSource.Count - 1)
                        {
                            SelectedIndex++;
                        }
                        else
                        {
                            SelectedIndex = 0;
                        }
                    }
                });
            }
        }

        private void ItemsControlRotator_Unloaded(object sender, RoutedEventArgs e)
        {
            if (RotationTimer != null)
            {
                RotationTimer.Stop();
                // Clearing the reference lets the next Loaded create a new timer, and it stops
                // focus changes from restarting a stopped one.
                RotationTimer = null;
            }
        }

        private void ItemsControlRotator_GamePadThumbStickMoved(object sender, GamePadThumbStickMovedEventArgs e)
        {
            // On the same side, a reading smaller in magnitude than the last one is only recorded.
            // For example, 0.8 followed by 0.6 is ignored. A change of side always passes through.
            if (lastGamePadSide == e.Side && Math.Abs(e.XPosition) < Math.Abs(lastXPosition))
            {
                lastXPosition = e.XPosition;
                return;
            }

            lastXPosition = e.XPosition;
            lastGamePadSide = e.Side;

            // A step needs focus, at least two items, the left stick and a deflection beyond 0.5
            // either way.
            if (HasFocus && ItemsSource != null && ItemsSource.Count > 1 && e.Side == GamePadSide.Left && Math.Abs(e.XPosition) > 0.5)
            {
                int increment = e.XPosition > 0 ? 1 : -1;
                int currentIndex = this.SelectedIndex + increment;

                // The index wraps at both ends. With four items, stepping left from 0 gives -1,
                // which becomes 3, and stepping right from 3 gives 4, which becomes 0.
                if (currentIndex < 0)
                {
                    currentIndex = ItemsSource.Count - 1;
                }
                if (currentIndex >= ItemsSource.Count)
                {
                    currentIndex = 0;
                }

                this.SelectedIndex = currentIndex;

                // Setting SelectedIndex has already replaced SelectedContainer synchronously; the
                // delayed call moves gamepad focus onto that new element.
                DispatcherTimerHelper.On(TimeSpan.FromMilliseconds(100), () =>
                {
                    GamePadFocusManager.FocusOn(this.SelectedContainer as FrameworkElement);
                });

                // Only a move that changed the item is marked handled, so ignored moves stay
                // unhandled.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called whenever a non-null template or source is set, but it waits until both are
        /// present.
        /// </summary>
        private void InitializeAnimation()
        {
            if (this.ItemsSource == null || this.ItemTemplate == null)
            {
                return;
            }

            // Builds one indicator per source item, for example three items give three indicators.
            // Any earlier selection marks are lost.
            this.AllStates = this.ItemsSource.Cast<object>().Select(item => new SelectedItemIndicator()).ToList();

            // The rest of setup is skipped while focused or listening and while the VUI bar is
            // absent. A template or source set then leaves the index and the shown item unchanged
            // until a later change of either.
            if (HasFocus || VuiBar.Current == null || VuiBar.Current.IsActiveListening)
            {
                return;
            }

            // set to the first index to start
            this.SelectedIndex = 0;

            // If SelectedIndex was already 0, setting it raises no change callback, so the first
            // indicator is marked here directly.
            if (this.AllStates.Count > 0)
            {
                ((SelectedItemIndicator)this.AllStates[0]).IsSelected = true;
            }

            // Called explicitly for the same reason: an unchanged index would otherwise leave the
            // old element shown for the new source or template.
            ChangeSelectedContainer();
        }

        /// <summary>
        /// An empty source leaves the current element in place. SelectedIndex must be within the
        /// source's range.
        /// </summary>
        private void ChangeSelectedContainer()
        {
            if (this.ItemsSource != null && this.ItemsSource.Count > 0)
            {
                // Each call loads a fresh copy of the template, whose root must be a
                // FrameworkElement for this cast.
                var content = (FrameworkElement)this.ItemTemplate.LoadContent();
                content.DataContext = this.ItemsSource[this.SelectedIndex];
                this.SelectedContainer = content;
            }
        }

        /// <summary>
        /// Clears every indicator and then selects the one at SelectedIndex. With index 2, only the
        /// third indicator ends up selected. The index must be below the AllStates count.
        /// </summary>
        private void SetSelectedStateItem()
        {
            if (this.AllStates != null && this.AllStates.Count > 0)
            {
                foreach (SelectedItemIndicator item in this.AllStates)
                {
                    item.IsSelected = false;
                }

                var selected = this.AllStates[SelectedIndex] as SelectedItemIndicator;
                if (selected != null)
                {
                    selected.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Setting HasFocus stops the timer, and focus is then handed to the element currently
        /// shown.
        /// </summary>
        private void ItemsRotator_GotFocus(object sender, RoutedEventArgs e)
        {
            HasFocus = true;
            GamePadFocusManager.FocusOn(this.SelectedContainer as FrameworkElement);
        }

        private void ItemsRotator_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clearing HasFocus restarts rotation, provided a timer exists.
            HasFocus = false;
        }

        public static readonly DependencyProperty HasFocusProperty =
            DependencyProperty.Register("HasFocus", typeof(bool), typeof(ItemsControlRotator), new PropertyMetadata(false, OnHasFocusPropertyChanged));

        public bool HasFocus
        {
            get { return (bool)GetValue(HasFocusProperty); }
            set { SetValue(HasFocusProperty, value); }
        }

        private static void OnHasFocusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var rotator = d as ItemsControlRotator;
            var hasFocus = (bool)e.NewValue;

            // Before Loaded or after Unloaded there is no timer, so focus changes have no effect
            // on rotation.
            if (rotator == null || rotator.RotationTimer == null)
            {
                return;
            }

            if (hasFocus)
            {
                rotator.RotationTimer.Stop();
            }
            else
            {
                rotator.RotationTimer.Start();
            }
        }

        /// <summary>
        /// Only the shown item's element counts. The method asks VuiManager whether the parent path
        /// holds it, passing 0 and iHost, and returns false when no element has been built.
        /// </summary>
        public virtual bool IsElementVuiActive(DependencyObject element, IList<DependencyObject> parentPath, int iHost)
        {
            var vuiActiveElement = this.SelectedContainer as DependencyObject;

            var result = vuiActiveElement != null && VuiManager.ParentPathContainsObject(parentPath, vuiActiveElement, 0, iHost);
            return result;
        }
    }
}
