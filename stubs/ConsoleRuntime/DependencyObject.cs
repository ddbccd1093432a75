// Stands in for the console's Silverlight-based UI runtime: the dependency-property store with change
// callbacks and the bindings set on it, and the element tree that the app's code sets and walks. No layout
// or rendering engine.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.Windows.Data;
    using System.Windows.Threading;

    /// <summary>
    /// Called when a dependency property's value changes.
    /// </summary>
    /// <param name="d">The object whose value changed.</param>
    /// <param name="e">The old and new value.</param>
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    /// <summary>
    /// The old and new value of a changed dependency property.
    /// </summary>
    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DependencyPropertyChangedEventArgs"/> class.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        public DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            this.Property = property;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public DependencyProperty Property { get; private set; }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        public object OldValue { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public object NewValue { get; private set; }
    }

    /// <summary>
    /// The default value and change callback of a dependency property.
    /// </summary>
    public class PropertyMetadata
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyMetadata"/> class.
        /// </summary>
        /// <param name="defaultValue">The default value.</param>
        public PropertyMetadata(object defaultValue)
            : this(defaultValue, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyMetadata"/> class.
        /// </summary>
        /// <param name="propertyChangedCallback">The change callback.</param>
        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
            : this(null, propertyChangedCallback)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyMetadata"/> class.
        /// </summary>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="propertyChangedCallback">The change callback.</param>
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            this.DefaultValue = defaultValue;
            this.PropertyChangedCallback = propertyChangedCallback;
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        public object DefaultValue { get; private set; }

        /// <summary>
        /// Gets the change callback.
        /// </summary>
        public PropertyChangedCallback PropertyChangedCallback { get; private set; }
    }

    /// <summary>
    /// A property whose value an object keeps in its dependency-property store.
    /// </summary>
    public class DependencyProperty
    {
        private static readonly List<DependencyProperty> InheritedList = new List<DependencyProperty>();

        private DependencyProperty(string name, Type propertyType, PropertyMetadata metadata)
        {
            this.Name = name;
            this.PropertyType = propertyType;
            this.Metadata = metadata ?? new PropertyMetadata(null);
        }

        /// <summary>
        /// Gets the property's name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the property's value type.
        /// </summary>
        public Type PropertyType { get; private set; }

        internal PropertyMetadata Metadata { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether an element without a value of its own takes its
        /// parent's (as the data context does).
        /// </summary>
        internal bool Inherits { get; set; }

        internal static IList<DependencyProperty> InheritedProperties
        {
            get { lock (InheritedList) { return InheritedList.ToArray(); } }
        }

        /// <summary>
        /// Registers a property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="propertyType">The value type.</param>
        /// <param name="ownerType">The owner type.</param>
        /// <param name="typeMetadata">The default value and change callback.</param>
        /// <returns>The property.</returns>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(name, propertyType, typeMetadata);
        }

        /// <summary>
        /// Registers a property that an element without a value of its own takes from its parent.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="propertyType">The value type.</param>
        /// <param name="ownerType">The owner type.</param>
        /// <param name="typeMetadata">The default value and change callback.</param>
        /// <returns>The property.</returns>
        internal static DependencyProperty RegisterInherited(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            DependencyProperty property = new DependencyProperty(name, propertyType, typeMetadata) { Inherits = true };
            lock (InheritedList)
            {
                InheritedList.Add(property);
            }

            return property;
        }

        /// <summary>
        /// Registers an attached property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="propertyType">The value type.</param>
        /// <param name="ownerType">The owner type.</param>
        /// <param name="defaultMetadata">The default value and change callback.</param>
        /// <returns>The property.</returns>
        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return new DependencyProperty(name, propertyType, defaultMetadata);
        }
    }

    /// <summary>
    /// An object with a dependency-property store.
    /// </summary>
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        private readonly Dictionary<DependencyProperty, BindingExpression> bindings = new Dictionary<DependencyProperty, BindingExpression>();

        /// <summary>
        /// Raised after a property's value has changed, for the bindings that read it.
        /// </summary>
        internal event EventHandler<DependencyPropertyChangedEventArgs> ValueChanged;

        /// <summary>
        /// Gets the UI dispatcher.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return Deployment.Current.Dispatcher; }
        }

        /// <summary>
        /// Gets a property's value, or its default when none is set.
        /// </summary>
        /// <param name="dp">The property.</param>
        /// <returns>The value.</returns>
        public object GetValue(DependencyProperty dp)
        {
            object value;
            if (this.values.TryGetValue(dp, out value))
            {
                return value;
            }

            UIElement element = this as UIElement;
            if (dp.Inherits && element != null && element.VisualParent != null)
            {
                return element.VisualParent.GetValue(dp);
            }

            return dp.Metadata.DefaultValue;
        }

        /// <summary>
        /// Sets a property's value; a changed value calls the property's change callback. A one-way
        /// binding on the property is replaced by the value; a two-way binding passes it to its source.
        /// </summary>
        /// <param name="dp">The property.</param>
        /// <param name="value">The value.</param>
        public void SetValue(DependencyProperty dp, object value)
        {
            BindingExpression binding;
            if (this.bindings.TryGetValue(dp, out binding))
            {
                if (binding.ParentBinding.Mode == BindingMode.TwoWay)
                {
                    binding.UpdateSource(value);
                }
                else
                {
                    this.RemoveBinding(dp);
                }
            }

            this.SetValueFromBinding(dp, value);
        }

        /// <summary>
        /// Clears a property's value and any binding on it, so it has its default again.
        /// </summary>
        /// <param name="dp">The property.</param>
        public void ClearValue(DependencyProperty dp)
        {
            this.RemoveBinding(dp);
            object oldValue = this.GetValue(dp);
            this.values.Remove(dp);
            this.Changed(dp, oldValue, this.GetValue(dp));
        }

        /// <summary>
        /// Tells whether the calling thread may use this object.
        /// </summary>
        /// <returns>True on the UI thread.</returns>
        public bool CheckAccess()
        {
            return this.Dispatcher.CheckAccess();
        }

        internal bool HasLocalValue(DependencyProperty dp)
        {
            return this.values.ContainsKey(dp);
        }

        internal BindingExpression GetBinding(DependencyProperty dp)
        {
            BindingExpression binding;
            return this.bindings.TryGetValue(dp, out binding) ? binding : null;
        }

        internal void AddBinding(DependencyProperty dp, BindingExpression binding)
        {
            this.RemoveBinding(dp);
            this.bindings[dp] = binding;
        }

        internal void RemoveBinding(DependencyProperty dp)
        {
            BindingExpression binding;
            if (this.bindings.TryGetValue(dp, out binding))
            {
                this.bindings.Remove(dp);
                binding.Detach();
            }
        }

        internal void SetValueFromBinding(DependencyProperty dp, object value)
        {
            object oldValue = this.GetValue(dp);
            this.values[dp] = value;
            this.Changed(dp, oldValue, value);
        }

        internal void RaiseValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            EventHandler<DependencyPropertyChangedEventArgs> handler = this.ValueChanged;
            if (handler != null)
            {
                handler(this, new DependencyPropertyChangedEventArgs(dp, oldValue, newValue));
            }
        }

        private void Changed(DependencyProperty dp, object oldValue, object newValue)
        {
            if (object.Equals(oldValue, newValue))
            {
                return;
            }

            if (dp.Metadata.PropertyChangedCallback != null)
            {
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(dp, oldValue, newValue));
            }

            this.RaiseValueChanged(dp, oldValue, newValue);
            UIElement element = this as UIElement;
            if (dp.Inherits && element != null)
            {
                element.PropagateInherited(dp, oldValue, newValue);
            }
        }
    }
}
