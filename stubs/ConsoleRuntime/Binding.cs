// Stands in for the console's Silverlight-based UI runtime: data bindings. A binding reads its path from its
// source (or from the target's data context), converts the value and sets it on the target property, and
// reads again whenever an object along the path says a property on it changed (a dependency property of a
// dependency object, or INotifyPropertyChanged). A two-way binding writes a value set on the target back.
namespace System.Windows
{
    /// <summary>
    /// The path of a binding: property names separated by dots.
    /// </summary>
    public class PropertyPath
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyPath"/> class.
        /// </summary>
        /// <param name="path">The path, e.g. "Duration" or "Model.Title".</param>
        public PropertyPath(string path)
        {
            this.Path = path;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        public string Path { get; private set; }
    }
}

namespace System.Windows.Data
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Which way a binding passes values.
    /// </summary>
    public enum BindingMode
    {
        OneWay = 1,
        OneTime = 2,
        TwoWay = 3,
    }

    /// <summary>
    /// Converts a bound value for its target, and back.
    /// </summary>
    public interface IValueConverter
    {
        /// <summary>
        /// Converts a source value for the target.
        /// </summary>
        /// <param name="value">The source value.</param>
        /// <param name="targetType">The target property's type.</param>
        /// <param name="parameter">The binding's converter parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The target value.</returns>
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        /// <summary>
        /// Converts a target value back for the source.
        /// </summary>
        /// <param name="value">The target value.</param>
        /// <param name="targetType">The source property's type.</param>
        /// <param name="parameter">The binding's converter parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The source value.</returns>
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// Describes a binding: where the value comes from and how it is passed.
    /// </summary>
    public class Binding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Binding"/> class: one way, from the data context.
        /// </summary>
        public Binding()
        {
            this.Mode = BindingMode.OneWay;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Binding"/> class with a path.
        /// </summary>
        /// <param name="path">The path.</param>
        public Binding(string path)
            : this()
        {
            this.Path = new PropertyPath(path);
        }

        /// <summary>
        /// Gets or sets the path read from the source; none means the source itself.
        /// </summary>
        public PropertyPath Path { get; set; }

        /// <summary>
        /// Gets or sets the source; when none is set, the target's data context is the source.
        /// </summary>
        public object Source { get; set; }

        /// <summary>
        /// Gets or sets which way values are passed.
        /// </summary>
        public BindingMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the converter of the values.
        /// </summary>
        public IValueConverter Converter { get; set; }

        /// <summary>
        /// Gets or sets the parameter given to the converter.
        /// </summary>
        public object ConverterParameter { get; set; }
    }

    /// <summary>
    /// A binding as set on one property of one object.
    /// </summary>
    public class BindingExpression
    {
        private readonly DependencyObject target;

        private readonly DependencyProperty property;

        private readonly List<Action> unsubscribe = new List<Action>();

        private bool attached;

        private object leafObject;

        private PropertyInfo leafProperty;

        internal BindingExpression(DependencyObject target, DependencyProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.ParentBinding = binding;
        }

        /// <summary>
        /// Gets the binding.
        /// </summary>
        public Binding ParentBinding { get; private set; }

        /// <summary>
        /// Gets the object the path was last read from: the source, or the target's data context.
        /// </summary>
        public object DataItem { get; private set; }

        /// <summary>
        /// Writes the target's current value back to the source, when the binding is two-way.
        /// </summary>
        public void UpdateSource()
        {
            this.UpdateSource(this.target.GetValue(this.property));
        }

        internal void UpdateSource(object value)
        {
            if (this.ParentBinding.Mode != BindingMode.TwoWay || this.leafProperty == null || !this.leafProperty.CanWrite)
            {
                return;
            }

            if (this.ParentBinding.Converter != null)
            {
                value = this.ParentBinding.Converter.ConvertBack(value, this.leafProperty.PropertyType, this.ParentBinding.ConverterParameter, CultureInfo.CurrentCulture);
            }

            this.leafProperty.SetValue(this.leafObject, value);
        }

        internal void Attach()
        {
            this.attached = true;
            this.Refresh();
        }

        internal void Detach()
        {
            this.attached = false;
            this.Unsubscribe();
        }

        private void Refresh()
        {
            if (!this.attached)
            {
                return;
            }

            this.Unsubscribe();
            this.leafObject = null;
            this.leafProperty = null;
            object value = this.ParentBinding.Source;
            if (value == null)
            {
                FrameworkElement element = this.target as FrameworkElement;
                if (element != null)
                {
                    this.Watch(element, FrameworkElement.DataContextProperty.Name);
                    value = element.DataContext;
                }
            }

            this.DataItem = value;
            string path = this.ParentBinding.Path == null ? null : this.ParentBinding.Path.Path;
            string[] steps = string.IsNullOrEmpty(path) || path == "." ? new string[0] : path.Split('.');
            bool resolved = value != null;
            foreach (string step in steps)
            {
                if (value == null)
                {
                    resolved = false;
                    break;
                }

                this.Watch(value, step);
                PropertyInfo info = value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => p.Name == step && p.CanRead && p.GetIndexParameters().Length == 0);
                if (info == null)
                {
                    resolved = false;
                    break;
                }

                this.leafObject = value;
                this.leafProperty = info;
                value = info.GetValue(value);
            }

            if (resolved && this.ParentBinding.Converter != null)
            {
                value = this.ParentBinding.Converter.Convert(value, this.property.PropertyType, this.ParentBinding.ConverterParameter, CultureInfo.CurrentCulture);
            }

            this.target.SetValueFromBinding(this.property, resolved ? this.ForTarget(value) : this.property.Metadata.DefaultValue);
        }

        private object ForTarget(object value)
        {
            Type type = this.property.PropertyType;
            if (value == null)
            {
                return type.IsValueType ? this.property.Metadata.DefaultValue : null;
            }

            if (type.IsInstanceOfType(value))
            {
                return value;
            }

            if (type == typeof(string))
            {
                return System.Convert.ToString(value, CultureInfo.CurrentCulture);
            }

            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(plain) && !plain.IsEnum)
            {
                return System.Convert.ChangeType(value, plain, CultureInfo.CurrentCulture);
            }

            return this.property.Metadata.DefaultValue;
        }

        private void Watch(object source, string name)
        {
            if (this.ParentBinding.Mode == BindingMode.OneTime)
            {
                return;
            }

            INotifyPropertyChanged notifying = source as INotifyPropertyChanged;
            if (notifying != null)
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    {
                        this.Refresh();
                    }
                };
                notifying.PropertyChanged += handler;
                this.unsubscribe.Add(() => notifying.PropertyChanged -= handler);
            }

            DependencyObject dependencyObject = source as DependencyObject;
            if (dependencyObject != null)
            {
                EventHandler<DependencyPropertyChangedEventArgs> handler = (s, e) =>
                {
                    if (e.Property.Name == name)
                    {
                        this.Refresh();
                    }
                };
                dependencyObject.ValueChanged += handler;
                this.unsubscribe.Add(() => dependencyObject.ValueChanged -= handler);
            }
        }

        private void Unsubscribe()
        {
            foreach (Action action in this.unsubscribe)
            {
                action();
            }

            this.unsubscribe.Clear();
        }
    }

    /// <summary>
    /// Sets bindings on dependency objects.
    /// </summary>
    public static class BindingOperations
    {
        /// <summary>
        /// Binds a property of an object, replacing any binding it had.
        /// </summary>
        /// <param name="target">The object.</param>
        /// <param name="dp">The property.</param>
        /// <param name="binding">The binding.</param>
        /// <returns>The binding as set on the property.</returns>
        public static BindingExpression SetBinding(DependencyObject target, DependencyProperty dp, Binding binding)
        {
            if (target == null || dp == null || binding == null)
            {
                throw new ArgumentNullException(target == null ? "target" : dp == null ? "dp" : "binding");
            }

            BindingExpression expression = new BindingExpression(target, dp, binding);
            target.AddBinding(dp, expression);
            expression.Attach();
            return expression;
        }
    }
}
