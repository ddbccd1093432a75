// Stands in for the console SDK's controls and input (runtime helpers, pivot items, runes, Kinect): the
// members the app calls, keeping the console's state. No device is read.
namespace Microsoft.Xbox.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Windows.Controls;
    using System.Xml.Linq;

    /// <summary>
    /// A page of a pivot.
    /// </summary>
    public class PivotItem : ContentControl
    {
        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        public object Header { get; set; }
    }

    /// <summary>
    /// A text field of the console's controls.
    /// </summary>
    public class Rune : Control
    {
        /// <summary>
        /// Gets or sets the text shown while the field is empty.
        /// </summary>
        public string EmptyTextString { get; set; }
    }

    /// <summary>
    /// The console's runtime helpers: its language and locale, and resources read from files.
    /// </summary>
    public static class RuntimeHelpers
    {
        /// <summary>
        /// The console's path for the app's own folder.
        /// </summary>
        public const string GameRoot = "GAME:\\";

        /// <summary>
        /// Gets or sets the console's language (1 English, 4 French); the console sets it.
        /// </summary>
        public static uint Language { get; set; } = 1;

        /// <summary>
        /// Gets or sets the console's locale (36 United States, 12 France); the console sets it.
        /// </summary>
        public static uint Locale { get; set; } = 36;

        /// <summary>
        /// Gets the console's language.
        /// </summary>
        /// <returns>The language value.</returns>
        public static uint GetLanguage()
        {
            return Language;
        }

        /// <summary>
        /// Gets the console's locale.
        /// </summary>
        /// <returns>The locale value.</returns>
        public static uint GetLocale()
        {
            return Locale;
        }

        /// <summary>
        /// Creates the culture resources are read for.
        /// </summary>
        /// <param name="cultureName">The culture name.</param>
        /// <returns>The culture.</returns>
        public static CultureInfo CreateCustomCultureInfoForResources(string cultureName)
        {
            return new CultureInfo(cultureName);
        }

        /// <summary>
        /// Creates a resource manager over the .resx files of that base name in a folder.
        /// </summary>
        /// <param name="baseName">The base name, e.g. Strings.</param>
        /// <param name="resourceDir">The folder; GAME:\ is the app's own folder.</param>
        /// <param name="usingResourceSet">Unused.</param>
        /// <returns>The resource manager.</returns>
        public static ResourceManager CreateFileBasedResourceManager(string baseName, string resourceDir, Type usingResourceSet)
        {
            return new ResxFileResourceManager(baseName, MapPath(resourceDir));
        }

        /// <summary>
        /// Turns a console path into a path of this machine.
        /// </summary>
        /// <param name="path">The console path.</param>
        /// <returns>The local path.</returns>
        public static string MapPath(string path)
        {
            if (path.StartsWith(GameRoot, StringComparison.OrdinalIgnoreCase))
            {
                path = Path.Combine(AppContext.BaseDirectory, path.Substring(GameRoot.Length));
            }

            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Reads strings from Base.culture.resx files, falling back along the culture's parents to Base.resx.
        /// </summary>
        private class ResxFileResourceManager : ResourceManager
        {
            private readonly string baseName;

            private readonly string directory;

            private readonly Dictionary<string, Dictionary<string, string>> files = new Dictionary<string, Dictionary<string, string>>();

            public ResxFileResourceManager(string baseName, string directory)
            {
                this.baseName = baseName;
                this.directory = directory;
            }

            public override string GetString(string name, CultureInfo culture)
            {
                for (CultureInfo current = culture ?? CultureInfo.InvariantCulture; ; current = current.Parent)
                {
                    string value;
                    if (this.Load(current.Name).TryGetValue(name, out value))
                    {
                        return value;
                    }

                    if (current.Equals(CultureInfo.InvariantCulture))
                    {
                        return null;
                    }
                }
            }

            private Dictionary<string, string> Load(string cultureName)
            {
                lock (this.files)
                {
                    Dictionary<string, string> strings;
                    if (!this.files.TryGetValue(cultureName, out strings))
                    {
                        string suffix = cultureName.Length == 0 ? string.Empty : "." + cultureName;
                        string path = new[] { suffix, suffix.ToLowerInvariant() }
                            .Select(s => Path.Combine(this.directory, this.baseName + s + ".resx"))
                            .FirstOrDefault(File.Exists);
                        strings = path == null
                            ? new Dictionary<string, string>()
                            : XDocument.Load(path).Root.Elements("data").ToDictionary(d => (string)d.Attribute("name"), d => (string)d.Element("value"));
                        this.files[cultureName] = strings;
                    }

                    return strings;
                }
            }
        }
    }
}

namespace Microsoft.Xbox.Input
{
    using System.Windows;

    /// <summary>
    /// How the user drives the console.
    /// </summary>
    public enum InputModality
    {
        Gamepad,
        Kinect,
        Voice,
        Natural,
        NaturalUserInterface,
    }

    /// <summary>
    /// The Kinect sensor's state as the console reports it; the console sets it.
    /// </summary>
    public static partial class Kinect
    {
        /// <summary>
        /// Gets or sets the current input modality.
        /// </summary>
        public static InputModality CurrentInputModality { get; set; }

        /// <summary>
        /// Gets or sets the engaged user, or null when none is.
        /// </summary>
        public static UserInformation EngagedUserInformation { get; set; }
    }
}

namespace System.Windows
{
    /// <summary>
    /// A user the console's input knows.
    /// </summary>
    public class UserInformation
    {
        /// <summary>
        /// Gets or sets the controller index, 254 when the user has none.
        /// </summary>
        public int PlayerIndex { get; set; }

        /// <summary>
        /// Gets or sets the Kinect tracking id.
        /// </summary>
        public int TrackingId { get; set; }
    }
}
