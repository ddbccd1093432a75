namespace Microsoft.Xbox.Samples.Video.Common.Authentication
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class that holds collection of authenticated user objects
    /// </summary>
    public class AuthenticatedUserRepository : IAuthenticatedUserRepository
    {
        /// <summary>
        /// Player index used when no user is engaged.
        /// </summary>
        private const int DefaultPlayerIndex = 254;

        /// <summary>
        /// The authenticated users keyed by gamer tag.
        /// </summary>
        private Dictionary<string, IAuthenticatedUser> authenticatedUsers = new Dictionary<string, IAuthenticatedUser>();

        /// <summary>
        /// The index of the currently engaged user.
        /// </summary>
        private int engagedUserIndex = DefaultPlayerIndex;

        /// <summary>
        /// The gamer tag of the currently authenticated user.
        /// </summary>
        private string currentlyAuthenticatedUserGamerTag = string.Empty;

        /// <summary>
        /// Gets or sets the index of the currently engaged user.
        /// </summary>
        /// <value>
        /// The index of currently engaged user.
        /// </value>
        public int EngagedUserIndex
        {
            get
            {
                return this.engagedUserIndex;
            }

            set
            {
                this.engagedUserIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the users collection.
        /// </summary>
        /// <value>
        /// All of the users in collection.
        /// </value>
        public Dictionary<string, IAuthenticatedUser> Users
        {
            get
            {
                return this.authenticatedUsers;
            }

            set
            {
                this.authenticatedUsers = value;
            }
        }

        /// <summary>
        /// Gets or sets the currently authenticated user gamer tag.
        /// </summary>
        /// <value>
        /// The currently authenticated user gamer tag.
        /// </value>
        public string CurrentlyAuthenticatedUserGamerTag
        {
            get
            {
                return this.currentlyAuthenticatedUserGamerTag;
            }

            set
            {
                this.currentlyAuthenticatedUserGamerTag = value;
            }
        }

        /// <summary>
        /// Adds authenticated user object to the collection.
        /// </summary>
        /// <param name="gamerTag">The gamer tag (primary key in users collection).</param>
        /// <param name="authenticatedUser">Authenticated user object reference.</param>
        public void AddAuthenticatedUser(string gamerTag, IAuthenticatedUser authenticatedUser)
        {
            // A duplicate gamer tag is ignored, so the first user added under a tag stays until it
            // is removed.
            if (!this.authenticatedUsers.ContainsKey(gamerTag))
            {
                this.authenticatedUsers.Add(gamerTag, authenticatedUser);
            }
        }

        /// <summary>
        /// Removes the authenticated user from collection.
        /// </summary>
        /// <param name="gamerTag">The gamer tag for removable user in collection.</param>
        public void RemoveAuthenticatedUser(string gamerTag)
        {
            // Check if user exists at all.
            if (this.authenticatedUsers.ContainsKey(gamerTag))
            {
                // Check if a user is engaged
                if (this.EngagedUserIndex != DefaultPlayerIndex)
                {
                    // Removing the engaged user resets the engaged index to the no-user value, so
                    // AuthenticatedUser falls back to the other lookups.
                    IAuthenticatedUser userToRemove = this.GetAuthenticatedUserByGamerTag(gamerTag);
                    if (userToRemove != null)
                    {
                        if (userToRemove.PlayerIndex == this.EngagedUserIndex)
                        {
                            this.EngagedUserIndex = DefaultPlayerIndex;
                        }
                    }
                }

                // Remove an object
                this.authenticatedUsers.Remove(gamerTag);
            }
        }

        /// <summary>
        /// Gets the authenticated user by gamer tag.
        /// </summary>
        /// <param name="gamerTag">The gamer tag.</param>
        /// <returns>Authenticated user object.</returns>
        public IAuthenticatedUser GetAuthenticatedUserByGamerTag(string gamerTag)
        {
            // Returns null for an unknown tag instead of throwing as the indexer would.
            IAuthenticatedUser retUser = null;

            if (this.Users.ContainsKey(gamerTag))
            {
                retUser = this.Users[gamerTag];
            }
                
            return retUser;
        }

        /// <summary>
        /// Returns a list of all authenticated user gamer tags.
        /// </summary>
        /// <returns>List of gamer tags.</returns>
        public List<string> AuthenticatedUserGamerTags()
        {
            // Returns a copy of the keys, so the caller may add or remove users while iterating
            // it.
            return this.authenticatedUsers.Keys.ToList();
        }

        /// <summary>
        /// Gets the authenticated user.
        /// </summary>
        /// <value>
        /// The authenticated user.
        /// </value>
        public IAuthenticatedUser AuthenticatedUser
        {
            get
            {
                IAuthenticatedUser authenticatedUser = null;

                // If engaged user mode, try to match user and engaged user index
                if (this.EngagedUserIndex != DefaultPlayerIndex)
                {
                    // Lookup order is engaged player index, then remembered gamer tag, then any
                    // application owner, then the first user in dictionary order.
                    if (this.Users.Values.Any(u => u.PlayerIndex == this.EngagedUserIndex))
                    {
                        authenticatedUser = this.Users.Values.Where(u => u.PlayerIndex == this.EngagedUserIndex).FirstOrDefault();
                    }
                }

                // If that didn't work try the currently authenticated gamer tag
                if ((authenticatedUser == null) &&
                    (!string.IsNullOrEmpty(this.currentlyAuthenticatedUserGamerTag)) &&
                    (this.authenticatedUsers.ContainsKey(this.currentlyAuthenticatedUserGamerTag)))
                {
                    authenticatedUser = this.Users[this.currentlyAuthenticatedUserGamerTag];
                }

                // If that didn't work try app owner users
                if (authenticatedUser == null)
                {
                    authenticatedUser = this.Users.Values.Where(u => u.IsApplicationOwnerUser).FirstOrDefault();
                }

                // Get first user
                if (authenticatedUser == null)
                {
                    authenticatedUser = this.Users.Values.FirstOrDefault();
                }

                // This getter has side effects: it remembers the chosen tag and marks the chosen
                // user as application owner, so later reads pick the same user through the owner
                // step.
                if (authenticatedUser != null)
                {
                    // Store gamer tag of authenticated user every time to be able to store it
                    this.currentlyAuthenticatedUserGamerTag = authenticatedUser.GamerTag;
                    authenticatedUser.IsApplicationOwnerUser = true;
                }
                else
                {
                    // An empty repository clears the remembered tag, so a later add does not
                    // revive a stale choice.
                    this.currentlyAuthenticatedUserGamerTag = string.Empty;
                }

                return authenticatedUser;
            }
        }
    }
}
