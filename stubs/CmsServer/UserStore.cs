// Stands in for the content provider's CMS web service, which cannot be reached from here.
// Keeps, in memory only, what the service learns while it runs.
namespace CmsServer
{
    using System.Collections.Generic;

    /// <summary>
    /// The tokens seen, the accounts associated with tokens and the user records stored by xuid.
    /// Safe to use from several requests at once.
    /// </summary>
    public sealed class UserStore
    {
        private readonly object gate = new object();
        private readonly HashSet<string> seenTokens = new HashSet<string>();
        private readonly Dictionary<string, string> accountsByToken = new Dictionary<string, string>();
        private readonly Dictionary<string, string> userRecords = new Dictionary<string, string>();

        /// <summary>
        /// Notes that a token asked for access.
        /// </summary>
        /// <param name="token">The token after "XBL2.0 x=".</param>
        /// <returns>True the first time the token is seen, when its user has a new licence to accept.</returns>
        public bool RegisterToken(string token)
        {
            lock (this.gate)
            {
                return this.seenTokens.Add(token);
            }
        }

        /// <summary>
        /// Associates a content provider account with the user behind a token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="accountName">The account's user name.</param>
        public void Associate(string token, string accountName)
        {
            lock (this.gate)
            {
                this.accountsByToken[token] = accountName;
            }
        }

        /// <summary>
        /// Gets the account associated with a token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>The account's user name, or null.</returns>
        public string AccountFor(string token)
        {
            lock (this.gate)
            {
                string name;
                return this.accountsByToken.TryGetValue(token, out name) ? name : null;
            }
        }

        /// <summary>
        /// Gets the user record last stored for an xuid, exactly as it was sent.
        /// </summary>
        /// <param name="xuid">The Xbox user id.</param>
        /// <returns>The XML text, or null when nothing was stored.</returns>
        public string GetUserRecord(string xuid)
        {
            lock (this.gate)
            {
                string record;
                return this.userRecords.TryGetValue(xuid, out record) ? record : null;
            }
        }

        /// <summary>
        /// Stores a user record for an xuid, replacing any earlier one.
        /// </summary>
        /// <param name="xuid">The Xbox user id.</param>
        /// <param name="record">The XML text.</param>
        public void SaveUserRecord(string xuid, string record)
        {
            lock (this.gate)
            {
                this.userRecords[xuid] = record;
            }
        }
    }
}
