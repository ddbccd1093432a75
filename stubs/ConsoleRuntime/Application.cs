// Stands in for the console's Silverlight-based app runtime: the running application, its host and the
// design-tool flag. The app's folder is the host's source, as on the console.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The host the application runs in.
    /// </summary>
    public class SilverlightHost
    {
        /// <summary>
        /// Gets the address the application was loaded from: the app's own folder.
        /// </summary>
        public Uri Source
        {
            get { return new Uri(AppContext.BaseDirectory); }
        }
    }

    /// <summary>
    /// Carries the launch parameters.
    /// </summary>
    public class StartupEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the launch parameters.
        /// </summary>
        public IDictionary<string, string> InitParams { get; internal set; }
    }

    /// <summary>
    /// Handles the application's start.
    /// </summary>
    /// <param name="sender">The application.</param>
    /// <param name="e">The launch parameters.</param>
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    /// <summary>
    /// The running application.
    /// </summary>
    public class Application
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Application"/> class; it becomes the current one.
        /// On the console each application runs in a process of its own, so what a process keeps (the
        /// UI queue and timers, open dialogs, the voice bar, focus and event subscriptions to the SDK)
        /// starts anew; gamers stay signed in and the sensor keeps its state.
        /// </summary>
        public Application()
        {
            this.Host = new SilverlightHost();
            Current = this;
            Deployment.Current.Dispatcher.Restart();
            Microsoft.Xna.Framework.GamerServices.Guide.Restart();
            Microsoft.Xna.Framework.GamerServices.SignedInGamer.Restart();
            Microsoft.Xna.Framework.Audio.SoundEffect.Restart();
            Microsoft.Xbox.Controls.VuiBar.Restart();
            Microsoft.Xbox.Input.Kinect.Restart();
            System.Windows.Input.FocusManager.Restart();
        }

        /// <summary>
        /// Raised when the console starts the application.
        /// </summary>
        public event StartupEventHandler Startup;

        /// <summary>
        /// Raised when the application ends.
        /// </summary>
        public event EventHandler Exit;

        /// <summary>
        /// Gets the current application.
        /// </summary>
        public static Application Current { get; private set; }

        /// <summary>
        /// Gets the host.
        /// </summary>
        public SilverlightHost Host { get; private set; }

        /// <summary>
        /// Gets or sets the element the application shows.
        /// </summary>
        public UIElement RootVisual { get; set; }

        /// <summary>
        /// Gets a value indicating whether the application has started and not ended.
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Opens a resource: "/Assembly;component/Path" in that assembly or beside the app, or a sound of
        /// the console's own.
        /// </summary>
        /// <param name="uriResource">The resource's address.</param>
        /// <returns>The resource, or null when there is none.</returns>
        public static Resources.StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            if (uriResource == Microsoft.Xbox.Media.Sounds.DefaultButtonBackUri)
            {
                return new Resources.StreamResourceInfo(Microsoft.Xna.Framework.Audio.SoundEffect.Silence(TimeSpan.FromMilliseconds(250)));
            }

            string[] parts = uriResource.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            string path = parts[parts.Length - 1];
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == parts[0]);
            string name = assembly == null ? null : assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(path.Replace('/', '.'), StringComparison.OrdinalIgnoreCase));
            if (name != null)
            {
                return new Resources.StreamResourceInfo(assembly.GetManifestResourceStream(name));
            }

            string file = Path.Combine(AppContext.BaseDirectory, path);
            return File.Exists(file) ? new Resources.StreamResourceInfo(File.OpenRead(file)) : null;
        }

        /// <summary>
        /// Loads a component's XAML from a resource ("/Assembly;component/Path.xaml") onto the component:
        /// the elements it describes become the component's content.
        /// </summary>
        /// <param name="component">The component, e.g. a user control whose generated code calls this.</param>
        /// <param name="resourceLocator">The XAML resource's address.</param>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            if (component == null || resourceLocator == null)
            {
                throw new ArgumentNullException(component == null ? "component" : "resourceLocator");
            }

            Resources.StreamResourceInfo info = GetResourceStream(resourceLocator);
            if (info == null)
            {
                throw new ArgumentException("There is no resource at " + resourceLocator.OriginalString + ".", "resourceLocator");
            }

            using (Stream xaml = info.Stream)
            {
                Markup.ComponentReader.Load(component, xaml);
            }
        }

        /// <summary>
        /// Starts the application with its launch parameters, as the console does; the root visual loads
        /// once the start has been handled.
        /// </summary>
        /// <param name="initParams">The launch parameters.</param>
        public void Launch(IDictionary<string, string> initParams)
        {
            this.IsRunning = true;
            StartupEventHandler handler = this.Startup;
            if (handler != null)
            {
                handler(this, new StartupEventArgs { InitParams = initParams });
            }

            FrameworkElement root = this.RootVisual as FrameworkElement;
            if (root != null)
            {
                Deployment.Current.Dispatcher.BeginInvoke(root.RaiseLoaded);
            }
        }

        /// <summary>
        /// Ends the application.
        /// </summary>
        public void Shutdown()
        {
            if (!this.IsRunning)
            {
                return;
            }

            this.IsRunning = false;
            EventHandler handler = this.Exit;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}

namespace System.Windows.Resources
{
    using System.IO;

    /// <summary>
    /// An opened resource.
    /// </summary>
    public class StreamResourceInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamResourceInfo"/> class.
        /// </summary>
        /// <param name="stream">The resource's stream.</param>
        public StreamResourceInfo(Stream stream)
        {
            this.Stream = stream;
        }

        /// <summary>
        /// Gets the resource's stream.
        /// </summary>
        public Stream Stream { get; private set; }
    }
}

namespace System.ComponentModel
{
    /// <summary>
    /// Tells whether the code runs inside a design tool; on the console it never does.
    /// </summary>
    public static class DesignerProperties
    {
        /// <summary>
        /// Gets a value indicating whether the code runs inside a design tool.
        /// </summary>
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}
