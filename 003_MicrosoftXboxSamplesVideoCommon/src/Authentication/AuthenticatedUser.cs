namespace Microsoft.Xbox.Samples.Video.Common.Authentication
{
    /// <summary>
    /// Class that keeps user info for authenticated user
    /// </summary>
    public class AuthenticatedUser : IAuthenticatedUser
    {
        /// <summary>
        /// Gets or sets Xbox user id.
        /// </summary>
        /// <value>
        /// XUID value.
        /// </value>
        public long XboxUserId
        {
            // Plain auto-properties with no validation; the repository relies on GamerTag matching
            // the dictionary key and PlayerIndex matching the engaged index.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets application token.
        /// </summary>
        /// <value>
        /// Generated application token value.
        /// </value>
        public string AppToken
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether it's a new eula.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is new eula; otherwise, <c>false</c>.
        /// </value>
        public bool IsNewEula
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether user is app owner.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is application owner user; otherwise, <c>false</c>.
        /// </value>
        public bool IsApplicationOwnerUser
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the gamer tag for user (primary key in collection of users).
        /// </summary>
        /// <value>
        /// The gamertag.
        /// </value>
        public string GamerTag
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the index of the player.
        /// </summary>
        /// <value>
        /// Index is retrieved when player is authenticated.
        /// </value>
        public int PlayerIndex
        {
            // Compared against the repository's engaged index, where 254 means no user is engaged.
            get;
            set;
        }
    }
}
