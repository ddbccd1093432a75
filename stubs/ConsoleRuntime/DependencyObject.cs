// Stands in for the console's Silverlight-based UI runtime: the dependency-property store with change
// callbacks, and the element tree that the app's code sets and walks. No layout or rendering engine.
namespace System.Windows
{
    using System.Collections.Generic;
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
            return this.values.TryGetValue(dp, out value) ? value : dp.Metadata.DefaultValue;
        }

        /// <summary>
        /// Sets a property's value; a changed value calls the property's change callback.
        /// </summary>
        /// <param name="dp">The property.</param>
        /// <param name="value">The value.</param>
        public void SetValue(DependencyProperty dp, object value)
        {
            object oldValue = this.GetValue(dp);
            this.values[dp] = value;
            if (!object.Equals(oldValue, value) && dp.Metadata.PropertyChangedCallback != null)
            {
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(dp, oldValue, value));
            }
        }

        /// <summary>
        /// Clears a property's value, so it has its default again.
        /// </summary>
        /// <param name="dp">The property.</param>
        public void ClearValue(DependencyProperty dp)
        {
            object oldValue = this.GetValue(dp);
            this.values.Remove(dp);
            object newValue = this.GetValue(dp);
            if (!object.Equals(oldValue, newValue) && dp.Metadata.PropertyChangedCallback != null)
            {
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(dp, oldValue, newValue));
            }
        }

        /// <summary>
        /// Tells whether the calling thread may use this object.
        /// </summary>
        /// <returns>True on the UI thread.</returns>
        public bool CheckAccess()
        {
            return this.Dispatcher.CheckAccess();
        }
    }
}
