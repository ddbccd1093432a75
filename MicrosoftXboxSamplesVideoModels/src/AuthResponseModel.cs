namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// The content provider's answer to an authentication request.
    /// </summary>
    public class AuthResponseModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether the user has a new EULA to accept.
        /// </summary>
        public bool IsNewEula { get; set; }
    }
}
