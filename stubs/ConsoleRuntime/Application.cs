// Stands in for the console's Silverlight-based app runtime: the running application, its host and the
// design-tool flag. The app's folder is the host's source, as on the console.
namespace System.Windows
{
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
    /// The running application.
    /// </summary>
    public class Application
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Application"/> class; it becomes the current one.
        /// </summary>
        public Application()
        {
            this.Host = new SilverlightHost();
            Current = this;
        }

        /// <summary>
        /// Gets the current application.
        /// </summary>
        public static Application Current { get; private set; }

        /// <summary>
        /// Gets the host.
        /// </summary>
        public SilverlightHost Host { get; private set; }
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
