// Stands in for the Expression Blend sample helper that follows a binding from code: the listener evaluates
// its binding against an element (the binding's own source, or else the element's data context) and calls
// its handler each time the bound value changes, the first value included.
namespace Expression.Samples.Interactivity.DataHelpers
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Carries a change of the value a binding listener follows.
    /// </summary>
    public class BindingChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BindingChangedEventArgs"/> class.
        /// </summary>
        /// <param name="e">The old and new value.</param>
        public BindingChangedEventArgs(DependencyPropertyChangedEventArgs e)
        {
            this.EventArgs = e;
        }

        /// <summary>
        /// Gets the old and new value.
        /// </summary>
        public DependencyPropertyChangedEventArgs EventArgs { get; private set; }
    }

    /// <summary>
    /// Follows the value of a binding evaluated against an element, and reports each change.
    /// </summary>
    public class BindingListener
    {
        private readonly ChangedHandler changedHandler;

        private Binding binding;

        private FrameworkElement element;

        private ValueHolder holder;

        /// <summary>
        /// Initializes a new instance of the <see cref="BindingListener"/> class.
        /// </summary>
        /// <param name="owner">The object the listener works for.</param>
        /// <param name="changedHandler">Called with this listener as sender each time the value changes.</param>
        public BindingListener(DependencyObject owner, ChangedHandler changedHandler)
        {
            this.Owner = owner;
            this.changedHandler = changedHandler;
        }

        /// <summary>
        /// Handles a change of the value a binding listener follows.
        /// </summary>
        /// <param name="sender">The listener.</param>
        /// <param name="e">The old and new value.</param>
        public delegate void ChangedHandler(object sender, BindingChangedEventArgs e);

        /// <summary>
        /// Gets the object the listener works for.
        /// </summary>
        public DependencyObject Owner { get; private set; }

        /// <summary>
        /// Gets or sets the binding followed; the value is followed while both a binding and an element
        /// are set, and clearing either stops it without a report.
        /// </summary>
        public Binding Binding
        {
            get
            {
                return this.binding;
            }

            set
            {
                this.binding = value;
                this.Listen();
            }
        }

        /// <summary>
        /// Gets or sets the element the binding is evaluated against: a binding without a source reads
        /// the element's data context.
        /// </summary>
        public FrameworkElement Element
        {
            get
            {
                return this.element;
            }

            set
            {
                if (value == this.element)
                {
                    return;
                }

                this.element = value;
                this.Listen();
            }
        }

        /// <summary>
        /// Gets the value followed, or null when nothing is followed.
        /// </summary>
        public object Value
        {
            get { return this.holder == null ? null : this.holder.GetValue(ValueHolder.ValueProperty); }
        }

        private void Listen()
        {
            if (this.holder != null)
            {
                this.holder.Listener = null;
                this.holder.ClearValue(ValueHolder.ValueProperty);
                this.holder.ClearValue(FrameworkElement.DataContextProperty);
                this.holder = null;
            }

            if (this.binding == null || this.element == null)
            {
                return;
            }

            this.holder = new ValueHolder { Listener = this };
            this.holder.SetBinding(FrameworkElement.DataContextProperty, new Binding("DataContext") { Source = this.element });
            this.holder.SetBinding(ValueHolder.ValueProperty, this.binding);
        }

        private void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.changedHandler != null)
            {
                this.changedHandler(this, new BindingChangedEventArgs(e));
            }
        }

        /// <summary>
        /// Holds the bound value, with the element's data context as its own.
        /// </summary>
        private class ValueHolder : FrameworkElement
        {
            public static readonly DependencyProperty ValueProperty =
                DependencyProperty.Register("Value", typeof(object), typeof(ValueHolder), new PropertyMetadata(null, OnValueChanged));

            public BindingListener Listener { get; set; }

            private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                BindingListener listener = ((ValueHolder)d).Listener;
                if (listener != null)
                {
                    listener.OnValueChanged(e);
                }
            }
        }
    }
}
