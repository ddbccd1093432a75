// Stands in for the console's Silverlight-based UI runtime: the element types the app's code sets or walks.
// An element keeps its properties, its parent and its children; nothing is measured or drawn.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.Linq;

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
        internal DependencyObject VisualParent { get; set; }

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

        internal virtual IEnumerable<DependencyObject> VisualChildren
        {
            get { return Enumerable.Empty<DependencyObject>(); }
        }

        internal static void Adopt(DependencyObject parent, object oldChild, object newChild)
        {
            UIElement oldElement = oldChild as UIElement;
            if (oldElement != null && oldElement.VisualParent == parent)
            {
                oldElement.VisualParent = null;
            }

            UIElement newElement = newChild as UIElement;
            if (newElement != null)
            {
                newElement.VisualParent = parent;
            }
        }
    }

    /// <summary>
    /// An element with a name, a parent and a Loaded event.
    /// </summary>
    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// Raised when the element has been loaded into the running tree.
        /// </summary>
        public event RoutedEventHandler Loaded;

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
        /// Gets the element's parent.
        /// </summary>
        public DependencyObject Parent
        {
            get { return this.VisualParent; }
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
    }
}

namespace System.Windows.Controls
{
    using System.Collections.Generic;
    using System.Windows.Input;

    /// <summary>
    /// An element that can take focus.
    /// </summary>
    public class Control : FrameworkElement
    {
        /// <summary>
        /// Gives this control the focus.
        /// </summary>
        /// <returns>True.</returns>
        public bool Focus()
        {
            FocusManager.Focused = this;
            return true;
        }
    }

    /// <summary>
    /// A control with one piece of content.
    /// </summary>
    public class ContentControl : Control
    {
        private object content;

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        public object Content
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

        internal override IEnumerable<DependencyObject> VisualChildren
        {
            get
            {
                UIElement element = this.content as UIElement;
                return element == null ? new DependencyObject[0] : new DependencyObject[] { element };
            }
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
        /// Gets or sets the content.
        /// </summary>
        public object Content { get; set; }
    }

    /// <summary>
    /// A piece of text.
    /// </summary>
    public class TextBlock : FrameworkElement
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; }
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
    /// <summary>
    /// Keeps the element that has the focus.
    /// </summary>
    public static class FocusManager
    {
        internal static object Focused { get; set; }

        /// <summary>
        /// Gets the element that has the focus.
        /// </summary>
        /// <returns>The focused element, or null.</returns>
        public static object GetFocusedElement()
        {
            return Focused;
        }
    }
}
