// Stands in for the console's Silverlight-based UI runtime: the controls the app's code derives from or
// creates (user controls, buttons, items controls, the grid), templates made from a factory in code or read
// from XAML, styles with setters, template part and visual state declarations, the visual state groups of a
// template, and the visual state a control went to. Nothing is drawn or animated, items are not turned into
// elements, and the grid does not lay out its cells.
namespace System.Windows
{
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// Declares a named part a control's template is expected to have.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplatePartAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the part's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the part's type.
        /// </summary>
        public Type Type { get; set; }
    }

    /// <summary>
    /// Declares a visual state a control goes to, and its group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplateVisualStateAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the state's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the state group's name.
        /// </summary>
        public string GroupName { get; set; }
    }

    /// <summary>
    /// A visual state of a template.
    /// </summary>
    public class VisualState : DependencyObject
    {
        /// <summary>
        /// Gets or sets the state's name.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// A group of visual states of a template, of which a control is in one at a time.
    /// </summary>
    public class VisualStateGroup : DependencyObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualStateGroup"/> class.
        /// </summary>
        public VisualStateGroup()
        {
            this.States = new Collection<VisualState>();
        }

        /// <summary>
        /// Gets or sets the group's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the states.
        /// </summary>
        public Collection<VisualState> States { get; private set; }
    }

    /// <summary>
    /// Moves controls between the visual states their templates declare and keeps the state each control
    /// is in.
    /// </summary>
    public class VisualStateManager : DependencyObject
    {
        private static readonly DependencyProperty CurrentStateProperty =
            DependencyProperty.RegisterAttached("CurrentState", typeof(string), typeof(VisualStateManager), null);

        private static readonly DependencyProperty VisualStateGroupsProperty =
            DependencyProperty.RegisterAttached("VisualStateGroups", typeof(IList), typeof(VisualStateManager), null);

        /// <summary>
        /// Moves a control to a visual state that its applied template declares; nothing is animated.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="stateName">The state.</param>
        /// <param name="useTransitions">Whether the change would be animated.</param>
        /// <returns>True when the template has the state; false, and the state is unchanged, otherwise.</returns>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            if (control == null || stateName == null)
            {
                throw new ArgumentNullException(control == null ? "control" : "stateName");
            }

            FrameworkElement root = control.TemplateRoot;
            if (root == null || !GetVisualStateGroups(root).Cast<VisualStateGroup>().Any(g => g.States.Any(s => s.Name == stateName)))
            {
                return false;
            }

            control.SetValue(CurrentStateProperty, stateName);
            return true;
        }

        /// <summary>
        /// Gets the visual state groups declared on an element, the root of a template.
        /// </summary>
        /// <param name="obj">The element.</param>
        /// <returns>The groups, to which more can be added.</returns>
        public static IList GetVisualStateGroups(FrameworkElement obj)
        {
            IList groups = (IList)obj.GetValue(VisualStateGroupsProperty);
            if (groups == null)
            {
                groups = new Collection<VisualStateGroup>();
                obj.SetValue(VisualStateGroupsProperty, groups);
            }

            return groups;
        }

        /// <summary>
        /// Gets the visual state a control last went to.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>The state's name, or null when it has gone to none.</returns>
        public static string GetCurrentState(Control control)
        {
            return (string)control.GetValue(CurrentStateProperty);
        }
    }

    /// <summary>
    /// A template for the elements that show a data item; its elements come from a factory.
    /// </summary>
    public class DataTemplate
    {
        private readonly Func<DependencyObject> factory;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTemplate"/> class.
        /// </summary>
        /// <param name="factory">Makes a new copy of the template's elements.</param>
        public DataTemplate(Func<DependencyObject> factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }

            this.factory = factory;
        }

        /// <summary>
        /// Makes a new copy of the template's elements.
        /// </summary>
        /// <returns>The root element of the copy.</returns>
        public DependencyObject LoadContent()
        {
            return this.factory();
        }
    }

    /// <summary>
    /// Sets one property's value as part of a style.
    /// </summary>
    public class Setter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Setter"/> class.
        /// </summary>
        public Setter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Setter"/> class.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        public Setter(DependencyProperty property, object value)
        {
            this.Property = property;
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the property.
        /// </summary>
        public DependencyProperty Property { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// A set of property values for elements of a type.
    /// </summary>
    public class Style
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Style"/> class.
        /// </summary>
        public Style()
        {
            this.Setters = new Collection<Setter>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Style"/> class.
        /// </summary>
        /// <param name="targetType">The type of element it is for.</param>
        public Style(Type targetType)
            : this()
        {
            this.TargetType = targetType;
        }

        /// <summary>
        /// Gets or sets the type of element it is for.
        /// </summary>
        public Type TargetType { get; set; }

        /// <summary>
        /// Gets the setters.
        /// </summary>
        public Collection<Setter> Setters { get; private set; }
    }
}

namespace System.Windows.Controls
{
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    /// <summary>
    /// A control's template; its elements come from a factory that names the parts.
    /// </summary>
    public class ControlTemplate
    {
        private readonly Func<Control, FrameworkElement> factory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlTemplate"/> class.
        /// </summary>
        /// <param name="factory">Makes a new copy of the template's elements, named parts included.</param>
        public ControlTemplate(Func<FrameworkElement> factory)
            : this(factory == null ? null : new Func<Control, FrameworkElement>(templatedParent => factory()))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlTemplate"/> class whose elements read
        /// values of the control they are made for (a template read from XAML, with template bindings).
        /// </summary>
        /// <param name="factory">Makes a new copy of the template's elements for a control.</param>
        internal ControlTemplate(Func<Control, FrameworkElement> factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }

            this.factory = factory;
        }

        /// <summary>
        /// Gets or sets the type of control it is for.
        /// </summary>
        public Type TargetType { get; set; }

        internal FrameworkElement CreateRoot(Control templatedParent)
        {
            return this.factory(templatedParent);
        }
    }

    /// <summary>
    /// A control made of other elements: its content.
    /// </summary>
    public class UserControl : Control
    {
        private UIElement content;

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        public UIElement Content
        {
            get
            {
                return this.content;
            }

            set
            {
                UIElement.Adopt(this, this.content, value);
                this.content = value;
            }
        }

        internal override System.Collections.Generic.IEnumerable<DependencyObject> VisualChildren
        {
            get { return this.content == null ? new DependencyObject[0] : new DependencyObject[] { this.content }; }
        }
    }

    /// <summary>
    /// A button.
    /// </summary>
    public class Button : Primitives.ButtonBase
    {
    }

    /// <summary>
    /// The items of an items control: its own, or those of its items source, which it follows.
    /// </summary>
    public class ItemCollection : Collection<object>
    {
        private bool fromSource;

        private bool filling;

        internal void Fill(IEnumerable source)
        {
            this.filling = true;
            try
            {
                this.Clear();
                if (source != null)
                {
                    foreach (object item in source)
                    {
                        this.Add(item);
                    }
                }
            }
            finally
            {
                this.filling = false;
            }

            this.fromSource = source != null;
        }

        protected override void InsertItem(int index, object item)
        {
            this.CheckChangeable();
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, object item)
        {
            this.CheckChangeable();
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this.CheckChangeable();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            this.CheckChangeable();
            base.ClearItems();
        }

        private void CheckChangeable()
        {
            if (this.fromSource && !this.filling)
            {
                throw new InvalidOperationException("The items come from the items source and cannot be changed here.");
            }
        }
    }

    /// <summary>
    /// A control that shows a list of items.
    /// </summary>
    public class ItemsControl : Control
    {
        /// <summary>
        /// The ItemsSource property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ItemsControl), new PropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// The ItemTemplate property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(ItemsControl), new PropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsControl"/> class.
        /// </summary>
        public ItemsControl()
        {
            this.Items = new ItemCollection();
        }

        /// <summary>
        /// Gets or sets the source of the items; the items follow a source that reports its changes.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template that shows each item.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)this.GetValue(ItemTemplateProperty); }
            set { this.SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        public ItemCollection Items { get; private set; }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ItemsControl control = (ItemsControl)d;
            INotifyCollectionChanged oldSource = e.OldValue as INotifyCollectionChanged;
            if (oldSource != null)
            {
                oldSource.CollectionChanged -= control.SourceChanged;
            }

            INotifyCollectionChanged newSource = e.NewValue as INotifyCollectionChanged;
            if (newSource != null)
            {
                newSource.CollectionChanged += control.SourceChanged;
            }

            control.Items.Fill((IEnumerable)e.NewValue);
        }

        private void SourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Items.Fill(this.ItemsSource);
        }
    }

    /// <summary>
    /// A row of a grid.
    /// </summary>
    public class RowDefinition : DependencyObject
    {
    }

    /// <summary>
    /// A column of a grid.
    /// </summary>
    public class ColumnDefinition : DependencyObject
    {
    }

    /// <summary>
    /// A panel of rows and columns; each child says its cell (its cells are not laid out).
    /// </summary>
    public class Grid : Panel
    {
        /// <summary>
        /// The Row attached property.
        /// </summary>
        public static readonly DependencyProperty RowProperty =
            DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), new PropertyMetadata(0));

        /// <summary>
        /// The Column attached property.
        /// </summary>
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), new PropertyMetadata(0));

        /// <summary>
        /// Initializes a new instance of the <see cref="Grid"/> class.
        /// </summary>
        public Grid()
        {
            this.RowDefinitions = new Collection<RowDefinition>();
            this.ColumnDefinitions = new Collection<ColumnDefinition>();
        }

        /// <summary>
        /// Gets the rows.
        /// </summary>
        public Collection<RowDefinition> RowDefinitions { get; private set; }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        public Collection<ColumnDefinition> ColumnDefinitions { get; private set; }

        /// <summary>
        /// Sets the row of an element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The row, from 0.</param>
        public static void SetRow(FrameworkElement element, int value)
        {
            CheckIndex(value);
            element.SetValue(RowProperty, value);
        }

        /// <summary>
        /// Gets the row of an element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The row, from 0.</returns>
        public static int GetRow(FrameworkElement element)
        {
            return (int)element.GetValue(RowProperty);
        }

        /// <summary>
        /// Sets the column of an element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The column, from 0.</param>
        public static void SetColumn(FrameworkElement element, int value)
        {
            CheckIndex(value);
            element.SetValue(ColumnProperty, value);
        }

        /// <summary>
        /// Gets the column of an element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The column, from 0.</returns>
        public static int GetColumn(FrameworkElement element)
        {
            return (int)element.GetValue(ColumnProperty);
        }

        private static void CheckIndex(int value)
        {
            if (value < 0)
            {
                throw new ArgumentException("A row or column cannot be negative.");
            }
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    using System.Windows.Resources;
    using Microsoft.Xbox.Media;
    using Microsoft.Xna.Framework.Audio;

    /// <summary>
    /// A control the user clicks.
    /// </summary>
    public class ButtonBase : ContentControl
    {
        /// <summary>
        /// Raised when the button is clicked.
        /// </summary>
        public event RoutedEventHandler Click;

        /// <summary>
        /// Clicks the button, as the console does when its user presses A on it (or selects it by voice or
        /// Kinect).
        /// </summary>
        public void RaiseClick()
        {
            this.OnClick();
        }

        /// <summary>
        /// Plays the button's click sound, when it has one, and raises Click.
        /// </summary>
        protected virtual void OnClick()
        {
            Uri sound = Sounds.GetButtonClickUri(this);
            StreamResourceInfo info = sound == null ? null : Application.GetResourceStream(sound);
            if (info != null)
            {
                using (info.Stream)
                {
                    SoundEffect.FromStream(info.Stream).Play();
                }
            }

            RoutedEventHandler handler = this.Click;
            if (handler != null)
            {
                handler(this, new RoutedEventArgs { OriginalSource = this });
            }
        }
    }
}
