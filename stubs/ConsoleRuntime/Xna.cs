// Stands in for the console's XNA game services: the Guide and its message boxes, and per-player storage
// containers kept in folders beside the app. Dialogs stay open until the console answers them.
namespace Microsoft.Xna.Framework
{
    using System.IO;
    using Microsoft.Xbox.Controls;

    /// <summary>
    /// The title's own files: the app's folder.
    /// </summary>
    public static class TitleContainer
    {
        /// <summary>
        /// Opens a file of the title.
        /// </summary>
        /// <param name="name">The file's path in the title.</param>
        /// <returns>The file's stream.</returns>
        public static Stream OpenStream(string name)
        {
            return File.OpenRead(RuntimeHelpers.MapPath(RuntimeHelpers.GameRoot + name));
        }
    }

    /// <summary>
    /// A controller index.
    /// </summary>
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four,
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// The icon of a message box.
    /// </summary>
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert,
    }

    /// <summary>
    /// A system dialog the Guide shows over the app. It stays open until the console's user answers it.
    /// </summary>
    public class GuideDialog
    {
        private readonly Action<int?> answered;

        internal GuideDialog(string kind, string title, string text, IList<string> buttons, int? trackingId, Action<int?> answered)
        {
            this.Kind = kind;
            this.Title = title;
            this.Text = text;
            this.Buttons = buttons;
            this.TrackingId = trackingId;
            this.answered = answered;
        }

        /// <summary>
        /// Gets what the dialog is for: MessageBox, Passcode, VideoSharing, SignIn, Upsell or Marketplace.
        /// </summary>
        public string Kind { get; private set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the button texts.
        /// </summary>
        public IList<string> Buttons { get; private set; }

        /// <summary>
        /// Gets the Kinect tracking id the dialog was opened for, or null for a controller.
        /// </summary>
        public int? TrackingId { get; private set; }

        /// <summary>
        /// Closes the dialog as the user answered it: with a button, or cancelled when null.
        /// </summary>
        /// <param name="button">The button index, or null.</param>
        public void Answer(int? button)
        {
            lock (Guide.OpenDialogs)
            {
                if (!Guide.OpenDialogs.Remove(this))
                {
                    return;
                }
            }

            this.answered(button);
        }
    }

    /// <summary>
    /// The console's Guide, which shows system dialogs over the app.
    /// </summary>
    public static class Guide
    {
        internal static readonly List<GuideDialog> OpenDialogs = new List<GuideDialog>();

        private static bool opened;

        /// <summary>
        /// Raised when a system dialog opens.
        /// </summary>
        public static event EventHandler<EventArgs> DialogOpened;

        /// <summary>
        /// Gets the open dialogs, oldest first.
        /// </summary>
        public static IList<GuideDialog> Dialogs
        {
            get { lock (OpenDialogs) { return OpenDialogs.ToArray(); } }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Guide is showing: set by the console when the user
        /// opens it, and true while a dialog is open.
        /// </summary>
        public static bool IsVisible
        {
            get { return opened || Dialogs.Count > 0; }
            set { opened = value; }
        }

        internal static void Restart()
        {
            lock (OpenDialogs)
            {
                OpenDialogs.Clear();
            }

            opened = false;
            DialogOpened = null;
        }

        internal static GuideDialog Show(string kind, string title, string text, IList<string> buttons, int? trackingId, Action<int?> answered)
        {
            GuideDialog dialog = new GuideDialog(kind, title, text, buttons ?? new List<string>(), trackingId, answered);
            lock (OpenDialogs)
            {
                OpenDialogs.Add(dialog);
            }

            EventHandler<EventArgs> handler = DialogOpened;
            if (handler != null)
            {
                handler(dialog, EventArgs.Empty);
            }

            return dialog;
        }
    }

    /// <summary>
    /// The outcome of a message box.
    /// </summary>
    public class MessageBoxCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="result">The chosen button, or null when cancelled.</param>
        /// <param name="userState">The user state.</param>
        public MessageBoxCompletedEventArgs(int? result, object userState)
            : base(null, result == null, userState)
        {
            this.Result = result;
        }

        /// <summary>
        /// Gets the index of the chosen button, or null when the box was cancelled.
        /// </summary>
        public int? Result { get; private set; }
    }

    /// <summary>
    /// A Guide message box.
    /// </summary>
    public class MessageBox
    {
        /// <summary>
        /// Raised when the box closes.
        /// </summary>
        public event EventHandler<MessageBoxCompletedEventArgs> Completed;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        public MessageBoxIcon Icon { get; set; }

        /// <summary>
        /// Gets or sets the button texts.
        /// </summary>
        public List<string> Buttons { get; set; }

        /// <summary>
        /// Opens the box for a controller.
        /// </summary>
        /// <param name="userState">The user state.</param>
        public void OpenAsync(object userState)
        {
            this.Open(null, userState);
        }

        /// <summary>
        /// Opens the box for a Kinect user.
        /// </summary>
        /// <param name="trackingId">The tracking id.</param>
        /// <param name="userState">The user state.</param>
        public void OpenAsync(int trackingId, object userState)
        {
            this.Open(trackingId, userState);
        }

        private void Open(int? trackingId, object userState)
        {
            Guide.Show("MessageBox", this.Title, this.Text, this.Buttons, trackingId, button =>
            {
                EventHandler<MessageBoxCompletedEventArgs> handler = this.Completed;
                if (handler != null)
                {
                    handler(this, new MessageBoxCompletedEventArgs(button, userState));
                }
            });
        }
    }

    /// <summary>
    /// The console's Kinect guide.
    /// </summary>
    public static class NuiGuide
    {
        /// <summary>
        /// Shows the Kinect troubleshooter.
        /// </summary>
        public static void ShowTroubleShooting()
        {
            Guide.Show("KinectTroubleShooting", null, null, null, null, button => { });
        }
    }
}

namespace Microsoft.Xna.Framework.Storage
{
    using System;
    using System.IO;
    using System.Threading.Tasks;

    /// <summary>
    /// A player's storage device: a folder per player beside the app.
    /// </summary>
    public class StorageDevice
    {
        private readonly PlayerIndex playerIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageDevice"/> class.
        /// </summary>
        /// <param name="playerIndex">The player.</param>
        public StorageDevice(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        /// <summary>
        /// Starts opening a container.
        /// </summary>
        /// <param name="displayName">The name shown to the user.</param>
        /// <param name="containerName">The container's name.</param>
        /// <param name="callback">Called when the container is open.</param>
        /// <param name="state">The user state.</param>
        /// <returns>The pending operation.</returns>
        public IAsyncResult BeginOpenContainer(string displayName, string containerName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Storage", this.playerIndex.ToString(), containerName);
            Task<StorageContainer> task = Task.Run(() => new StorageContainer(Directory.CreateDirectory(folder).FullName));
            if (callback != null)
            {
                task.ContinueWith(t => callback(t));
            }

            return task;
        }

        /// <summary>
        /// Ends opening a container.
        /// </summary>
        /// <param name="result">The pending operation.</param>
        /// <returns>The container.</returns>
        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }
    }

    /// <summary>
    /// An open storage container: a folder.
    /// </summary>
    public class StorageContainer : IDisposable
    {
        private readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// Creates or overwrites a file.
        /// </summary>
        /// <param name="file">The file name.</param>
        /// <returns>The file's stream.</returns>
        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(this.folder, file));
        }

        /// <summary>
        /// Opens a file.
        /// </summary>
        /// <param name="file">The file name.</param>
        /// <param name="mode">The open mode.</param>
        /// <returns>The file's stream.</returns>
        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(this.folder, file), mode);
        }

        /// <summary>
        /// Tells whether a file exists.
        /// </summary>
        /// <param name="file">The file name.</param>
        /// <returns>True when it exists.</returns>
        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(this.folder, file));
        }

        /// <summary>
        /// Closes the container.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
