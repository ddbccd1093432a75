// Stands in for the console SDK's input and Xbox Live authorization: Kinect state the console reports, the
// input event data of the console's controls, and XAuth tokens, which are issued for a signed-in gamer only.
namespace System.Windows
{
    /// <summary>
    /// How the user gave an input.
    /// </summary>
    public enum InputModality
    {
        Gamepad,
        Kinect,
        KinectWithoutFallback,
        Voice,
    }

    /// <summary>
    /// Carries how an input was given and by whom.
    /// </summary>
    public class InputModalityRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Gets or sets how the input was given.
        /// </summary>
        public InputModality InputModality { get; set; }

        /// <summary>
        /// Gets or sets the user who gave it.
        /// </summary>
        public UserInformation UserInformation { get; set; }
    }
}

namespace Microsoft.Xbox.Input
{
    using System;
    using System.Windows;

    /// <summary>
    /// The Kinect sensor's state.
    /// </summary>
    public enum KinectDeviceStatus
    {
        NotConnected,
        Initializing,
        Ready,
        Error,
    }

    /// <summary>
    /// Carries the sensor's new state.
    /// </summary>
    public class KinectDeviceStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the new state.
        /// </summary>
        public KinectDeviceStatus Status { get; internal set; }
    }

    /// <summary>
    /// Carries the user the sensor has identified.
    /// </summary>
    public class KinectUserIdentificationUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the user.
        /// </summary>
        public UserInformation UserInformation { get; internal set; }
    }

    /// <summary>
    /// The Kinect sensor's state as the console reports it.
    /// </summary>
    public static partial class Kinect
    {
        private static KinectDeviceStatus deviceStatus;

        /// <summary>
        /// Raised when the sensor's state changes.
        /// </summary>
        public static event EventHandler<KinectDeviceStatusChangedEventArgs> DeviceStatusChanged;

        /// <summary>
        /// Raised when the sensor identifies a user.
        /// </summary>
        public static event EventHandler<KinectUserIdentificationUpdateEventArgs> UserIdentificationUpdate;

        /// <summary>
        /// Gets or sets the sensor's state; the console sets it, and a change is raised.
        /// </summary>
        public static KinectDeviceStatus DeviceStatus
        {
            get
            {
                return deviceStatus;
            }

            set
            {
                if (deviceStatus == value)
                {
                    return;
                }

                deviceStatus = value;
                EventHandler<KinectDeviceStatusChangedEventArgs> handler = DeviceStatusChanged;
                if (handler != null)
                {
                    handler(null, new KinectDeviceStatusChangedEventArgs { Status = value });
                }
            }
        }

        internal static void Restart()
        {
            DeviceStatusChanged = null;
            UserIdentificationUpdate = null;
        }

        /// <summary>
        /// Reports a user the sensor has identified, who becomes the engaged user.
        /// </summary>
        /// <param name="user">The user.</param>
        public static void Identify(UserInformation user)
        {
            EngagedUserInformation = user;
            EventHandler<KinectUserIdentificationUpdateEventArgs> handler = UserIdentificationUpdate;
            if (handler != null)
            {
                handler(null, new KinectUserIdentificationUpdateEventArgs { UserInformation = user });
            }
        }
    }
}

namespace Microsoft.Xbox.Security.XAuth
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using Microsoft.Xna.Framework.GamerServices;

    /// <summary>
    /// The console's Xbox Live authorization service.
    /// </summary>
    public static class XAuthService
    {
        /// <summary>
        /// Gets a value indicating whether the service runs.
        /// </summary>
        public static bool IsStarted { get; private set; }

        /// <summary>
        /// Starts the service.
        /// </summary>
        /// <param name="useTestEnvironment">Whether the test environment is used.</param>
        public static void Start(bool useTestEnvironment)
        {
            IsStarted = true;
        }

        /// <summary>
        /// Drops the cached tokens; tokens are not cached here.
        /// </summary>
        public static void ReleaseTokens()
        {
        }
    }

    /// <summary>
    /// A token for a relying party, issued for a gamer.
    /// </summary>
    public class XAuthToken
    {
        private readonly byte[] bytes;

        internal XAuthToken(ulong userId, byte[] bytes)
        {
            this.UserId = userId;
            this.bytes = bytes;
        }

        /// <summary>
        /// Gets the gamer's Xbox Live user id.
        /// </summary>
        public ulong UserId { get; private set; }

        /// <summary>
        /// Gets the token's bytes.
        /// </summary>
        /// <returns>The bytes.</returns>
        public byte[] GetBytes()
        {
            return (byte[])this.bytes.Clone();
        }
    }

    /// <summary>
    /// Carries an issued token.
    /// </summary>
    public class XAuthTokenCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the token.
        /// </summary>
        public XAuthToken Token { get; internal set; }
    }

    /// <summary>
    /// A request for a token.
    /// </summary>
    public class XAuthTokenRequest
    {
        /// <summary>
        /// Raised when the token is issued.
        /// </summary>
        public event EventHandler<XAuthTokenCompletedEventArgs> Completed;

        /// <summary>
        /// Requests a token for the gamer on a controller; it throws when no gamer there is signed in to
        /// Xbox Live or the service has not started.
        /// </summary>
        /// <param name="playerIndex">The controller.</param>
        /// <param name="relyingParty">The relying party's address.</param>
        public void GetTokenAsync(int playerIndex, Uri relyingParty)
        {
            SignedInGamer gamer = Gamer.SignedInGamers.FirstOrDefault(g => (int)g.PlayerIndex == playerIndex && g.IsSignedInToLive);
            if (!XAuthService.IsStarted || gamer == null)
            {
                throw new InvalidOperationException("No gamer signed in to Xbox Live on that controller.");
            }

            byte[] token = Encoding.ASCII.GetBytes("xuid=" + gamer.Xuid + "&gamertag=" + gamer.Gamertag + "&rp=" + relyingParty);
            Task.Run(() =>
            {
                EventHandler<XAuthTokenCompletedEventArgs> handler = this.Completed;
                if (handler != null)
                {
                    handler(this, new XAuthTokenCompletedEventArgs { Token = new XAuthToken(gamer.Xuid, token) });
                }
            });
        }
    }
}
