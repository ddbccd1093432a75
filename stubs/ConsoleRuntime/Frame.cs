// Stands in for the console SDK's application frame, legend, voice bar and sounds: the frame keeps its
// navigation history and raises Navigated; the voice bar recognizes phrases of its loaded grammars when
// the console's user speaks. Nothing is drawn or heard.
namespace System.Windows.Navigation
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The query string of the address a page was navigated to.
    /// </summary>
    public class NavigationContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationContext"/> class, as the frame gives it to
        /// the page at that address.
        /// </summary>
        /// <param name="source">The address.</param>
        public NavigationContext(Uri source)
        {
            string text = source.OriginalString;
            int query = text.IndexOf('?');
            this.QueryString = query < 0
                ? new Dictionary<string, string>()
                : text.Substring(query + 1).Split('&').Select(p => p.Split('=')).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : string.Empty);
        }

        /// <summary>
        /// Gets the query string's values.
        /// </summary>
        public IDictionary<string, string> QueryString { get; private set; }
    }

    /// <summary>
    /// Data of a completed navigation.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationEventArgs"/> class.
        /// </summary>
        /// <param name="content">The page.</param>
        /// <param name="uri">The address.</param>
        public NavigationEventArgs(object content, Uri uri)
        {
            this.Content = content;
            this.Uri = uri;
        }

        /// <summary>
        /// Gets the page.
        /// </summary>
        public object Content { get; private set; }

        /// <summary>
        /// Gets the address.
        /// </summary>
        public Uri Uri { get; private set; }
    }

    /// <summary>
    /// Handles a completed navigation.
    /// </summary>
    /// <param name="sender">The frame.</param>
    /// <param name="e">The navigation.</param>
    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
}

namespace Microsoft.Xbox.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Navigation;

    /// <summary>
    /// A button of the game pad.
    /// </summary>
    public enum GamePadButton
    {
        A,
        B,
        X,
        Y,
        Back,
        Start,
    }

    /// <summary>
    /// Carries the pressed button.
    /// </summary>
    public class GamePadButtonEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Gets or sets the button.
        /// </summary>
        public GamePadButton Button { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a handler has handled the press.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// The app's root frame: it shows one page at a time and keeps the pages visited before it.
    /// </summary>
    public class XboxApplicationFrame : ContentControl
    {
        private readonly Stack<Uri> history = new Stack<Uri>();

        /// <summary>
        /// Raised after a navigation.
        /// </summary>
        public event NavigatedEventHandler Navigated;

        /// <summary>
        /// Raised when a game pad button is pressed.
        /// </summary>
        public event EventHandler<GamePadButtonEventArgs> GamePadButtonDown;

        /// <summary>
        /// Gets the address of the page shown.
        /// </summary>
        public Uri CurrentSource { get; private set; }

        /// <summary>
        /// Gets a value indicating whether there is a page to go back to.
        /// </summary>
        public bool CanGoBack
        {
            get { return this.history.Count > 0; }
        }

        /// <summary>
        /// Shows the page at an address ("/Assembly;component/Path/Name.xaml"): an instance of the class
        /// of that name in that assembly, or no content when the page's assembly is not loaded.
        /// </summary>
        /// <param name="source">The address.</param>
        /// <returns>True.</returns>
        public bool Navigate(Uri source)
        {
            if (this.CurrentSource != null)
            {
                this.history.Push(this.CurrentSource);
            }

            this.Show(source);
            return true;
        }

        /// <summary>
        /// Shows the page before the current one again.
        /// </summary>
        public void GoBack()
        {
            if (!this.CanGoBack)
            {
                throw new InvalidOperationException("There is no page to go back to.");
            }

            this.Show(this.history.Pop());
        }

        /// <summary>
        /// Raises a game pad button press, as the console does when its user presses one.
        /// </summary>
        /// <param name="button">The button.</param>
        public void PressButton(GamePadButton button)
        {
            EventHandler<GamePadButtonEventArgs> handler = this.GamePadButtonDown;
            if (handler != null)
            {
                handler(this, new GamePadButtonEventArgs { Button = button, OriginalSource = this });
            }
        }

        private static object LoadPage(Uri source)
        {
            string[] parts = source.OriginalString.Split('?')[0].TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            if (parts.Length != 2)
            {
                return null;
            }

            string className = System.IO.Path.GetFileNameWithoutExtension(parts[1]);
            Type pageType = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetName().Name == parts[0])
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == className && typeof(UIElement).IsAssignableFrom(t));
            return pageType == null ? null : Activator.CreateInstance(pageType);
        }

        private void Show(Uri source)
        {
            this.CurrentSource = source;
            VuiCommand.EndViewLifetime();
            this.Content = LoadPage(source);
            NavigatedEventHandler handler = this.Navigated;
            if (handler != null)
            {
                handler(this, new NavigationEventArgs(this.Content, source));
            }
        }
    }

    /// <summary>
    /// The button legend the console shows along the bottom of the screen, set per element.
    /// </summary>
    public static class Legend
    {
        /// <summary>
        /// The A button's text.
        /// </summary>
        public static readonly DependencyProperty AButtonTextProperty = DependencyProperty.RegisterAttached("AButtonText", typeof(string), typeof(Legend), null);

        /// <summary>
        /// The B button's text.
        /// </summary>
        public static readonly DependencyProperty BButtonTextProperty = DependencyProperty.RegisterAttached("BButtonText", typeof(string), typeof(Legend), null);

        /// <summary>
        /// The X button's text.
        /// </summary>
        public static readonly DependencyProperty XButtonTextProperty = DependencyProperty.RegisterAttached("XButtonText", typeof(string), typeof(Legend), null);

        /// <summary>
        /// The Y button's text.
        /// </summary>
        public static readonly DependencyProperty YButtonTextProperty = DependencyProperty.RegisterAttached("YButtonText", typeof(string), typeof(Legend), null);

        /// <summary>
        /// Sets the A button's text.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The text.</param>
        public static void SetAButtonText(DependencyObject element, string value)
        {
            element.SetValue(AButtonTextProperty, value);
        }

        /// <summary>
        /// Sets the B button's text.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The text.</param>
        public static void SetBButtonText(DependencyObject element, string value)
        {
            element.SetValue(BButtonTextProperty, value);
        }

        /// <summary>
        /// Sets the X button's text.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The text.</param>
        public static void SetXButtonText(DependencyObject element, string value)
        {
            element.SetValue(XButtonTextProperty, value);
        }

        /// <summary>
        /// Sets the Y button's text.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The text.</param>
        public static void SetYButtonText(DependencyObject element, string value)
        {
            element.SetValue(YButtonTextProperty, value);
        }

        /// <summary>
        /// Gets the texts of the A, B, X and Y buttons.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The four texts.</returns>
        public static string[] GetButtonTexts(DependencyObject element)
        {
            return new[] { AButtonTextProperty, BButtonTextProperty, XButtonTextProperty, YButtonTextProperty }
                .Select(p => (string)element.GetValue(p))
                .ToArray();
        }
    }

    /// <summary>
    /// How long a voice command stays on offer.
    /// </summary>
    public enum VuiPersistence
    {
        ViewLifetime,
        VuiBarPrimaryCommand,
    }

    /// <summary>
    /// A voice command.
    /// </summary>
    public class VuiCommand
    {
        private static readonly List<VuiCommand> ViewCommands = new List<VuiCommand>();

        private VuiPersistence persistence;

        /// <summary>
        /// Raised when the command is spoken.
        /// </summary>
        public event EventHandler Executed;

        /// <summary>
        /// Gets or sets the value its phrase stands for.
        /// </summary>
        public string SemanticValue { get; set; }

        /// <summary>
        /// Gets or sets the text the voice bar shows.
        /// </summary>
        public string DisplayText { get; set; }

        /// <summary>
        /// Gets or sets how long the command is offered; a view-lifetime command is offered until the
        /// frame leaves the page.
        /// </summary>
        public VuiPersistence Persistence
        {
            get
            {
                return this.persistence;
            }

            set
            {
                this.persistence = value;
                lock (ViewCommands)
                {
                    ViewCommands.Remove(this);
                    if (value == VuiPersistence.ViewLifetime)
                    {
                        ViewCommands.Add(this);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the command run when it is spoken.
        /// </summary>
        public ICommand TargetCommand { get; set; }

        internal static IList<VuiCommand> OnView
        {
            get { lock (ViewCommands) { return ViewCommands.ToList(); } }
        }

        internal static void EndViewLifetime()
        {
            lock (ViewCommands)
            {
                ViewCommands.Clear();
            }
        }

        internal void Execute()
        {
            EventHandler handler = this.Executed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            if (this.TargetCommand != null && this.TargetCommand.CanExecute(null))
            {
                this.TargetCommand.Execute(null);
            }
        }
    }

    /// <summary>
    /// The console's own voice commands.
    /// </summary>
    public static class VuiCommands
    {
        private static VuiCommand goBackCommand = new VuiCommand { SemanticValue = "Go back", DisplayText = "Go back", Persistence = VuiPersistence.VuiBarPrimaryCommand };

        /// <summary>
        /// Gets the "go back" command.
        /// </summary>
        public static VuiCommand GoBack
        {
            get { return goBackCommand; }
        }

        internal static void Restart()
        {
            goBackCommand = new VuiCommand { SemanticValue = "Go back", DisplayText = "Go back", Persistence = VuiPersistence.VuiBarPrimaryCommand };
        }
    }

    /// <summary>
    /// Phrases the voice bar listens for, each with the value it stands for.
    /// </summary>
    public class VuiGrammar
    {
        private readonly Dictionary<string, string> phrases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Adds a phrase.
        /// </summary>
        /// <param name="phrase">The phrase.</param>
        /// <param name="semanticValue">The value it stands for.</param>
        public void AddPhrase(string phrase, string semanticValue)
        {
            this.phrases[phrase] = semanticValue;
        }

        internal bool TryRecognize(string phrase, out string semanticValue)
        {
            return this.phrases.TryGetValue(phrase, out semanticValue);
        }
    }

    /// <summary>
    /// The console's voice bar: the commands on offer, and recognition of the loaded grammars.
    /// </summary>
    public class VuiBar
    {
        private static VuiBar bar = new VuiBar();

        private readonly List<VuiGrammar> grammars = new List<VuiGrammar>();

        private VuiBar()
        {
            this.PrimaryCommands = new ObservableCollection<VuiCommand>();
            this.SecondaryCommands = new ObservableCollection<VuiCommand>();
        }

        /// <summary>
        /// Gets the voice bar.
        /// </summary>
        public static VuiBar Current
        {
            get { return bar; }
        }

        /// <summary>
        /// Gets a value indicating whether recognition runs.
        /// </summary>
        public bool IsRecognitionStarted { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the voice bar is up and listening to the user (after the
        /// user has said "Xbox"); the console sets it.
        /// </summary>
        public bool IsActiveListening { get; set; }

        /// <summary>
        /// Gets the primary commands.
        /// </summary>
        public ObservableCollection<VuiCommand> PrimaryCommands { get; private set; }

        /// <summary>
        /// Gets the secondary commands.
        /// </summary>
        public ObservableCollection<VuiCommand> SecondaryCommands { get; private set; }

        internal static void Restart()
        {
            bar = new VuiBar();
            VuiCommands.Restart();
            VuiCommand.EndViewLifetime();
        }

        /// <summary>
        /// Starts recognition.
        /// </summary>
        public void StartRecognition()
        {
            this.IsRecognitionStarted = true;
        }

        /// <summary>
        /// Stops recognition.
        /// </summary>
        public void StopRecognition()
        {
            this.IsRecognitionStarted = false;
        }

        /// <summary>
        /// Loads a grammar.
        /// </summary>
        /// <param name="grammar">The grammar.</param>
        public void LoadGrammar(VuiGrammar grammar)
        {
            if (!this.grammars.Contains(grammar))
            {
                this.grammars.Add(grammar);
            }
        }

        /// <summary>
        /// Unloads a grammar.
        /// </summary>
        /// <param name="grammar">The grammar.</param>
        public void UnloadGrammar(VuiGrammar grammar)
        {
            this.grammars.Remove(grammar);
        }

        /// <summary>
        /// Hears a phrase the console's user speaks: while recognition runs, a phrase of a loaded grammar
        /// runs the offered command with that value, and a console command on the bar is run by its own
        /// phrase.
        /// </summary>
        /// <param name="phrase">The phrase.</param>
        /// <returns>True when a command ran.</returns>
        public bool Hear(string phrase)
        {
            if (!this.IsRecognitionStarted)
            {
                return false;
            }

            string semanticValue = null;
            IEnumerable<VuiCommand> offered = this.PrimaryCommands.Concat(this.SecondaryCommands).Concat(VuiCommand.OnView);
            VuiCommand command = this.grammars.Any(g => g.TryRecognize(phrase, out semanticValue))
                ? offered.FirstOrDefault(c => c.SemanticValue == semanticValue)
                : offered.FirstOrDefault(c => c == VuiCommands.GoBack && string.Equals(c.DisplayText, phrase, StringComparison.OrdinalIgnoreCase));
            if (command == null)
            {
                return false;
            }

            command.Execute();
            return true;
        }
    }
}

namespace Microsoft.Xbox.Media
{
    using System;
    using System.Windows;

    /// <summary>
    /// The console's interface sounds.
    /// </summary>
    public static class Sounds
    {
        /// <summary>
        /// The sound a button plays when clicked.
        /// </summary>
        public static readonly DependencyProperty ButtonClickUriProperty = DependencyProperty.RegisterAttached("ButtonClickUri", typeof(Uri), typeof(Sounds), null);

        /// <summary>
        /// Gets the address of the console's default back sound.
        /// </summary>
        public static Uri DefaultButtonBackUri
        {
            get { return new Uri("/Microsoft.Xbox;component/Sounds/ButtonBack.wav", UriKind.Relative); }
        }

        /// <summary>
        /// Sets the sound a button plays when clicked; null for none.
        /// </summary>
        /// <param name="element">The button.</param>
        /// <param name="value">The sound's address.</param>
        public static void SetButtonClickUri(UIElement element, Uri value)
        {
            element.SetValue(ButtonClickUriProperty, value);
        }

        /// <summary>
        /// Gets the sound a button plays when clicked.
        /// </summary>
        /// <param name="element">The button.</param>
        /// <returns>The sound's address.</returns>
        public static Uri GetButtonClickUri(UIElement element)
        {
            return (Uri)element.GetValue(ButtonClickUriProperty);
        }
    }
}
