namespace Microsoft.Xbox.Samples.Video.Common.Exceptions
{
    /// <summary>
    /// Error data transfer object.
    /// </summary>
    public class ErrorData
    {
        /// <summary>
        /// Gets or sets the error title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the error option provided.
        /// </summary>
        /// <value>
        /// The error options provided.
        /// </value>
        public ErrorOptions ErrorOptionsProvided { get; set; }
    }
}
