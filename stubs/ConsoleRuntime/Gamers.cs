// Stands in for the console's XNA game services for gamers: who is signed in (only the console signs a
// gamer in or out), privileges, presence, parental ratings, video-sharing consent and social posts. Gold,
// purchase and social privileges answer no unless a caller of the console's side grants them.
namespace Microsoft.Xna.Framework.GamerServices
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using Microsoft.Xbox.Controls;

    /// <summary>
    /// A gamer's profile.
    /// </summary>
    public class GamerProfile
    {
        /// <summary>
        /// Gets the gamer picture: a blank picture, since no profile service is reached.
        /// </summary>
        /// <returns>The picture's stream.</returns>
        public System.IO.Stream GetGamerPicture()
        {
            return new System.IO.MemoryStream(new byte[64 * 64 * 4]);
        }
    }

    /// <summary>
    /// A gamer.
    /// </summary>
    public class Gamer
    {
        internal static readonly List<SignedInGamer> Gamers = new List<SignedInGamer>();

        /// <summary>
        /// Gets the signed-in gamers.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { lock (Gamers) { return new SignedInGamerCollection(Gamers.ToList()); } }
        }

        /// <summary>
        /// Gets the gamertag.
        /// </summary>
        public string Gamertag { get; internal set; }

        /// <summary>
        /// Gets the gamer's profile.
        /// </summary>
        /// <returns>The profile.</returns>
        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    /// <summary>
    /// The signed-in gamers.
    /// </summary>
    public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection(IList<SignedInGamer> gamers)
            : base(gamers)
        {
        }
    }

    /// <summary>
    /// Carries the gamer who signed in.
    /// </summary>
    public class SignedInEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the gamer.
        /// </summary>
        public SignedInGamer Gamer { get; internal set; }
    }

    /// <summary>
    /// Carries the gamer who signed out.
    /// </summary>
    public class SignedOutEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the gamer.
        /// </summary>
        public SignedInGamer Gamer { get; internal set; }
    }

    /// <summary>
    /// The outcome of a parental-control passcode prompt.
    /// </summary>
    public class ShowParentControlPasscodeCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether the right passcode was entered.
        /// </summary>
        public bool PassCodeEntered { get; internal set; }

        /// <summary>
        /// Gets the user state.
        /// </summary>
        public object UserState { get; internal set; }
    }

    /// <summary>
    /// What a gamer's account allows. The console's side grants a privilege; each starts as no.
    /// </summary>
    public class GamerPrivileges
    {
        /// <summary>
        /// Gets or sets a value indicating whether premium (Gold) video is allowed.
        /// </summary>
        public bool AllowPremiumVideo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether unrated or restricted programming may be shown with a warning.
        /// </summary>
        public bool AllowUnsafeProgramming { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether posting to social networks is allowed.
        /// </summary>
        public bool AllowSocialNetworkAccess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether purchases are allowed.
        /// </summary>
        public bool AllowPurchaseContent { get; set; }
    }

    /// <summary>
    /// A gamer's rich presence.
    /// </summary>
    public class GamerPresence
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        /// <summary>
        /// Gets or sets the presence mode.
        /// </summary>
        public string PresenceModeString { get; set; }

        /// <summary>
        /// Gets the presence properties.
        /// </summary>
        public IDictionary<string, object> Properties
        {
            get { return this.properties; }
        }
    }

    /// <summary>
    /// A signed-in gamer.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        private SignedInGamer()
        {
            this.Presence = new GamerPresence();
            this.Privileges = new GamerPrivileges();
        }

        /// <summary>
        /// Raised when a gamer signs in.
        /// </summary>
        public static event EventHandler<SignedInEventArgs> SignedIn;

        /// <summary>
        /// Raised when a gamer signs out.
        /// </summary>
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        /// <summary>
        /// Raised when a passcode prompt this gamer opened closes.
        /// </summary>
        public event EventHandler<ShowParentControlPasscodeCompletedEventArgs> ShowParentControlPasscodeCompleted;

        /// <summary>
        /// Gets the controller index.
        /// </summary>
        public PlayerIndex PlayerIndex { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the gamer is signed in to Xbox Live.
        /// </summary>
        public bool IsSignedInToLive { get; private set; }

        /// <summary>
        /// Gets the Xbox Live user id.
        /// </summary>
        public ulong Xuid { get; private set; }

        /// <summary>
        /// Gets the presence.
        /// </summary>
        public GamerPresence Presence { get; private set; }

        /// <summary>
        /// Gets the privileges.
        /// </summary>
        public GamerPrivileges Privileges { get; private set; }

        /// <summary>
        /// Signs a gamer in on the next free controller, as the console does when its user signs in.
        /// </summary>
        /// <param name="gamertag">The gamertag.</param>
        /// <param name="signedInToLive">Whether the gamer is on Xbox Live.</param>
        /// <returns>The gamer.</returns>
        public static SignedInGamer SignIn(string gamertag, bool signedInToLive)
        {
            SignedInGamer gamer;
            lock (Gamers)
            {
                PlayerIndex index = Enum.GetValues(typeof(PlayerIndex)).Cast<PlayerIndex>().First(i => Gamers.All(g => g.PlayerIndex != i));
                gamer = new SignedInGamer
                {
                    Gamertag = gamertag,
                    PlayerIndex = index,
                    IsSignedInToLive = signedInToLive,
                    Xuid = 2533274790000000UL + Encoding.UTF8.GetBytes(gamertag).Aggregate(0UL, (hash, b) => ((hash * 31) + b) % 1000000UL),
                };
                Gamers.Add(gamer);
                Gamers.Sort((a, b) => a.PlayerIndex.CompareTo(b.PlayerIndex));
            }

            EventHandler<SignedInEventArgs> handler = SignedIn;
            if (handler != null)
            {
                handler(null, new SignedInEventArgs { Gamer = gamer });
            }

            return gamer;
        }

        /// <summary>
        /// Signs a gamer out, as the console does when its user signs out.
        /// </summary>
        /// <param name="gamertag">The gamertag.</param>
        public static void SignOut(string gamertag)
        {
            SignedInGamer gamer;
            lock (Gamers)
            {
                gamer = Gamers.FirstOrDefault(g => g.Gamertag == gamertag);
                Gamers.Remove(gamer);
            }

            EventHandler<SignedOutEventArgs> handler = SignedOut;
            if (gamer != null && handler != null)
            {
                handler(null, new SignedOutEventArgs { Gamer = gamer });
            }
        }

        internal static void Restart()
        {
            SignedIn = null;
            SignedOut = null;
            ContentRating.Restart();
            VideoSharing.Restart();
            SocialNetworkLinkPost.Restart();
        }

        /// <summary>
        /// Shows the sign-in dialog; the console's user signs in through the console.
        /// </summary>
        /// <param name="paneCount">The number of panes.</param>
        /// <param name="onlineOnly">Whether only online profiles are offered.</param>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Guide.Show("SignIn", null, null, null, null, button => { });
        }

        /// <summary>
        /// Shows the sign-in dialog for a Kinect user.
        /// </summary>
        /// <param name="trackingId">The tracking id.</param>
        /// <param name="onlineOnly">Whether only online profiles are offered.</param>
        public static void ShowSignInForTrackedUser(int trackingId, bool onlineOnly)
        {
            Guide.Show("SignIn", null, null, null, trackingId, button => { });
        }

        /// <summary>
        /// Shows the Gold upsell; it grants nothing by itself.
        /// </summary>
        public void ShowUpSell()
        {
            Guide.Show("Upsell", this.Gamertag, null, null, null, button => { });
        }

        /// <summary>
        /// Shows the Gold upsell for a Kinect user; it grants nothing by itself.
        /// </summary>
        /// <param name="trackingId">The tracking id.</param>
        public void ShowUpSell(int trackingId)
        {
            Guide.Show("Upsell", this.Gamertag, null, null, trackingId, button => { });
        }

        /// <summary>
        /// Shows the marketplace for an offer; it completes when the dialog is answered.
        /// </summary>
        /// <param name="trackingId">The Kinect tracking id, or null.</param>
        /// <param name="purchaseOrder">The offer.</param>
        /// <param name="callback">Called when the dialog closes.</param>
        /// <param name="state">The user state.</param>
        /// <returns>The pending purchase.</returns>
        public IAsyncResult BeginShowMarketplace(int? trackingId, string purchaseOrder, AsyncCallback callback, object state)
        {
            TaskCompletionSource<int?> answer = new TaskCompletionSource<int?>(state);
            Guide.Show("Marketplace", this.Gamertag, purchaseOrder, new List<string> { "Buy", "Cancel" }, trackingId, button =>
            {
                answer.SetResult(button);
                if (callback != null)
                {
                    callback(answer.Task);
                }
            });
            return answer.Task;
        }

        /// <summary>
        /// Ends a purchase: a receipt when the gamer chose to buy and may purchase, else it throws.
        /// </summary>
        /// <param name="result">The pending purchase.</param>
        /// <returns>The receipt.</returns>
        public string EndShowMarketplace(IAsyncResult result)
        {
            if (((Task<int?>)result).Result != 0 || !this.Privileges.AllowPurchaseContent)
            {
                throw new InvalidOperationException("The purchase was not completed.");
            }

            return "receipt-" + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Asks for the parental-control passcode.
        /// </summary>
        /// <param name="userState">The user state.</param>
        public void ShowParentalControlPasscodeAsync(object userState)
        {
            this.AskPasscode(null, userState);
        }

        /// <summary>
        /// Asks a Kinect user for the parental-control passcode.
        /// </summary>
        /// <param name="trackingId">The tracking id.</param>
        /// <param name="userState">The user state.</param>
        public void ShowParentalControlPasscodeAsync(int trackingId, object userState)
        {
            this.AskPasscode(trackingId, userState);
        }

        private void AskPasscode(int? trackingId, object userState)
        {
            Guide.Show("Passcode", this.Gamertag, null, new List<string> { "Passcode entered", "Cancel" }, trackingId, button =>
            {
                EventHandler<ShowParentControlPasscodeCompletedEventArgs> handler = this.ShowParentControlPasscodeCompleted;
                if (handler != null)
                {
                    handler(this, new ShowParentControlPasscodeCompletedEventArgs { PassCodeEntered = button == 0, UserState = userState });
                }
            });
        }
    }

    /// <summary>
    /// What a parental rating check is for.
    /// </summary>
    public enum ContentAccessType
    {
        ViewMovie,
    }

    /// <summary>
    /// The outcome of a rating check that may have asked for the passcode.
    /// </summary>
    public class ContentAccessConfirmationCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether the content may be seen.
        /// </summary>
        public bool Result { get; internal set; }

        /// <summary>
        /// Gets the user state.
        /// </summary>
        public object UserState { get; internal set; }
    }

    /// <summary>
    /// A parental rating (type 1 movie, 2 TV; system 0 is the US system; a level), checked against the
    /// console's family settings.
    /// </summary>
    public class ContentRating
    {
        private const uint UsLocale = 36;

        private static readonly ContentRating UnratedRating = new ContentRating(0, 0, -1);

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentRating"/> class.
        /// </summary>
        /// <param name="ratingType">1 for movies, 2 for TV.</param>
        /// <param name="ratingSystem">The rating system.</param>
        /// <param name="ratingLevel">The level.</param>
        public ContentRating(int ratingType, int ratingSystem, int ratingLevel)
        {
            this.RatingType = ratingType;
            this.RatingSystem = ratingSystem;
            this.RatingLevel = ratingLevel;
        }

        /// <summary>
        /// Raised when an asynchronous check completes.
        /// </summary>
        public static event EventHandler<ContentAccessConfirmationCompletedEventArgs> AccessConfirmationCompleted;

        /// <summary>
        /// Gets the rating of unrated content.
        /// </summary>
        public static ContentRating Unrated
        {
            get { return UnratedRating; }
        }

        /// <summary>
        /// Gets or sets the highest movie level the family settings allow (255: no limit).
        /// </summary>
        public static int MovieLevelLimit { get; set; } = 255;

        /// <summary>
        /// Gets or sets the highest TV level the family settings allow (255: no limit).
        /// </summary>
        public static int TvLevelLimit { get; set; } = 255;

        /// <summary>
        /// Gets or sets a value indicating whether the family settings allow unrated content.
        /// </summary>
        public static bool AllowUnrated { get; set; } = true;

        /// <summary>
        /// Gets the rating type.
        /// </summary>
        public int RatingType { get; private set; }

        /// <summary>
        /// Gets the rating system.
        /// </summary>
        public int RatingSystem { get; private set; }

        /// <summary>
        /// Gets the level.
        /// </summary>
        public int RatingLevel { get; private set; }

        /// <summary>
        /// Tells whether the family settings let these gamers see content of this rating.
        /// </summary>
        /// <param name="gamers">The gamers.</param>
        /// <param name="rating">The rating.</param>
        /// <returns>True when allowed.</returns>
        public static bool CanAccess(SignedInGamer[] gamers, ContentRating rating)
        {
            if (RuntimeHelpers.GetLocale() != UsLocale)
            {
                throw new ArgumentException("The rating system is not supported in the console's locale.");
            }

            if (gamers == null || gamers.Length == 0 || gamers.Contains(null))
            {
                throw new InvalidOperationException("No signed-in gamer to check the rating for.");
            }

            if (rating == UnratedRating)
            {
                return AllowUnrated;
            }

            return rating.RatingLevel <= (rating.RatingType == 2 ? TvLevelLimit : MovieLevelLimit);
        }

        /// <summary>
        /// Checks a rating; when the family settings refuse it, the Guide asks for the passcode.
        /// </summary>
        /// <param name="gamers">The gamers.</param>
        /// <param name="accessType">What the check is for.</param>
        /// <param name="rating">The rating.</param>
        /// <param name="userState">The user state.</param>
        public static void CanAccessAsync(SignedInGamer[] gamers, ContentAccessType accessType, ContentRating rating, object userState)
        {
            if (CanAccess(gamers, rating))
            {
                Complete(true, userState);
                return;
            }

            Guide.Show("Passcode", gamers[0].Gamertag, null, new List<string> { "Passcode entered", "Cancel" }, null, button => Complete(button == 0, userState));
        }

        internal static void Restart()
        {
            AccessConfirmationCompleted = null;
        }

        private static void Complete(bool result, object userState)
        {
            EventHandler<ContentAccessConfirmationCompletedEventArgs> handler = AccessConfirmationCompleted;
            if (handler != null)
            {
                handler(null, new ContentAccessConfirmationCompletedEventArgs { Result = result, UserState = userState });
            }
        }
    }

    /// <summary>
    /// The outcome of a video-sharing consent prompt.
    /// </summary>
    public class VideoSharingConfirmationCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether the gamer shares what they watch.
        /// </summary>
        public bool IsEnabled { get; internal set; }

        /// <summary>
        /// Gets the user state.
        /// </summary>
        public object UserState { get; internal set; }
    }

    /// <summary>
    /// Asks a gamer whether what they watch is shared.
    /// </summary>
    public static class VideoSharing
    {
        /// <summary>
        /// Raised when a prompt closes.
        /// </summary>
        public static event EventHandler<VideoSharingConfirmationCompletedEventArgs> ConfirmationCompleted;

        /// <summary>
        /// Asks a gamer.
        /// </summary>
        /// <param name="gamer">The gamer.</param>
        /// <param name="userState">The user state.</param>
        public static void ConfirmAsync(SignedInGamer gamer, object userState)
        {
            Confirm(gamer, null, userState);
        }

        /// <summary>
        /// Asks a Kinect user.
        /// </summary>
        /// <param name="gamer">The gamer.</param>
        /// <param name="trackingId">The tracking id.</param>
        /// <param name="userState">The user state.</param>
        public static void ConfirmAsync(SignedInGamer gamer, int trackingId, object userState)
        {
            Confirm(gamer, trackingId, userState);
        }

        internal static void Restart()
        {
            ConfirmationCompleted = null;
        }

        private static void Confirm(SignedInGamer gamer, int? trackingId, object userState)
        {
            Guide.Show("VideoSharing", gamer.Gamertag, null, new List<string> { "Share", "Don't share" }, trackingId, button =>
            {
                EventHandler<VideoSharingConfirmationCompletedEventArgs> handler = ConfirmationCompleted;
                if (handler != null)
                {
                    handler(null, new VideoSharingConfirmationCompletedEventArgs { IsEnabled = button == 0, UserState = userState });
                }
            });
        }
    }

    /// <summary>
    /// A link posted to the gamer's social network through the console.
    /// </summary>
    public class SocialNetworkLinkPost
    {
        /// <summary>
        /// Raised when a post is sent.
        /// </summary>
        public static event EventHandler<EventArgs> Posted;

        /// <summary>
        /// Gets or sets the picture caption.
        /// </summary>
        public string PictureCaption { get; set; }

        /// <summary>
        /// Gets or sets the picture description.
        /// </summary>
        public string PictureDescription { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the link.
        /// </summary>
        public Uri TitleUri { get; set; }

        /// <summary>
        /// Gets or sets the picture's address.
        /// </summary>
        public Uri PictureUri { get; set; }

        /// <summary>
        /// Gets the preview image's pixels.
        /// </summary>
        public int[] PreviewPixels { get; private set; }

        /// <summary>
        /// Gets the gamer who posted.
        /// </summary>
        public SignedInGamer PostedBy { get; private set; }

        internal static void Restart()
        {
            Posted = null;
        }

        /// <summary>
        /// Sets the preview image.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="pixels">The pixels.</param>
        public void SetPreviewImageData(int width, int height, int[] pixels)
        {
            if (pixels == null || pixels.Length != width * height)
            {
                throw new ArgumentException("The pixels do not fit the size.");
            }

            this.PreviewPixels = pixels;
        }

        /// <summary>
        /// Posts for a gamer.
        /// </summary>
        /// <param name="gamer">The gamer.</param>
        public void PostAsync(SignedInGamer gamer)
        {
            this.PostedBy = gamer;
            EventHandler<EventArgs> handler = Posted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Posts for a Kinect user.
        /// </summary>
        /// <param name="gamer">The gamer.</param>
        /// <param name="trackingId">The tracking id.</param>
        public void PostAsync(SignedInGamer gamer, int trackingId)
        {
            this.PostAsync(gamer);
        }
    }
}
