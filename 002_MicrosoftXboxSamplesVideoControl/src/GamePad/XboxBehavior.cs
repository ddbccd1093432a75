using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using Expression.Samples.Interactivity.DataHelpers;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Controls.KinectHelpers;
using Microsoft.Xbox.Samples.Video.Controls.Vui;
using Microsoft.Xbox.Samples.Video.Services.Legend;
using Microsoft.Xbox.Samples.Video.Services.Sound;
using Microsoft.Xbox.Controls;

namespace Microsoft.Xbox.Samples.Video.Controls.GamePad
{
    /// <summary>
    /// Xbox 360 behavior to enable certain behavior on elements
    /// </summary>
    public class XboxBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Created on the first non-null VuiBinding and discarded when the binding is cleared. It
        /// pushes each bound value to the button's VUI value.
        /// </summary>
        private BindingListener listenerVuiBinding;

        #region Dependency Properties

        /// <summary>
        /// Is continuous VUI vuiManager enabled for a ContinuousList element
        /// </summary>
        [System.ComponentModel.Category("VUI - Voice User Interface")]
        public bool IsContinuousListVuiEnabled
        {
            get { return ((bool)GetValue(IsContinuousListVuiEnabledProperty)); }
            set { SetValue(IsContinuousListVuiEnabledProperty, value); }
        }

        /// <summary>
        /// IsContinuousListVuiEnabled Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsContinuousListVuiEnabledProperty =
            DependencyProperty.Register("IsContinuousListVuiEnabled", typeof(bool), typeof(XboxBehavior), new PropertyMetadata(false, OnIsContinuousListVuiEnabledPropertyChanged));


        /// <summary>
        /// Handles when IsContinuousListVuiEnabled is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnIsContinuousListVuiEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Changes made before the behavior is attached are ignored here. OnAttached applies
            // the current values instead.
            if (((XboxBehavior)d).AssociatedObject == null)
            {
                return;
            }
                // The as cast gives null when the associated object is not a UserControl, and that
                // null is passed on.
                UserControl b = ((XboxBehavior)d).AssociatedObject as UserControl;
            bool value = (bool)e.NewValue;
            VuiManager.SetIsContinuousListVuiEnabled(b, value);
        }

        /// <summary>
        /// Is pivot control vuiManager enabled for a Pivot element
        /// </summary>
        [System.ComponentModel.Category("VUI - Voice User Interface")]
        public bool IsPivotVuiEnabled
        {
            get { return ((bool)GetValue(IsPivotVuiEnabledProperty)); }
            set { SetValue(IsPivotVuiEnabledProperty, value); }
        }

        /// <summary>
        /// IsPivotVuiEnabled Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsPivotVuiEnabledProperty =
            DependencyProperty.Register("IsPivotVuiEnabled", typeof(bool), typeof(XboxBehavior), new PropertyMetadata(false, OnIsPivotVuiEnabledPropertyChanged));

        /// <summary>
        /// Handles when IsPivotVuiEnabled is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnIsPivotVuiEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            if (((XboxBehavior)d).AssociatedObject == null)
            {
                return;
            }
               // The as cast gives null when the associated object is not a UserControl, and that
               // null is passed on.
               UserControl b = ((XboxBehavior)d).AssociatedObject as UserControl;
            bool value = (bool)e.NewValue;
            VuiManager.SetIsPivotVuiEnabled(b, value);

        }

        #region FocusManagement

        /// <summary>
        /// Name of the name / id of the Control on Gamepad focus
        /// </summary>
        [System.ComponentModel.Category("Focus Management")]
        public string StartFocusControlName
        {
            get
            {
                return GetValue(StartFocusControlNameProperty) as string;
            }
            set
            {
                SetValue(StartFocusControlNameProperty, value);
            }
        }

        /// <summary>
        /// StartFocusControlName Dependency Property
        /// </summary>
        public static readonly DependencyProperty StartFocusControlNameProperty =
            DependencyProperty.Register("StartFocusControlName", typeof(string), typeof(XboxBehavior), new PropertyMetadata(null, OnStartFocusControlNamePropertyChanged));


        /// <summary>
        /// Handles when StartFocusControlName is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnStartFocusControlNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            UIElement uiElement = xboxBehavior.AssociatedObject;
            string startFocusControlName = e.NewValue as string;
            // Null and empty names are passed through here, while OnAttached skips them.
            GamePadFocusManager.SetStartFocusControlName(uiElement, startFocusControlName);
        }

        /// <summary>
        /// Name of the name / id of the Control to go to on Down key press from gamepad
        /// </summary>
        [System.ComponentModel.Category("Focus Management")]
        public string GamePadDownControlName
        {
            get
            {
                return GetValue(GamePadDownControlNameProperty) as string;
            }
            set
            {
                SetValue(GamePadDownControlNameProperty, value);
            }
        }

        /// <summary>
        /// GamePadDownControlName Dependency Property
        /// </summary>
        public static readonly DependencyProperty GamePadDownControlNameProperty =
            DependencyProperty.Register("GamePadDownControlName", typeof(string), typeof(XboxBehavior), new PropertyMetadata(null, OnGamePadDownControlNamePropertyChanged));


        /// <summary>
        /// Handles when GamePadDownControlName is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnGamePadDownControlNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            UIElement uiElement = xboxBehavior.AssociatedObject;
            string gamePadDownControlName = e.NewValue as string;
            GamePadFocusManager.SetGamePadDownControlName(uiElement, gamePadDownControlName);
        }

        /// <summary>
        /// Name of the name / id of the Control to go to on Up key press from gamepad
        /// </summary>
        [System.ComponentModel.Category("Focus Management")]
        public string GamePadUpControlName
        {
            get
            {
                return GetValue(GamePadUpControlNameProperty) as string;
            }
            set
            {
                SetValue(GamePadUpControlNameProperty, value);
            }
        }

        /// <summary>
        /// GamePadUpControlName Dependency Property
        /// </summary>
        public static readonly DependencyProperty GamePadUpControlNameProperty =
            DependencyProperty.Register("GamePadUpControlName", typeof(string), typeof(XboxBehavior), new PropertyMetadata(null, OnGamePadUpControlNamePropertyChanged));


        /// <summary>
        /// Handles when GamePadUpControlName is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnGamePadUpControlNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            UIElement uiElement = xboxBehavior.AssociatedObject;
            string gamePadUpControlName = e.NewValue as string;
            GamePadFocusManager.SetGamePadUpControlName(uiElement, gamePadUpControlName);
        }

        /// <summary>
        /// Name of the name / id of the Control to go to on Left key press from gamepad
        /// </summary>
        [System.ComponentModel.Category("Focus Management")]
        public string GamePadLeftControlName
        {
            get
            {
                return GetValue(GamePadLeftControlNameProperty) as string;
            }
            set
            {
                SetValue(GamePadLeftControlNameProperty, value);
            }
        }

        /// <summary>
        /// GamePadLeftControlName Dependency Property
        /// </summary>
        public static readonly DependencyProperty GamePadLeftControlNameProperty =
            DependencyProperty.Register("GamePadLeftControlName", typeof(string), typeof(XboxBehavior), new PropertyMetadata(null, OnGamePadLeftControlNamePropertyChanged));


        /// <summary>
        /// Handles when GamePadLeftControlName is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnGamePadLeftControlNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            UIElement uiElement = xboxBehavior.AssociatedObject;
            string gamePadLeftControlName = e.NewValue as string;
            GamePadFocusManager.SetGamePadLeftControlName(uiElement, gamePadLeftControlName);
        }

        /// <summary>
        /// Name of the name / id of the Control to go to on Right key press from gamepad
        /// </summary>
        [System.ComponentModel.Category("Focus Management")]
        public string GamePadRightControlName
        {
            get
            {
                return GetValue(GamePadRightControlNameProperty) as string;
            }
            set
            {
                SetValue(GamePadRightControlNameProperty, value);
            }
        }

        /// <summary>
        /// GamePadRightControlName Dependency Property
        /// </summary>
        public static readonly DependencyProperty GamePadRightControlNameProperty =
            DependencyProperty.Register("GamePadRightControlName", typeof(string), typeof(XboxBehavior), new PropertyMetadata(null, OnGamePadRightControlNamePropertyChanged));


        /// <summary>
        /// Handles when GamePadRightControlName is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnGamePadRightControlNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            UIElement uiElement = xboxBehavior.AssociatedObject;
            string gamePadRightControlName = e.NewValue as string;
            GamePadFocusManager.SetGamePadRightControlName(uiElement, gamePadRightControlName);
        }

        /// <summary>
        /// Is this Control a top level view for setting focus
        /// </summary>
        [System.ComponentModel.Category("Focus Management")]
        public bool IsTopLevelViewForFocus
        {
            get { return ((bool)GetValue(IsTopLevelViewForFocusProperty)); }
            set { SetValue(IsTopLevelViewForFocusProperty, value); }
        }

        /// <summary>
        /// IsTopLevelViewForFocus Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsTopLevelViewForFocusProperty =
            DependencyProperty.Register("IsTopLevelViewForFocus", typeof(bool), typeof(XboxBehavior), new PropertyMetadata(false, OnIsTopLevelViewForFocusPropertyChanged));


        /// <summary>
        /// Handles when IsTopLevelViewForFocus is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnIsTopLevelViewForFocusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            FrameworkElement uiElement = xboxBehavior.AssociatedObject;
            bool isTopLevelViewForFocus = (bool)e.NewValue;
            GamePadFocusManager.SetIsTopLevelViewForFocus(uiElement, isTopLevelViewForFocus);
        }

        /// <summary>
        /// Is a GridFocusHelper associated with this Control
        /// </summary>
        [System.ComponentModel.Category("Focus Management")]
        public bool IsGridFocusHelperEnabled
        {
            get { return ((bool)GetValue(IsGridFocusHelperEnabledProperty)); }
            set { SetValue(IsGridFocusHelperEnabledProperty, value); }
        }

        /// <summary>
        /// IsGridFocusHelperEnabled Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsGridFocusHelperEnabledProperty =
            DependencyProperty.Register("IsGridFocusHelperEnabled", typeof(bool), typeof(XboxBehavior), new PropertyMetadata(false, OnIsGridFocusHelperEnabledPropertyChanged));


        /// <summary>
        /// Handles when IsGridFocusHelperEnabled is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnIsGridFocusHelperEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            // The check against Grid repeats on every change, not only on attach.
            Grid uiElement = xboxBehavior.AssociatedObject as Grid;
            if (uiElement != null)
            {
                bool isGridFocusHelperEnabled = (bool)e.NewValue;
                GridFocusHelper.SetIsFocusTarget(uiElement, isGridFocusHelperEnabled);
            }
            else
            {
                // This exception reaches the code that set the property. The matching one in
                // OnAttached is caught there.
                throw new ArgumentException("IsGridFocusHelperEnabled property can be only set on Grid.");
            }
        }


        /// <summary>
        /// Is this Control the Pivot Control
        /// </summary>
        [System.ComponentModel.Category("Focus Management")]
        public bool IsPivotControl
        {
            get { return ((bool)GetValue(IsPivotControlProperty)); }
            set { SetValue(IsPivotControlProperty, value); }
        }

        /// <summary>
        /// IsPivotControl Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsPivotControlProperty =
            DependencyProperty.Register("IsPivotControl", typeof(bool), typeof(XboxBehavior), new PropertyMetadata(false, OnIsPivotControlPropertyChanged));


        /// <summary>
        /// Handles when IsPivotControl is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnIsPivotControlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            // The as cast gives null when the associated object is not a Pivot, and that null is
            // passed on.
            Pivot uiElement = xboxBehavior.AssociatedObject as Pivot;
            bool isPivotControl = (bool)e.NewValue;
            GamePadFocusManager.SetIsPivotControl(uiElement, isPivotControl);
        }

        #endregion

        #region Vui Management

        /// <summary>
        /// Do we set a Vui Value for the Control
        /// </summary>
        [System.ComponentModel.Category("VUI - Voice User Interface")]
        public string VuiValue
        {
            get { return GetValue(VuiValueProperty) as string; }
            set { SetValue(VuiValueProperty, value); }
        }

        /// <summary>
        /// VuiValue Dependency Property
        /// </summary>
        public static readonly DependencyProperty VuiValueProperty =
            DependencyProperty.Register("VuiValue", typeof(object), typeof(XboxBehavior), new PropertyMetadata(null, OnVuiValuePropertyChanged));


        /// <summary>
        /// Handles when VuiValue is changed
        /// </summary>
        /// <param name="sender">Depedency object reference</param>
        /// <param name="args">Depedency property changed event arguments</param>
        private static void OnVuiValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // VuiValue is registered with type object, so a non-string value becomes null through
            // the as cast below.
            XboxBehavior behavior = sender as XboxBehavior;
            if (behavior != null)
            {
                Button button = behavior.AssociatedObject as Button;
                if (button != null)
                {
                    string vuiValue = args.NewValue as string;
                    // Plain values turn disambiguation on. Values taken from a localization key
                    // turn it off.
                    VuiManager.SetIsDisambiguationEnabled(button, true);
                    VuiManager.SetVuiValue(button, vuiValue);
                }
            }
        }

        /// <summary>
        /// Do we bind to a Vui Value for the Control
        /// </summary>
        [System.ComponentModel.Category("VUI - Voice User Interface")]
        public Binding VuiBinding
        {
            get { return ((Binding)GetValue(VuiBindingProperty)); }
            set { SetValue(VuiBindingProperty, value); }
        }

        /// <summary>
        /// VuiBinding Dependency Property
        /// </summary>
        public static readonly DependencyProperty VuiBindingProperty =
            DependencyProperty.Register("VuiBinding", typeof(Binding), typeof(XboxBehavior), new PropertyMetadata(null, OnVuiBindingPropertyChangedCallback));

        /// <summary>
        /// Handles when VuiBinding is changed
        /// </summary>
        /// <param name="sender">Depedency object reference</param>
        /// <param name="args">Depedency property changed event arguments</param>
        private static void OnVuiBindingPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            XboxBehavior behavior = sender as XboxBehavior;
            if (behavior != null)
            {
                Binding binding = args.NewValue as Binding;
                if (binding != null)
                {
                    // Allocate the fields load time
                    // New binding
                    if (behavior.listenerVuiBinding == null)
                    {
                        // The listener is created once and reused. Later bindings only replace its
                        // Binding.
                        behavior.listenerVuiBinding = new BindingListener(behavior, OnListenerVuiBindingChangedHandler);
                        // AssociatedObject may still be null when the binding is set before
                        // attaching. OnAttached assigns Element again in that case.
                        behavior.listenerVuiBinding.Element = behavior.AssociatedObject;
                    }
                    behavior.listenerVuiBinding.Binding = binding;
                }
                else
                {
                    // Free binding
                    if (behavior.listenerVuiBinding != null)
                    {
                        // Both Binding and Element are cleared and the listener is dropped, so a
                        // later binding starts with a fresh one.
                        behavior.listenerVuiBinding.Binding = null;
                        behavior.listenerVuiBinding.Element = null;
                        behavior.listenerVuiBinding = null;
                    }
                }
            }
        }

        /// <summary>
        /// Handler of the binding change
        /// </summary>
        /// <param name="sender">Depedency object reference</param>
        /// <param name="args">Depedency property changed event arguments</param>
        private static void OnListenerVuiBindingChangedHandler(object sender, BindingChangedEventArgs args)
        {
            BindingListener listener = sender as BindingListener;
            if (listener != null)
            {
                Button button = listener.Element as Button;
                if (button != null)
                {
                    VuiManager.SetIsDisambiguationEnabled(button, true);
                    // A value that is not a string becomes null through the as cast.
                    VuiManager.SetVuiValue(button, args.EventArgs.NewValue as string);
                }
            }
        }

        /// <summary>
        /// Do we set a Vui Value for the Control keyed to a loc string
        /// </summary>
        [System.ComponentModel.Category("VUI - Voice User Interface")]
        public string VuiValueKey
        {
            get { return ((string)GetValue(VuiValueKeyProperty)); }
            set { SetValue(VuiValueKeyProperty, value); }
        }

        /// <summary>
        /// VuiValueKey Dependency Property
        /// </summary>
        public static readonly DependencyProperty VuiValueKeyProperty =
            DependencyProperty.Register("VuiValueKey".ToString(), typeof(string), typeof(XboxBehavior), new PropertyMetadata(null, OnVuiValueKeyPropertyChanged));


        /// <summary>
        /// Handles when VuiValueKey is changed
        /// </summary>
        /// <param name="sender">Depedency object reference</param>
        /// <param name="args">Depedency property changed event arguments</param>
        private static void OnVuiValueKeyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            XboxBehavior xboxBehavior = sender as XboxBehavior;
            if (xboxBehavior != null)
            {
                Button button = xboxBehavior.AssociatedObject as Button;
                if (button != null)
                {
                    string vuiValueKey = args.NewValue as string;
                    // The VUI value is the localized text for the key, not the key itself.
                    string localizedString = Common.Resources.Localization.GetByLocalizationKey(vuiValueKey);
                    VuiManager.SetIsDisambiguationEnabled(button, false);
                    VuiManager.SetVuiValue(button, localizedString);
                }
            }
        }

        #endregion

        /// <summary>
        /// Does this Legend have A Button Text localization key
        /// </summary>
        [System.ComponentModel.Category("Legend")]
        public string LegendAButtonTextLocalizationKey
        {
            get { return ((string)GetValue(LegendAButtonTextLocalizationKeyProperty)); }
            set { SetValue(LegendAButtonTextLocalizationKeyProperty, value); }
        }

        /// <summary>
        /// LegendAButtonTextLocalizationKey Dependency Property
        /// </summary>
        public static readonly DependencyProperty LegendAButtonTextLocalizationKeyProperty =
            DependencyProperty.Register("LegendAButtonTextLocalizationKey", typeof(string), typeof(XboxBehavior), new PropertyMetadata(null, OnLegendAButtonTextLocalizationKeyPropertyChanged));


        /// <summary>
        /// Handles when LegendAButtonTextLocalizationKey is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnLegendAButtonTextLocalizationKeyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            // The direct cast throws if the new value is not a string. A null value passes
            // through.
            string localizationString = (String)e.NewValue;

            // Setup the AButton Text based of the passed in Localization key
            ILegendService legendService = IoC.Get<ILegendService>();
            // The service is resolved from the container on every change.
            legendService.SetAButtonTextLocalizationKey(xboxBehavior.AssociatedObject, localizationString);
        }

        /// <summary>
        /// Does this Control have Focus Retention
        /// </summary>
        [System.ComponentModel.Category("Focus Management")]
        public bool HasFocusRetention
        {
            get { return ((bool)GetValue(HasFocusRetentionProperty)); }
            set { SetValue(HasFocusRetentionProperty, value); }
        }



        /// <summary>
        /// HasFocusRetention Dependency Property
        /// </summary>
        public static readonly DependencyProperty HasFocusRetentionProperty =
            DependencyProperty.Register("HasFocusRetention", typeof(bool), typeof(XboxBehavior), new PropertyMetadata(false, OnHasFocusRetentionPropertyChanged));


        /// <summary>
        /// Handles when HasFocusRetention is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnHasFocusRetentionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            FrameworkElement uiElement = xboxBehavior.AssociatedObject;
            bool hasFocusRetention = (bool)e.NewValue;
            GamePadFocusManager.SetHasFocusRetention(uiElement, hasFocusRetention);
        }

        /// <summary>
        /// When the Associated Object is loaded
        /// </summary>
        protected override void OnAttached()
        {
            // The base call runs first so that AssociatedObject is set before anything below reads
            // it.
            base.OnAttached();

            // Any exception in a step below ends the remaining steps and is swallowed, so later
            // settings are not applied.
            try
            {
                FrameworkElement frameworkAssociatedObject = this.AssociatedObject as FrameworkElement;
                Pivot pivot = this.AssociatedObject as Pivot;
                UIElement uiElement = this.AssociatedObject as UIElement;
                Button button = this.AssociatedObject as Button;
                ContinuousList continuousList = this.AssociatedObject as ContinuousList;
                Grid grid = this.AssociatedObject as Grid;

                // A binding takes precedence over a localization key, and a key takes precedence
                // over a plain value.
                if (button != null)
                {
                    if (VuiBinding != null)
                    {
                        listenerVuiBinding.Element = this.AssociatedObject;
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(VuiValueKey))
                        {
                            string localizedString = Common.Resources.Localization.GetByLocalizationKey(VuiValueKey);
                            VuiManager.SetIsDisambiguationEnabled(button, false);
                            VuiManager.SetVuiValue(button, localizedString);
                        }
                        else if (!String.IsNullOrEmpty(VuiValue))
                        {
                            // Setup the VUI VuiManager.SetVuiValue from a non localized value, but may need to disambiguate from other voice words.
                            VuiManager.SetIsDisambiguationEnabled(button, true);
                            VuiManager.SetVuiValue(button, VuiValue);
                        }
                    }
                }

                // Only null is skipped, so an empty key is still passed to the legend service.
                if (LegendAButtonTextLocalizationKey != null)
                {
                    // Setup the AButton Text based of the passed in Localization key
                    ILegendService legendService = IoC.Get<ILegendService>();
                    legendService.SetAButtonTextLocalizationKey(this.AssociatedObject, LegendAButtonTextLocalizationKey);
                }

                if (!String.IsNullOrEmpty(StartFocusControlName) && uiElement != null)
                {
                    GamePadFocusManager.SetStartFocusControlName(uiElement, StartFocusControlName);
                }

                // Boolean settings are applied only when true. Their defaults are false, so
                // nothing needs setting otherwise.
                if (IsTopLevelViewForFocus && frameworkAssociatedObject != null)
                {
                    // Setup the Top Level View for Focus if applicable
                    GamePadFocusManager.SetIsTopLevelViewForFocus(frameworkAssociatedObject, IsTopLevelViewForFocus);
                }

                if (IsPivotControl && pivot != null)
                {
                    // Setup the Pivot Control if applicable
                    GamePadFocusManager.SetIsPivotControl(pivot, IsPivotControl);
                }

                if (IsPivotVuiEnabled && pivot != null)
                {
                    // Setup the VuiManager Is PivotVuiEnabled if applicable
                    VuiManager.SetIsPivotVuiEnabled(pivot, IsPivotVuiEnabled);
                }

                if (IsContinuousListVuiEnabled && continuousList != null)
                {
                    // Setup the continuous list VUI VuiManager IsContinuousListVuiEnabled if applicable
                    VuiManager.SetIsContinuousListVuiEnabled(continuousList, IsContinuousListVuiEnabled);
                }

                if (HasFocusRetention && frameworkAssociatedObject != null)
                {
                    // Setup the Has Focus Retention if applicable
                    GamePadFocusManager.SetHasFocusRetention(frameworkAssociatedObject, HasFocusRetention);
                }

                if (IsSmallButton && button != null)
                {
                    // Setup the IsSmallButton for the XBC
                    KinectButtonHelper.SetIsSmallButton(button, IsSmallButton);
                }

                if (!String.IsNullOrEmpty(GamePadDownControlName) && uiElement != null)
                {
                    // Setup the Down Control Name if applicable
                    GamePadFocusManager.SetGamePadDownControlName(uiElement, GamePadDownControlName);
                }

                if (!String.IsNullOrEmpty(GamePadLeftControlName) && uiElement != null)
                {
                    // Setup the Left Control Name if applicable
                    GamePadFocusManager.SetGamePadLeftControlName(uiElement, GamePadLeftControlName);
                }

                if (!String.IsNullOrEmpty(GamePadRightControlName) && uiElement != null)
                {
                    // Setup the Right Control Name if applicable
                    GamePadFocusManager.SetGamePadRightControlName(uiElement, GamePadRightControlName);
                }

                if (!String.IsNullOrEmpty(GamePadUpControlName) && uiElement != null)
                {
                    // Setup the Up Control Name if applicable
                    GamePadFocusManager.SetGamePadUpControlName(uiElement, GamePadUpControlName);
                }

                // Throwing here skips the back and exit sound steps, and the exception is caught
                // below.
                if (IsGridFocusHelperEnabled)
                {
                    if (grid != null)
                    {
                        // Setup the FocusHelper if applicable
                        GridFocusHelper.SetIsFocusTarget(grid, true);
                    }
                    else
                    {
                        throw new InvalidOperationException("IsGridFocusHelperEnabled property is only used for Grid.");
                    }
                }

                if (IsBackButton && button != null)
                {
                    // Set the button to the back sound
                    ISoundService soundService = IoC.Get<ISoundService>();
                    // If the service resolves to null, no sound is set.
                    if (soundService != null)
                    {
                        soundService.SetBackSound(button);
                    }
                }

                if (IsExitButton && button != null)
                {
                    // Set the button to the exit sound
                    ISoundService soundService = IoC.Get<ISoundService>();
                    if (soundService != null)
                    {
                        soundService.SetExitButtonSound(button);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Is a small button, if so increase the magnetism size only during the Voice Chrome Up/Open state
        /// </summary>
        [System.ComponentModel.Category("NUI Magnetism")]
        public bool IsSmallButton
        {
            get { return ((bool)GetValue(IsSmallButtonProperty)); }
            set { SetValue(IsSmallButtonProperty, value); }
        }

        /// <summary>
        /// IsSmallButton Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsSmallButtonProperty =
            DependencyProperty.Register("IsSmallButton", typeof(bool), typeof(XboxBehavior), new PropertyMetadata(false, OnIsSmallButtonPropertyChanged));


        /// <summary>
        /// Handles when IsSmallButton is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnIsSmallButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XboxBehavior xboxBehavior = (XboxBehavior)d;
            if (xboxBehavior.AssociatedObject == null)
            {
                return;
            }

            Button uiElement = xboxBehavior.AssociatedObject as Button;
            bool hasFocusRetention = (bool)e.NewValue;
            if (uiElement != null)
            {
                KinectButtonHelper.SetIsSmallButton(uiElement, hasFocusRetention);
            }
        }

        #region Sound Handling

        /// <summary>
        /// Is this a back button?
        /// </summary>
        [System.ComponentModel.Category("Sounds")]
        public bool IsBackButton
        {
            // No change callback is registered, so this is read only in OnAttached.
            get { return ((bool)GetValue(IsBackButtonProperty)); }
            set { SetValue(IsBackButtonProperty, value); }
        }

        /// <summary>
        /// IsBackButton Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsBackButtonProperty =
            DependencyProperty.Register("IsBackButton", typeof(bool), typeof(XboxBehavior), new PropertyMetadata(false));

        /// <summary>
        /// Is this a exit button?
        /// </summary>
        [System.ComponentModel.Category("Sounds")]
        public bool IsExitButton
        {
            // No change callback is registered, so this is read only in OnAttached.
            get { return ((bool)GetValue(IsExitButtonProperty)); }
            set { SetValue(IsExitButtonProperty, value); }
        }

        /// <summary>
        /// IsExitButton Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsExitButtonProperty =
            DependencyProperty.Register("IsExitButton", typeof(bool), typeof(XboxBehavior), new PropertyMetadata(false));

        #endregion

        #endregion
    }
}
