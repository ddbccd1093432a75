// Stands in for the console's own part and no more: it loads the real App, passes the launch parameters,
// runs the UI loop, and turns typed lines into what the console and its user do. It prints what the app
// does: navigations, legend texts, dialogs, presence, posts, sounds and alerts.
namespace ConsoleHost
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Navigation;
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Xbox.Controls;
    using Microsoft.Xbox.Input;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
    using Microsoft.Xbox.Samples.Video.Services.Messages;
    using Microsoft.Xbox.Samples.Video.Services.Navigation;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.GamerServices;

    /// <summary>
    /// The console: the app, the console's user at the keyboard, and what the screen would show.
    /// </summary>
    public static class Program
    {
        private const string Help =
            "signin <gamertag> [offline] | signout <gamertag> | press A|B|X|Y|Back | say <phrase> | " +
            "kinect ready|notconnected | engage <player index> | answer <button>|cancel | guide open|close | quit";

        private static readonly Dictionary<string, string> Shown = new Dictionary<string, string>();

        private static XboxApplication.App app;

        /// <summary>
        /// Starts the app with the launch parameters given as name=value, and runs until it ends.
        /// </summary>
        /// <param name="args">Launch parameters, e.g. DataProviderImplementation=Cms CmsServer=http://127.0.0.1:5080/ XboxLaunchData=[guide].</param>
        public static void Main(string[] args)
        {
            app = new XboxApplication.App();
            Guide.DialogOpened += (dialog, e) => PrintDialog((GuideDialog)dialog);
            SocialNetworkLinkPost.Posted += (post, e) => Print("posted", ((SocialNetworkLinkPost)post).Title + " " + ((SocialNetworkLinkPost)post).TitleUri + " " + ((SocialNetworkLinkPost)post).PictureCaption);
            SoundEffect.Played += (sound, e) => Print("sound", "back");
            Messenger.Default.Register<EasRecievedMessage>(Shown, alert => Print("alert", alert.Message));

            app.Launch(args.Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : string.Empty));
            XboxApplicationFrame frame = (XboxApplicationFrame)app.RootVisual;
            frame.Navigated += (sender, e) => PrintNavigation(e.Uri);
            Console.WriteLine(Help);

            new Thread(ReadInput) { IsBackground = true }.Start();
            new Timer(state => Deployment.Current.Dispatcher.BeginInvoke(PrintChanges), null, 250, 250);
            Deployment.Current.Dispatcher.Run(() => !app.IsRunning, TimeSpan.FromDays(3650));
        }

        private static void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string typed = line.Trim();
                Deployment.Current.Dispatcher.BeginInvoke(() => Do(typed));
            }

            Deployment.Current.Dispatcher.BeginInvoke(app.Shutdown);
        }

        private static void Do(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0].ToLowerInvariant() : string.Empty;
            string rest = words.Length > 1 ? words[1] : string.Empty;
            try
            {
                switch (verb)
                {
                    case "signin":
                        string[] gamer = rest.Split(' ');
                        SignedInGamer.SignIn(gamer[0], !(gamer.Length > 1 && gamer[1] == "offline"));
                        break;
                    case "signout":
                        SignedInGamer.SignOut(rest);
                        break;
                    case "press":
                        ((XboxApplicationFrame)app.RootVisual).PressButton((GamePadButton)Enum.Parse(typeof(GamePadButton), rest, true));
                        break;
                    case "say":
                        Print("voice", VuiBar.Current.Hear(rest) ? "heard " + rest : "not recognized: " + rest);
                        break;
                    case "kinect":
                        Kinect.DeviceStatus = rest == "ready" ? KinectDeviceStatus.Ready : KinectDeviceStatus.NotConnected;
                        Kinect.CurrentInputModality = rest == "ready" ? Microsoft.Xbox.Input.InputModality.Kinect : Microsoft.Xbox.Input.InputModality.Gamepad;
                        break;
                    case "engage":
                        Kinect.Identify(new UserInformation { PlayerIndex = int.Parse(rest), TrackingId = int.Parse(rest) + 1 });
                        break;
                    case "answer":
                        GuideDialog dialog = Guide.Dialogs.First();
                        dialog.Answer(rest == "cancel" ? (int?)null : int.Parse(rest));
                        break;
                    case "guide":
                        Guide.IsVisible = rest == "open";
                        break;
                    case "quit":
                        app.Shutdown();
                        break;
                    case "":
                        break;
                    default:
                        Console.WriteLine(Help);
                        break;
                }
            }
            catch (Exception e)
            {
                Print("error", e.Message);
            }
        }

        private static void PrintNavigation(Uri page)
        {
            object data = IoC.Get<INavigationService>().GetPostNavigationData(new NavigationContext(page));
            Print("navigated", page.OriginalString.Split('?')[0] + (data == null ? string.Empty : " with " + Describe(data)));
        }

        private static void PrintDialog(GuideDialog dialog)
        {
            Print("dialog", dialog.Kind + ": " + dialog.Title + " " + dialog.Text + " [" + string.Join(", ", dialog.Buttons.Select((b, i) => i + " " + b)) + "]");
        }

        private static void PrintChanges()
        {
            if (app.RootVisual != null)
            {
                Show("legend", string.Join(" | ", Legend.GetButtonTexts(app.RootVisual).Zip(new[] { "A", "B", "X", "Y" }, (text, button) => button + ": " + text)));
            }

            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                object status;
                gamer.Presence.Properties.TryGetValue("PRESENCESTATUS", out status);
                Show("presence of " + gamer.Gamertag, status as string);
            }
        }

        private static void Show(string what, string value)
        {
            string before;
            if (value != null && (!Shown.TryGetValue(what, out before) || before != value))
            {
                Shown[what] = value;
                Print(what, value);
            }
        }

        private static string Describe(object data)
        {
            var title = data.GetType().GetProperty("Title") ?? data.GetType().GetProperty("Name");
            return data.GetType().Name + (title == null ? string.Empty : " \"" + title.GetValue(data) + "\"");
        }

        private static void Print(string what, string text)
        {
            Console.WriteLine("[{0}] {1}", what, text);
        }
    }
}
