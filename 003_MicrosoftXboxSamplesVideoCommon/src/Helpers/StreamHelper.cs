using System.Windows;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Static class to house extension methods that are available app-wide
    /// </summary>
    public static class StreamHelper
    {
        /// <summary>
        /// Read all the contents of a steam and return it as a string
        /// </summary>
        /// <param name="stream">The stream to read</param>
        /// <returns>A string representing the contents of the stream</returns>
        public static string ReadString(this System.IO.Stream stream)
        {
            // Disposing the reader also closes the given stream, so the caller can't read it again
            // after this returns.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
