// Stands in for the Ninject kernel, which no package registry here serves: a small working container
// with only the members the common part's IoC class calls.
namespace Ninject
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Ninject.Parameters;

    /// <summary>
    /// Marks a public settable property that the kernel fills when it activates or injects an object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Constructor)]
    public sealed class InjectAttribute : Attribute
    {
    }

    /// <summary>
    /// Thrown when the kernel cannot resolve a type.
    /// </summary>
    public class ActivationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ActivationException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The metadata a binding condition looks at.
    /// </summary>
    public interface IBindingMetadata
    {
        /// <summary>
        /// Gets the service type the binding is for.
        /// </summary>
        Type Service { get; }
    }

    /// <summary>
    /// A binding of a service type to the way its instances are made.
    /// </summary>
    public interface IBinding : IBindingMetadata
    {
    }

    /// <summary>
    /// A request to resolve a service.
    /// </summary>
    public interface IRequest
    {
        /// <summary>
        /// Gets the requested service type.
        /// </summary>
        Type Service { get; }

        /// <summary>
        /// Gets the condition a binding must meet.
        /// </summary>
        Func<IBindingMetadata, bool> Constraint { get; }
    }

    /// <summary>
    /// The syntax returned by To, where the scope is chosen.
    /// </summary>
    public interface IBindingInSyntax
    {
        /// <summary>
        /// Makes the binding hand out one instance, made at the first request.
        /// </summary>
        void InSingletonScope();
    }

    /// <summary>
    /// Binding syntax for a service type.
    /// </summary>
    /// <typeparam name="T">The service type.</typeparam>
    public interface IBindingToSyntax<T>
    {
        /// <summary>
        /// Binds the service to an implementation type.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation type.</typeparam>
        /// <returns>The scope syntax.</returns>
        IBindingInSyntax To<TImplementation>() where TImplementation : T;

        /// <summary>
        /// Binds the service to an implementation type.
        /// </summary>
        /// <param name="implementation">The implementation type.</param>
        /// <returns>The scope syntax.</returns>
        IBindingInSyntax To(Type implementation);

        /// <summary>
        /// Binds the service to one instance.
        /// </summary>
        /// <param name="value">The instance.</param>
        void ToConstant(T value);
    }

    /// <summary>
    /// What the kernel asks of a binding.
    /// </summary>
    internal interface IResolvingBinding : IBinding
    {
        object Resolve();

        void Remember(object instance);
    }

    /// <summary>
    /// A binding and its syntax in one.
    /// </summary>
    /// <typeparam name="T">The service type.</typeparam>
    internal class Binding<T> : IResolvingBinding, IBindingToSyntax<T>, IBindingInSyntax
    {
        private readonly StandardKernel kernel;

        public Binding(StandardKernel kernel, Type service)
        {
            this.kernel = kernel;
            this.Service = service;
        }

        public Type Service { get; private set; }

        public Type Implementation { get; private set; }

        public bool IsSingleton { get; private set; }

        public bool HasInstance { get; private set; }

        public object Instance { get; private set; }

        public IBindingInSyntax To<TImplementation>() where TImplementation : T
        {
            return this.To(typeof(TImplementation));
        }

        public IBindingInSyntax To(Type implementation)
        {
            this.Implementation = implementation;
            return this;
        }

        public void ToConstant(T value)
        {
            this.Remember(value);
        }

        public void InSingletonScope()
        {
            this.IsSingleton = true;
        }

        public void Remember(object instance)
        {
            this.Instance = instance;
            this.HasInstance = true;
        }

        public object Resolve()
        {
            if (this.HasInstance)
            {
                return this.Instance;
            }

            return this.kernel.Activate(this.Implementation, this.IsSingleton ? this : null);
        }
    }

    /// <summary>
    /// A request made by CreateRequest.
    /// </summary>
    internal class Request : IRequest
    {
        public Type Service { get; set; }

        public Func<IBindingMetadata, bool> Constraint { get; set; }
    }

    /// <summary>
    /// The kernel: keeps bindings and builds objects with constructor and property injection.
    /// </summary>
    public class StandardKernel
    {
        private readonly List<IBinding> bindings = new List<IBinding>();

        /// <summary>
        /// Starts a binding for a service type.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <returns>The binding syntax.</returns>
        public IBindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding<T>(this, typeof(T));
            this.bindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// Starts a binding for a service type.
        /// </summary>
        /// <param name="service">The service type.</param>
        /// <returns>The binding syntax.</returns>
        public IBindingToSyntax<object> Bind(Type service)
        {
            var binding = new Binding<object>(this, service);
            this.bindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// Resolves a service.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <returns>The instance.</returns>
        public T Get<T>()
        {
            return (T)this.Get(typeof(T));
        }

        /// <summary>
        /// Resolves a service: its one binding, or a new instance of an unbound concrete class.
        /// </summary>
        /// <param name="service">The service type.</param>
        /// <returns>The instance.</returns>
        public object Get(Type service)
        {
            lock (this.bindings)
            {
                return this.GetLocked(service);
            }
        }

        private object GetLocked(Type service)
        {
            var matches = this.GetBindings(service).ToList();
            if (matches.Count > 1)
            {
                throw new ActivationException("More than one binding matches " + service.FullName);
            }

            if (matches.Count == 1)
            {
                return ((IResolvingBinding)matches[0]).Resolve();
            }

            if (!IsSelfBindable(service))
            {
                throw new ActivationException("No binding is available for " + service.FullName);
            }

            return this.Activate(service, null);
        }

        /// <summary>
        /// Fills the [Inject] properties of an existing object.
        /// </summary>
        /// <param name="instance">The object.</param>
        public void Inject(object instance)
        {
            foreach (PropertyInfo property in instance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanWrite && property.IsDefined(typeof(InjectAttribute), true))
                {
                    property.SetValue(instance, this.Get(property.PropertyType), null);
                }
            }
        }

        /// <summary>
        /// Creates a request for a service.
        /// </summary>
        /// <param name="service">The service type.</param>
        /// <param name="constraint">The condition a binding must meet.</param>
        /// <param name="parameters">The parameters (unused here).</param>
        /// <param name="isOptional">Whether the request is optional.</param>
        /// <param name="isUnique">Whether one binding is expected.</param>
        /// <returns>The request.</returns>
        public IRequest CreateRequest(Type service, Func<IBindingMetadata, bool> constraint, IEnumerable<IParameter> parameters, bool isOptional, bool isUnique)
        {
            return new Request { Service = service, Constraint = constraint };
        }

        /// <summary>
        /// Tells whether a binding meets the request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>True when a binding for the service meets the condition.</returns>
        public bool CanResolve(IRequest request)
        {
            return this.GetBindings(request.Service).Any(b => request.Constraint == null || request.Constraint(b));
        }

        /// <summary>
        /// Gets the bindings of a service type.
        /// </summary>
        /// <param name="service">The service type.</param>
        /// <returns>The bindings, in the order they were made.</returns>
        public IEnumerable<IBinding> GetBindings(Type service)
        {
            return this.bindings.Where(b => b.Service == service).ToList();
        }

        /// <summary>
        /// Removes a binding.
        /// </summary>
        /// <param name="binding">The binding.</param>
        public void RemoveBinding(IBinding binding)
        {
            this.bindings.Remove(binding);
        }

        /// <summary>
        /// Builds an instance through its richest resolvable constructor, then injects its properties.
        /// A singleton binding remembers the instance before property injection, so two singletons
        /// may inject each other.
        /// </summary>
        internal object Activate(Type type, IResolvingBinding singletonBinding)
        {
            ConstructorInfo constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => this.CanGet(p.ParameterType)));
            if (constructor == null)
            {
                throw new ActivationException("No usable constructor for " + type.FullName);
            }

            object instance = constructor.Invoke(constructor.GetParameters().Select(p => this.Get(p.ParameterType)).ToArray());
            if (singletonBinding != null)
            {
                singletonBinding.Remember(instance);
            }

            this.Inject(instance);
            return instance;
        }

        private static bool IsSelfBindable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string);
        }

        private bool CanGet(Type type)
        {
            return this.GetBindings(type).Any() || IsSelfBindable(type);
        }
    }
}

namespace Ninject.Parameters
{
    /// <summary>
    /// A parameter passed with a request.
    /// </summary>
    public interface IParameter
    {
    }
}
