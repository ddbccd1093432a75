namespace Microsoft.Xbox.Samples.Video.Common.Serialization
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Performs serialization using XMLSerializer utility class.
    /// Serializes and deserializes an object into or from a string.
    /// </summary>
    public class XmlSerialization : ISerialization
    {
        /// <summary>
        /// Deserialize strings to an object of the specified type
        /// </summary>
        /// <typeparam name="T">Serialized object type</typeparam>
        /// <param name="xmlString">Serialized object value</param>
        /// <returns>Serialized object type instance</returns>
        public T Deserialize<T>(string xmlString) where T : class
        {
#pragma warning disable IDE0067 // Dispose objects before losing scope
            // A new serializer per call keeps the class stateless, at the cost of building one
            // each time.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
#pragma warning restore IDE0067 // Dispose objects before losing scope
            // Prohibiting DTDs makes any input with a DOCTYPE fail with an exception instead of
            // expanding entities.
            XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit };
            using (StringReader textReader = new StringReader(xmlString))
            using (XmlReader xmlReader = XmlReader.Create(textReader, readerSettings))
            {
                // The cast throws if the root element does not match T; parse errors propagate to
                // the caller.
                return (T)xmlSerializer.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// Serialize an object of the specified type into a string using XMLSerializer
        /// </summary>
        /// <typeparam name="T">Type to serialize</typeparam>
        /// <param name="item">Serialized item instance</param>
        /// <returns>String serialization value</returns>
        public string Serialize<T>(T item) where T : class
        {
#pragma warning disable IDE0067 // Dispose objects before losing scope
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
#pragma warning restore IDE0067 // Dispose objects before losing scope
            using (StringWriter textWriter = new StringWriter())
            {
                // The result is UTF-16 text from StringWriter, so the XML declaration names
                // utf-16.
                xmlSerializer.Serialize(textWriter, item);
                return textWriter.ToString();
            }
        }
    }
}
