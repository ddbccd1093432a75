// Stands in for the console's Silverlight-based UI runtime: the element types the app's code sets or walks.
// An element keeps its properties, its parent and its children; focus moves between controls and raises
// GotFocus and LostFocus up the tree; a control takes its template when someone applies it, from its default
// style in its assembly's themes/generic.xaml when it has no template of its own. Nothing is drawn, and there
// is no layout pass: Measure and Arrange run the element's own overrides when called.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// Handles a routed event.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event data.</param>
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    /// <summary>
    /// Data of a routed event.
    /// </summary>
    public class RoutedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the element that raised the event.
        /// </summary>
        public object OriginalSource { get; set; }
    }

    /// <summary>
    /// An element of the visual tree.
    /// </summary>
    public class UIElement : DependencyObject
    {
        /// <summary>
        /// The Visibility property.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The Opacity property.
        /// </summary>
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));

        private bool measured;

        /// <summary>
        /// Raised when this element or one inside it gets the focus.
        /// </summary>
        public event RoutedEventHandler GotFocus;

        /// <summary>
        /// Raised when this element or one inside it loses the focus.
        /// </summary>
        public event RoutedEventHandler LostFocus;

        /// <summary>
        /// Gets or sets whether the element is shown; a collapsed element takes no space.
        /// </summary>
        public Visibility Visibility
        {
            get { return (Visibility)this.GetValue(VisibilityProperty); }
            set { this.SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the opacity, from 0 (transparent) to 1.
        /// </summary>
        public double Opacity
        {
            get { return (double)this.GetValue(OpacityProperty); }
            set { this.SetValue(OpacityProperty, value); }
        }

        /// <summary>
        /// Gets the size the element asked for when it was last measured.
        /// </summary>
        public Size DesiredSize { get; private set; }

        /// <summary>
        /// Gets the size the element took when it was last arranged.
        /// </summary>
        public Size RenderSize { get; private set; }

        internal DependencyObject VisualParent { get; private set; }

        internal Rect LayoutSlot { get; private set; }

        internal virtual IEnumerable<DependencyObject> VisualChildren
        {
            get { return Enumerable.Empty<DependencyObject>(); }
        }

        /// <summary>
        /// Measures the element: a collapsed element wants no space; otherwise the element's own measure
        /// says what it wants.
        /// </summary>
        /// <param name="availableSize">The space its parent offers.</param>
        public void Measure(Size availableSize)
        {
            this.measured = true;
            this.DesiredSize = this.Visibility == Visibility.Collapsed ? new Size(0, 0) : this.MeasureCore(availableSize);
        }

        /// <summary>
        /// Arranges the element in a rectangle of its parent: an element never measured is measured with
        /// the rectangle's size first; a collapsed element takes no space; otherwise the element's own
        /// arrange says what size it takes.
        /// </summary>
        /// <param name="finalRect">The rectangle.</param>
        public void Arrange(Rect finalRect)
        {
            if (!this.measured)
            {
                this.Measure(new Size(finalRect.Width, finalRect.Height));
            }

            this.LayoutSlot = finalRect;
            this.RenderSize = this.Visibility == Visibility.Collapsed
                ? new Size(0, 0)
                : this.ArrangeCore(new Size(finalRect.Width, finalRect.Height));
        }

        /// <summary>
        /// Marks the element's measure out of date; there is no layout pass to run it.
        /// </summary>
        public void InvalidateMeasure()
        {
        }

        /// <summary>
        /// Marks the element's arrangement out of date; there is no layout pass to run it.
        /// </summary>
        public void InvalidateArrange()
        {
        }

        /// <summary>
        /// Runs pending layout; there is no layout engine, so nothing is pending.
        /// </summary>
        public void UpdateLayout()
        {
        }

        internal static void Adopt(DependencyObject parent, object oldChild, object newChild)
        {
            UIElement oldElement = oldChild as UIElement;
            if (oldElement != null && oldElement.VisualParent == parent)
            {
                oldElement.SetVisualParent(null);
            }

            UIElement newElement = newChild as UIElement;
            if (newElement != null)
            {
                newElement.SetVisualParent(parent);
            }
        }

        internal virtual Size MeasureCore(Size availableSize)
        {
            return new Size(0, 0);
        }

        internal virtual Size ArrangeCore(Size finalSize)
        {
            return finalSize;
        }

        internal void RaiseFocusChange(bool gotFocus)
        {
            RoutedEventArgs e = new RoutedEventArgs { OriginalSource = this };
            for (UIElement element = this; element != null; element = element.VisualParent as UIElement)
            {
                RoutedEventHandler handler = gotFocus ? element.GotFocus : element.LostFocus;
                if (handler != null)
                {
                    handler(element, e);
                }
            }
        }

        internal void PropagateInherited(DependencyProperty dp, object oldValue, object newValue)
        {
            foreach (UIElement child in this.VisualChildren.OfType<UIElement>().ToList())
            {
                if (!child.HasLocalValue(dp))
                {
                    child.RaiseValueChanged(dp, oldValue, newValue);
                    child.PropagateInherited(dp, oldValue, newValue);
                }
            }
        }

        private void SetVisualParent(DependencyObject parent)
        {
            List<KeyValuePair<DependencyProperty, object>> inherited = DependencyProperty.InheritedProperties
                .Where(dp => !this.HasLocalValue(dp))
                .Select(dp => new KeyValuePair<DependencyProperty, object>(dp, this.GetValue(dp)))
                .ToList();
            this.VisualParent = parent;
            foreach (KeyValuePair<DependencyProperty, object> before in inherited)
            {
                object after = this.GetValue(before.Key);
                if (!object.Equals(before.Value, after))
                {
                    this.RaiseValueChanged(before.Key, before.Value, after);
                    this.PropagateInherited(before.Key, before.Value, after);
                }
            }
        }
    }

    /// <summary>
    /// An element with a name, a parent, a data context, a style, Loaded and Unloaded, and its own measure
    /// and arrange.
    /// </summary>
    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// The DataContext property; an element without one of its own takes its parent's.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.RegisterInherited("DataContext", typeof(object), typeof(FrameworkElement), new PropertyMetadata(null));

        /// <summary>
        /// The Style property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(Style), typeof(FrameworkElement), new PropertyMetadata(null, OnStyleChanged));

        /// <summary>
        /// Raised when the element has been loaded into the running tree.
        /// </summary>
        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Raised when the element has been taken out of the running tree.
        /// </summary>
        public event RoutedEventHandler Unloaded;

        /// <summary>
        /// Gets or sets the element's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the width; NaN when not set.
        /// </summary>
        public double Width { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the height; NaN when not set.
        /// </summary>
        public double Height { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the horizontal placement.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical placement.
        /// </summary>
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the object the element's bindings read from by default.
        /// </summary>
        public object DataContext
        {
            get { return this.GetValue(DataContextProperty); }
            set { this.SetValue(DataContextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style; setting one sets the values of its setters on the element.
        /// </summary>
        public Style Style
        {
            get { return (Style)this.GetValue(StyleProperty); }
            set { this.SetValue(StyleProperty, value); }
        }

        /// <summary>
        /// Gets the width the element took when it was last arranged.
        /// </summary>
        public double ActualWidth
        {
            get { return this.RenderSize.Width; }
        }

        /// <summary>
        /// Gets the height the element took when it was last arranged.
        /// </summary>
        public double ActualHeight
        {
            get { return this.RenderSize.Height; }
        }

        /// <summary>
        /// Gets the element's parent.
        /// </summary>
        public DependencyObject Parent
        {
            get { return this.VisualParent; }
        }

        /// <summary>
        /// Binds a property of this element to a source.
        /// </summary>
        /// <param name="dp">The property.</param>
        /// <param name="binding">The binding.</param>
        /// <returns>The binding, as set on the property.</returns>
        public BindingExpression SetBinding(DependencyProperty dp, Binding binding)
        {
            return BindingOperations.SetBinding(this, dp, binding);
        }

        /// <summary>
        /// Gets the binding set on a property.
        /// </summary>
        /// <param name="dp">The property.</param>
        /// <returns>The binding, or null when the property is not bound.</returns>
        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            return this.GetBinding(dp);
        }

        /// <summary>
        /// Called when a template has been applied to the element; a control looks up its parts here.
        /// </summary>
        public virtual void OnApplyTemplate()
        {
        }

        /// <summary>
        /// Finds the element of that name in this element's subtree.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The element, or null.</returns>
        public object FindName(string name)
        {
            if (this.Name == name)
            {
                return this;
            }

            foreach (FrameworkElement child in this.VisualChildren.OfType<FrameworkElement>())
            {
                object found = child.FindName(name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Raises Loaded for this element and its subtree, as the runtime does when it shows them.
        /// </summary>
        public void RaiseLoaded()
        {
            RoutedEventHandler handler = this.Loaded;
            if (handler != null)
            {
                handler(this, new RoutedEventArgs { OriginalSource = this });
            }

            foreach (FrameworkElement child in this.VisualChildren.OfType<FrameworkElement>().ToList())
            {
                child.RaiseLoaded();
            }
        }

        /// <summary>
        /// Raises Unloaded for this element and its subtree, as the runtime does when it takes them out of
        /// the running tree.
        /// </summary>
        public void RaiseUnloaded()
        {
            RoutedEventHandler handler = this.Unloaded;
            if (handler != null)
            {
                handler(this, new RoutedEventArgs { OriginalSource = this });
            }

            foreach (FrameworkElement child in this.VisualChildren.OfType<FrameworkElement>().ToList())
            {
                child.RaiseUnloaded();
            }
        }

        internal override Size MeasureCore(Size availableSize)
        {
            this.ApplyTemplateForLayout();
            Size constraint = new Size(
                double.IsNaN(this.Width) ? availableSize.Width : this.Width,
                double.IsNaN(this.Height) ? availableSize.Height : this.Height);
            Size desired = this.MeasureOverride(constraint);
            return new Size(
                double.IsNaN(this.Width) ? desired.Width : this.Width,
                double.IsNaN(this.Height) ? desired.Height : this.Height);
        }

        internal override Size ArrangeCore(Size finalSize)
        {
            return this.ArrangeOverride(new Size(
                double.IsNaN(this.Width) ? finalSize.Width : this.Width,
                double.IsNaN(this.Height) ? finalSize.Height : this.Height));
        }

        internal virtual void ApplyTemplateForLayout()
        {
        }

        /// <summary>
        /// Says how much space the element wants, measuring its children as it needs; an element that
        /// does not override it wants none beyond its own Width and Height.
        /// </summary>
        /// <param name="availableSize">The space offered (the element's own Width and Height where set).</param>
        /// <returns>The space wanted.</returns>
        protected virtual Size MeasureOverride(Size availableSize)
        {
            return new Size(0, 0);
        }

        /// <summary>
        /// Places the element's children in its final size; an element that does not override it takes
        /// the size it is given.
        /// </summary>
        /// <param name="finalSize">The final size (the element's own Width and Height where set).</param>
        /// <returns>The size taken.</returns>
        protected virtual Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        private static void OnStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Style style = e.NewValue as Style;
            if (style == null)
            {
                return;
            }

            if (style.TargetType != null && !style.TargetType.IsInstanceOfType(d))
            {
                throw new InvalidOperationException("A style for " + style.TargetType.Name + " cannot be set on a " + d.GetType().Name + ".");
            }

            foreach (Setter setter in style.Setters)
            {
                d.SetValue(setter.Property, setter.Value);
            }
        }
    }
}

namespace System.Windows.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Input;
    using Microsoft.Xbox.Controls;

    /// <summary>
    /// An element that can take focus and that takes its look from a template.
    /// </summary>
    public class Control : FrameworkElement
    {
        /// <summary>
        /// The Template property.
        /// </summary>
        public static readonly DependencyProperty TemplateProperty =
            DependencyProperty.Register("Template", typeof(ControlTemplate), typeof(Control), new PropertyMetadata(null));

        private static readonly Dictionary<Assembly, Dictionary<Type, Style>> Themes = new Dictionary<Assembly, Dictionary<Type, Style>>();

        private ControlTemplate appliedTemplate;

        private FrameworkElement templateRoot;

        /// <summary>
        /// Raised when a thumb stick of the game pad moves while this control or one inside it has the
        /// focus.
        /// </summary>
        public event EventHandler<GamePadThumbStickMovedEventArgs> GamePadThumbStickMoved;

        /// <summary>
        /// Gets or sets the template; it is applied by ApplyTemplate or when the control is measured.
        /// </summary>
        public ControlTemplate Template
        {
            get { return (ControlTemplate)this.GetValue(TemplateProperty); }
            set { this.SetValue(TemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the key of the control's default style: the type whose style in its assembly's
        /// themes/generic.xaml gives the control the values it has none of its own for.
        /// </summary>
        protected object DefaultStyleKey { get; set; }

        internal override IEnumerable<DependencyObject> VisualChildren
        {
            get { return this.templateRoot == null ? new DependencyObject[0] : new DependencyObject[] { this.templateRoot }; }
        }

        internal FrameworkElement TemplateRoot
        {
            get { return this.templateRoot; }
        }

        /// <summary>
        /// Gives this control the focus: the control that had it raises LostFocus, then this one raises
        /// GotFocus; both go up the tree.
        /// </summary>
        /// <returns>True.</returns>
        public bool Focus()
        {
            return FocusManager.MoveFocus(this);
        }

        /// <summary>
        /// Applies the template when it has not been applied yet: its elements become the control's
        /// children and OnApplyTemplate is called. A control with no template of its own first takes the
        /// values of its default style.
        /// </summary>
        /// <returns>True when a template was applied; false when there is none or it was applied already.</returns>
        public bool ApplyTemplate()
        {
            if (this.Template == null)
            {
                this.ApplyDefaultStyle();
            }

            ControlTemplate template = this.Template;
            if (template == null || template == this.appliedTemplate)
            {
                return false;
            }

            if (template.TargetType != null && !template.TargetType.IsInstanceOfType(this))
            {
                throw new InvalidOperationException("A template for " + template.TargetType.Name + " cannot be applied to a " + this.GetType().Name + ".");
            }

            FrameworkElement oldRoot = this.templateRoot;
            this.appliedTemplate = template;
            this.templateRoot = template.CreateRoot(this);
            UIElement.Adopt(this, oldRoot, this.templateRoot);
            this.OnApplyTemplate();
            return true;
        }

        /// <summary>
        /// Raises a thumb stick move on this control, as the console does for the focused control; the
        /// move goes up to the controls around it until one handles it.
        /// </summary>
        /// <param name="side">The stick.</param>
        /// <param name="xPosition">Its horizontal position, from -1 (left) to 1 (right).</param>
        /// <returns>True when a control handled the move.</returns>
        public bool RaiseGamePadThumbStickMoved(GamePadSide side, double xPosition)
        {
            GamePadThumbStickMovedEventArgs e = new GamePadThumbStickMovedEventArgs { Side = side, XPosition = xPosition, OriginalSource = this };
            for (DependencyObject element = this; element != null && !e.Handled; element = System.Windows.Media.VisualTreeHelper.GetParent(element))
            {
                Control control = element as Control;
                EventHandler<GamePadThumbStickMovedEventArgs> handler = control == null ? null : control.GamePadThumbStickMoved;
                if (handler != null)
                {
                    handler(control, e);
                }
            }

            return e.Handled;
        }

        internal override void ApplyTemplateForLayout()
        {
            this.ApplyTemplate();
        }

        /// <summary>
        /// Sets the values of the style for DefaultStyleKey in its assembly's themes/generic.xaml that the
        /// control has no value of its own for; each assembly's theme is read once.
        /// </summary>
        private void ApplyDefaultStyle()
        {
            Type key = this.DefaultStyleKey as Type;
            if (key == null)
            {
                return;
            }

            Dictionary<Type, Style> theme;
            if (!Themes.TryGetValue(key.Assembly, out theme))
            {
                Resources.StreamResourceInfo info = Application.GetResourceStream(new Uri("/" + key.Assembly.GetName().Name + ";component/themes/generic.xaml", UriKind.Relative));
                if (info == null)
                {
                    theme = new Dictionary<Type, Style>();
                }
                else
                {
                    using (info.Stream)
                    {
                        theme = Markup.ComponentReader.LoadTheme(info.Stream);
                    }
                }

                Themes[key.Assembly] = theme;
            }

            Style style;
            if (theme.TryGetValue(key, out style))
            {
                foreach (Setter setter in style.Setters.Where(s => !this.HasLocalValue(s.Property)))
                {
                    this.SetValue(setter.Property, setter.Value);
                }
            }
        }

        /// <summary>
        /// Gets a named element of the applied template.
        /// </summary>
        /// <param name="childName">The name.</param>
        /// <returns>The element, or null when there is no template or no element of that name.</returns>
        protected DependencyObject GetTemplateChild(string childName)
        {
            return this.templateRoot == null ? null : this.templateRoot.FindName(childName) as DependencyObject;
        }
    }

    /// <summary>
    /// A control with one piece of content.
    /// </summary>
    public class ContentControl : Control
    {
        /// <summary>
        /// The Content property; content that is an element becomes the control's child.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(ContentControl), new PropertyMetadata(null, OnContentChanged));

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        public object Content
        {
            get { return this.GetValue(ContentProperty); }
            set { this.SetValue(ContentProperty, value); }
        }

        internal override IEnumerable<DependencyObject> VisualChildren
        {
            get
            {
                List<DependencyObject> children = new List<DependencyObject>();
                if (this.TemplateRoot != null)
                {
                    children.Add(this.TemplateRoot);
                }

                UIElement element = this.Content as UIElement;
                if (element != null)
                {
                    children.Add(element);
                }

                return children;
            }
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement.Adopt(d, e.OldValue, e.NewValue);
        }
    }

    /// <summary>
    /// The children of a panel; adding a child makes the panel its parent.
    /// </summary>
    public class UIElementCollection : System.Collections.ObjectModel.Collection<UIElement>
    {
        private readonly UIElement owner;

        internal UIElementCollection(UIElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            UIElement.Adopt(this.owner, null, item);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, UIElement item)
        {
            UIElement.Adopt(this.owner, this[index], item);
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            UIElement.Adopt(this.owner, this[index], null);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (UIElement item in this)
            {
                UIElement.Adopt(this.owner, item, null);
            }

            base.ClearItems();
        }
    }

    /// <summary>
    /// An element with any number of children.
    /// </summary>
    public class Panel : FrameworkElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Panel"/> class.
        /// </summary>
        public Panel()
        {
            this.Children = new UIElementCollection(this);
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        public UIElementCollection Children { get; private set; }

        internal override IEnumerable<DependencyObject> VisualChildren
        {
            get { return this.Children; }
        }
    }

    /// <summary>
    /// Shows a piece of content inside a template.
    /// </summary>
    public class ContentPresenter : FrameworkElement
    {
        /// <summary>
        /// The Content property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(ContentPresenter), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        public object Content
        {
            get { return this.GetValue(ContentProperty); }
            set { this.SetValue(ContentProperty, value); }
        }
    }

    /// <summary>
    /// A piece of text.
    /// </summary>
    public class TextBlock : FrameworkElement
    {
        /// <summary>
        /// The Text property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }
    }

    /// <summary>
    /// A text entry box.
    /// </summary>
    public class TextBox : Control
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; }
    }
}

namespace System.Windows.Documents
{
    /// <summary>
    /// A run of text inside a text block.
    /// </summary>
    public class Run : DependencyObject
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; }
    }
}

namespace System.Windows.Media
{
    using System.Linq;

    /// <summary>
    /// Walks the visual tree.
    /// </summary>
    public static class VisualTreeHelper
    {
        /// <summary>
        /// Counts an element's children.
        /// </summary>
        /// <param name="reference">The element.</param>
        /// <returns>The number of children.</returns>
        public static int GetChildrenCount(DependencyObject reference)
        {
            UIElement element = reference as UIElement;
            return element == null ? 0 : element.VisualChildren.Count();
        }

        /// <summary>
        /// Gets an element's child.
        /// </summary>
        /// <param name="reference">The element.</param>
        /// <param name="childIndex">The child's index.</param>
        /// <returns>The child.</returns>
        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return ((UIElement)reference).VisualChildren.ElementAt(childIndex);
        }

        /// <summary>
        /// Gets an element's parent.
        /// </summary>
        /// <param name="reference">The element.</param>
        /// <returns>The parent, or null at the root.</returns>
        public static DependencyObject GetParent(DependencyObject reference)
        {
            UIElement element = reference as UIElement;
            return element == null ? null : element.VisualParent;
        }
    }
}

namespace System.Windows.Input
{
    using System.Collections.Generic;

    /// <summary>
    /// Keeps the element that has the focus.
    /// </summary>
    public static class FocusManager
    {
        private static readonly Queue<Action> FocusEvents = new Queue<Action>();

        private static bool raisingFocusEvents;

        internal static object Focused { get; set; }

        /// <summary>
        /// Gets the element that has the focus.
        /// </summary>
        /// <returns>The focused element, or null.</returns>
        public static object GetFocusedElement()
        {
            return Focused;
        }

        /// <summary>
        /// Gives an element the focus. The element that had it raises LostFocus and the new one GotFocus,
        /// each up the tree; a focus move made by a handler raises its events after the current ones.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>True.</returns>
        internal static bool MoveFocus(UIElement element)
        {
            if (Focused == element)
            {
                return true;
            }

            UIElement old = Focused as UIElement;
            Focused = element;
            FocusEvents.Enqueue(() =>
            {
                if (old != null)
                {
                    old.RaiseFocusChange(false);
                }

                element.RaiseFocusChange(true);
            });
            if (!raisingFocusEvents)
            {
                raisingFocusEvents = true;
                try
                {
                    while (FocusEvents.Count > 0)
                    {
                        FocusEvents.Dequeue()();
                    }
                }
                finally
                {
                    raisingFocusEvents = false;
                }
            }

            return true;
        }

        internal static void Restart()
        {
            Focused = null;
            FocusEvents.Clear();
            raisingFocusEvents = false;
        }
    }
}
