namespace Microsoft.Xbox.Samples.Video.Common.InversionOfControl
{
    using System;
    using System.Linq;

    using GalaSoft.MvvmLight.Messaging;
    using Ninject;
    using Ninject.Parameters;

    /// <summary>
    /// Inversion of Control container static helper class.
    /// </summary>
    public static class IoC
    {
        /// <summary>
        /// The IoC container
        /// </summary>
        private static StandardKernel container = new StandardKernel();

        /// <summary>
        /// Registers type TFrom is resolved via the IoC container to resolve TTo.
        /// </summary>
        /// <typeparam name="TFrom">Source type.</typeparam>
        /// <typeparam name="TTo">Target type of bind.</typeparam>
        public static void Register<TFrom, TTo>() where TFrom : class where TTo : TFrom
        {
            // Each Get creates a new TTo unless registered with RegisterAsSingleton.
            container.Bind<TFrom>().To<TTo>();
        }

        /// <summary>
        /// Registers an instance to a singleton.
        /// </summary>
        /// <typeparam name="TFrom">The type to register the instance for.</typeparam>
        /// <typeparam name="TTo">The type to register the instance as.</typeparam>
        public static void RegisterAsSingleton<TFrom, TTo>() where TFrom : class where TTo : TFrom
        {
            container.Bind<TFrom>().To<TTo>().InSingletonScope();
        }

        /// <summary>
        /// Registers type from is resolved via the IoC container to resolve to.
        /// </summary>
        /// <param name="from">The type to register.</param>
        /// <param name="to">The type to resolve.</param>
        public static void Register(Type from, Type to)
        {
            container.Bind(from).To(to);
        }

        /// <summary>
        /// Registers type from is resolved via the IoC container to resolve the instance instance.
        /// </summary>
        /// <param name="from">The type to register.</param>
        /// <param name="instance">The instance to associate with the type.</param>
        public static void Register(Type from, object instance)
        {
            container.Bind(from).ToConstant(instance);
        }

        ///  <summary>
        /// Resolves a registered type through our Ioc container.
        ///  </summary>
        ///  <typeparam name="T">The type to resolve.</typeparam>
        /// <returns>The instantiated type.</returns>
        public static T Get<T>() where T : class
        {
            // Ninject's Get throws for unresolvable types rather than returning null, so an unbound
            // messenger is not asked of the kernel.
            T result = typeof(T) == typeof(IMessenger) && !IsRegistered(typeof(T)) ? null : container.Get<T>();

            // We can get our MVVM lightweight messaging service.
            if (result == null && typeof(T) == typeof(IMessenger))
            {
                // This fallback for IMessenger applies when no messenger is bound.
                return (T)(object)Messenger.Default;
            }

            return result;
        }

        /// <summary>
        /// Get instance from IoC container using System.Type Argument
        /// </summary>
        /// <param name="type">System.Type argument</param>
        /// <returns>Returns object instance</returns>
        public static object Get(Type type)
        {
            return container.Get(type);
        }

        /// <summary>
        /// Registers the instance of the object in the IoC container.
        /// </summary>
        /// <typeparam name="T">The type to register.</typeparam>
        /// <param name="instance">The instance.</param>
        public static void Register<T>(T instance)
        {
            // The instance is shared by every later Get<T>; registering twice leaves two bindings
            // for T.
            container.Bind<T>().ToConstant(instance);
        }

        /// <summary>
        /// Buildups the specified instance with the already registered types from the IoC container.
        /// </summary>
        /// <typeparam name="T">The instance to build up.</typeparam>
        /// <param name="t">The instance to build up.</param>
        public static void Buildup<T>(T t)
        {
            container.Inject(t);
        }

        /// <summary>
        /// Clears our IoC container of any registrations
        /// </summary>
        public static void Clear()
        {
            // Instances already handed out keep living; only later calls see the empty kernel.
            container = new StandardKernel();
        }

        /// <summary>
        /// Determines whether the specified type is registered.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   <c>true</c> if the specified type is registered; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsRegistered(Type type)
        {
            // Any binding for the type counts, including conditional ones.
            return container.CanResolve(container.CreateRequest(type, binding => true, new IParameter[0], false, false));
        }

        /// <summary>
        /// Unregister interface binding type in container based on the specified interface type.
        /// </summary>
        /// <param name="interfaceType">Type of the interface.</param>
        public static void Unregister(Type interfaceType)
        {
            // Bindings are copied to a list first because RemoveBinding changes the collection
            // being iterated.
            var bindings = container.GetBindings(interfaceType).ToList();
            
            foreach (var b in bindings)
            {
                container.RemoveBinding(b);
            }
        }
    }
}
