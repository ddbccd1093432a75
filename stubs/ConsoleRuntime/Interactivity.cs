// Stands in for the Blend SDK's interactivity library that the console's Silverlight-based UI runtime loads
// with the app: behaviours, which attach to one element at a time.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// A piece of behaviour attached to an element.
    /// </summary>
    public abstract class Behavior : DependencyObject
    {
        private DependencyObject associatedObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="Behavior"/> class.
        /// </summary>
        /// <param name="associatedType">The type of element it attaches to.</param>
        protected Behavior(Type associatedType)
        {
            this.AssociatedType = associatedType;
        }

        /// <summary>
        /// Gets the type of element it attaches to.
        /// </summary>
        protected Type AssociatedType { get; private set; }

        /// <summary>
        /// Attaches the behaviour to an element, then calls OnAttached.
        /// </summary>
        /// <param name="dependencyObject">The element.</param>
        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == this.associatedObject)
            {
                return;
            }

            if (this.associatedObject != null)
            {
                throw new InvalidOperationException("The behaviour is attached to another element already.");
            }

            if (dependencyObject != null && !this.AssociatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException("The behaviour attaches to a " + this.AssociatedType.Name + " only.");
            }

            this.associatedObject = dependencyObject;
            this.SetAssociatedObject(dependencyObject);
            this.OnAttached();
        }

        /// <summary>
        /// Calls OnDetaching, then detaches the behaviour from its element.
        /// </summary>
        public void Detach()
        {
            if (this.associatedObject == null)
            {
                return;
            }

            this.OnDetaching();
            this.associatedObject = null;
            this.SetAssociatedObject(null);
        }

        internal abstract void SetAssociatedObject(DependencyObject dependencyObject);

        /// <summary>
        /// Called after the behaviour has been attached.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called before the behaviour is detached, while it is still attached.
        /// </summary>
        protected virtual void OnDetaching()
        {
        }
    }

    /// <summary>
    /// A piece of behaviour attached to an element of a type.
    /// </summary>
    /// <typeparam name="T">The type of element.</typeparam>
    public abstract class Behavior<T> : Behavior
        where T : DependencyObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Behavior{T}"/> class.
        /// </summary>
        protected Behavior()
            : base(typeof(T))
        {
        }

        /// <summary>
        /// Gets the element the behaviour is attached to, or null.
        /// </summary>
        public T AssociatedObject { get; private set; }

        internal override void SetAssociatedObject(DependencyObject dependencyObject)
        {
            this.AssociatedObject = (T)dependencyObject;
        }
    }
}
