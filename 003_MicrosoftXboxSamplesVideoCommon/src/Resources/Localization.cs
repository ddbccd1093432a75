namespace Microsoft.Xbox.Samples.Video.Common.Resources
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    using Microsoft.Xbox.Controls;

    /// <summary>
    /// Localization API for Xbox LIVE Indie Games, includes validation from localization guidelines, see
    /// "Xbox LIVE Indie Games - Localization and Cultural Variation Guidelines".
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// Default culture name is en.
        /// </summary>
        private const string DefaultCultureName = "en";

        /// <summary>
        /// French from France culture name is fr-fr.
        /// </summary>
        private const string FrFrCultureName = "fr-fr";

        /// <summary>
        /// The Indie Games resources file naming standard is Strings which is based on the
        /// Shared Resource Files Standard.
        /// </summary>
        private const string ResourceBaseName = "Strings";

        /// <summary>
        /// The Indie Games resource dir is always root path + dir.
        /// </summary>
        private const string ResourceDir = "GAME:\\";

        /// <summary>
        /// Locale value of the United States.
        /// </summary>
        private const uint UsLocale = 36;

        /// <summary>
        /// Language value of French.
        /// </summary>
        private const uint FrenchLanguage = 4;

        /// <summary>
        /// Locale value of France.
        /// </summary>
        private const uint FranceLocale = 12;

        /// <summary>
        /// The runtime culture info instance cache, used to avoid performance overhead of creating
        /// a new instance every time a resource needs to be read.
        /// </summary>
        private static readonly Dictionary<string, CultureInfo> CultureInfosCache = new Dictionary<string, CultureInfo>();

        /// <summary>
        /// Used to check whether we need to use file based resources or binary based resources. Resources
        /// based on a file can be manipulated when an app is running, compared to binary based resources which can only be
        /// changed during compile time.
        /// </summary>
        private static readonly bool IsXboxEnvironment;

        /// <summary>
        /// Primary .resx file manager used to retrieve resources at runtime.
        /// </summary>
        private static ResourceManager resourcesManager = null;

        /// <summary>
        /// Initializes static members of the <see cref="Localization"/> class.
        /// </summary>
        static Localization()
        {
            // Designer mode or an http host selects the embedded Blend strings; anything else
            // reads resource files from GAME:\\.
            if (DesignerProperties.IsInDesignTool ||
                Application.Current.Host.Source.ToString().StartsWith("http://"))
            {
                // Loaded inside Expression Blend
                IsXboxEnvironment = false;
            }
            else
            {
                // Running on the console
                IsXboxEnvironment = true;
            }
        }

        /// <summary>
        /// Localization Key Attached Property, this property holds the key we use to get the localized resource
        /// based on the "Strings.resx" resource file.
        /// </summary>
        public static readonly DependencyProperty KeyProperty = DependencyProperty.RegisterAttached(
            "Key",
            typeof(string),
            typeof(Localization),
            new PropertyMetadata(OnKeyChanged));

        /// <summary>
        /// Sets the key.
        /// </summary>
        /// <param name="o">Dependency Object.</param>
        /// <param name="value">Localization key.</param>
        public static void SetKey(DependencyObject o, string value)
        {
            o.SetValue(KeyProperty, value);
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <param name="o">Dependency Object.</param>
        /// <returns>Localization key.</returns>
        public static string GetKey(DependencyObject o)
        {
            return (string)o.GetValue(KeyProperty);
        }

        /// <summary>
        /// Called when [key changed].
        /// </summary>
        /// <param name="d">D.</param>
        /// <param name="e">Sender Argument.</param>
        private static void OnKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null key is passed on to the lookup unchanged.
            string key = (string)e.NewValue;

            // Specific types are tested before ContentControl because a PivotItem is handled by
            // setting its Header rather than its Content.
            if (d is TextBlock)
            {
                TextBlock block = (TextBlock)d;
                block.Text = GetByLocalizationKey(key);
                return;
            }

            if (d is PivotItem)
            {
                PivotItem block = (PivotItem)d;
                block.Header = GetByLocalizationKey(key);
                return;
            }

            if (d is TextBox)
            {
                TextBox box = (TextBox)d;
                box.Text = GetByLocalizationKey(key);
                return;
            }

            if (d is ContentControl)
            {
                // In the design tool a PivotItem may not match the compiled PivotItem type, so
                // Header is set through reflection by name.
                if (DesignerProperties.IsInDesignTool && d.GetType().Name == "PivotItem")
                {
                    var pivotItemType = d.GetType();
                    PropertyInfo headerProperty = pivotItemType.GetProperty("Header");
                    headerProperty.SetValue(d, GetByLocalizationKey(key), null);
                    return;
                }

                ContentControl control = (ContentControl)d;
                control.Content = GetByLocalizationKey(key);
                return;
            }

            if (d is ContentPresenter)
            {
                ContentPresenter control = (ContentPresenter)d;
                control.Content = GetByLocalizationKey(key);
                return;
            }

            if (d is Run)
            {
                Run block = (Run)d;
                block.Text = GetByLocalizationKey(key);
                return;
            }

            if (d is Rune)
            {
                Rune rune = (Rune)d;
                rune.EmptyTextString = GetByLocalizationKey(key);
                return;
            }

            // Any other element type fails loudly so unsupported bindings show up at once instead
            // of staying blank.
            throw new NotSupportedException(
                "When setting the attached dependency property " +
                "Localization.Key please make sure to add support for type " +
                d.GetType().Name);
        }

        /// <summary>
        /// Get resource by key name.
        /// </summary>
        /// <param name="resourceKey">Resource key.</param>
        /// <returns>Localized string.</returns>
        public static string GetByLocalizationKey(string resourceKey)
        {
            if (!IsXboxEnvironment)
            {
                return GetResourceFromFileForBlend(resourceKey);
            }

            // Lookup tries the console culture, then en, then returns a visible not-found message,
            // so this never returns null.
            string cultureName = GetSupportedCultureName();
            string localizedText = GetResourceFromFile(resourceKey, cultureName);

            // Fall back to default culture (en) if user culture failed
            if (localizedText == null && cultureName != DefaultCultureName)
            {
                localizedText = GetResourceFromFile(resourceKey, DefaultCultureName);
            }

            // Key was not found for default culture as well, so just return the key name
            if (localizedText == null)
            {
                localizedText = string.Format(CultureInfo.InvariantCulture, "{0} resource key not found", resourceKey);
            }

            return localizedText;
        }

        /// <summary>
        /// Gets the resource from file for blend.
        /// </summary>
        /// <param name="resourceKey">The resource key.</param>
        /// <returns>System.String.</returns>
        private static string GetResourceFromFileForBlend(string resourceKey)
        {
            try
            {
                // A manager is built on every call here, which only affects design-time use.
                ResourceManager blendManager = new ResourceManager("Microsoft.Xbox.Samples.Video.Common.Resources.BlendStrings", Assembly.GetExecutingAssembly());
                return blendManager.GetString(resourceKey, Thread.CurrentThread.CurrentUICulture);
            }
            catch (Exception)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} Blend resource key not found", resourceKey);
            }
        }

        /// <summary>
        /// Gets from the resource from the file based .resx resource.
        /// </summary>
        /// <param name="resourceKey">Resource key.</param>
        /// <param name="cultureName">Culture name.</param>
        /// <returns>The resource string.</returns>
        private static string GetResourceFromFile(string resourceKey, string cultureName)
        {
            try
            {
                // GAME:\\ + Strings.resx
                if (resourcesManager == null)
                {
                    resourcesManager = RuntimeHelpers.CreateFileBasedResourceManager(
                        ResourceBaseName,
                        ResourceDir,
                        null);
                }

                CultureInfo cultureInfo;

                if (!CultureInfosCache.TryGetValue(cultureName, out cultureInfo))
                {
                    cultureInfo = RuntimeHelpers.CreateCustomCultureInfoForResources(cultureName);
                    CultureInfosCache.Add(cultureName, cultureInfo);
                }

                // GetString returns null for a missing key, which drives the en fallback in the
                // caller.
                return resourcesManager.GetString(resourceKey, cultureInfo);
            }
            catch (Exception)
            {
                // Resource key not found. The caller handles failure.
                return null;
            }
        }

        /// <summary>
        /// <para>
        /// Format resourceKey XML substitution string with arguments.
        /// </para>
        /// <para>
        /// Handled according to "Shared Resource Files Standard"
        /// </para>
        /// </summary>
        /// <param name="resourceKey">Resource string key.</param>
        /// <param name="args">Format arguments.</param>
        /// <returns>Returns generic formatted string value</returns>
        public static string Format(string resourceKey, params object[] args)
        {
            string formatString;

            if (IsXboxEnvironment)
            {
                formatString = GetByLocalizationKey(resourceKey);
            }
            else
            {
                // Outside the console the text becomes the arguments joined with no separator,
                // e.g. two args give "{0}{1}".
                formatString = GetFormatForUnitTestEnvironment(args.Length);
            }

            // Invariant culture is used so number and date output comes only from the localized
            // pattern.
            return string.Format(CultureInfo.InvariantCulture, formatString, args);
        }

        /// <summary>
        /// Formats the specified integer.
        /// </summary>
        /// <param name="valueToFormat">The value to format.</param>
        /// <returns>Returns formatted string using standartized format</returns>
        public static string Format(int valueToFormat)
        {
            // A missing pattern key returns the not-found text, and string.Format then prints that
            // text literally without the value.
            string formatString = IsXboxEnvironment ? GetByLocalizationKey("FormatIntegerPattern") : "{0:0}";
            return string.Format(CultureInfo.InvariantCulture, formatString, valueToFormat);
        }

        /// <summary>
        /// Formats the specified decimal.
        /// </summary>
        /// <param name="valueToFormat">The value to format.</param>
        /// <param name="isCurrency">if set to <c>true</c> [is currency].</param>
        /// <returns>Returns formatted string using standartized format.</returns>
        public static string Format(decimal valueToFormat, bool isCurrency)
        {
            string patternResource = isCurrency ? "FormatDecimalCurrencyPattern" : "FormatDecimalPattern";
            string formatString = IsXboxEnvironment ?
                                  GetByLocalizationKey(patternResource) :
                                  "{0:0}";

            return string.Format(CultureInfo.InvariantCulture, formatString, valueToFormat);
        }

        /// <summary>
        /// Formats the specified date time.
        /// </summary>
        /// <param name="valueToFormat">The value to format.</param>
        /// <returns>Returns formatted string using standartized format.</returns>
        public static string Format(DateTime valueToFormat)
        {
            string formatString = IsXboxEnvironment ?
                                  GetByLocalizationKey("FormatDateTimePattern") :
                                  string.Empty;

            // An empty format gives the default invariant date and time form.
            return valueToFormat.ToString(formatString, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns format string for string in cases when app is running outside of Xbox application (like in unit test environment).
        /// </summary>
        /// <param name="placeholderCount">Count of placeholders exists in format string.</param>
        /// <returns>
        /// Returns generic format string for given placeholder count.
        /// </returns>
        private static string GetFormatForUnitTestEnvironment(int placeholderCount)
        {
            string formatString = string.Empty;

            for (int i = 0; i < placeholderCount; i++)
            {
                // Builds "{0}{1}...{n-1}", e.g. 3 gives "{0}{1}{2}".
                formatString += "{" + i + "}";
            }

            return formatString;
        }

        /// <summary>
        /// Checks whether the executing environment has locale set to US.
        /// </summary>
        public static bool IsLocaleUs
        {
            get { return RuntimeHelpers.GetLocale() == UsLocale; }
        }

        /// <summary>
        /// Return the specific Culture Name that we want to use.
        /// </summary>
        /// <returns>Culture name.</returns>
        private static string GetSupportedCultureName()
        {
            string cultureName = DefaultCultureName;

            uint language = RuntimeHelpers.GetLanguage();
                                    
            uint locale = RuntimeHelpers.GetLocale();

            // Only French with the France locale maps to fr-fr; every other combination uses en.
            if (language == FrenchLanguage)
            {
                if (locale == FranceLocale)
                {
                    cultureName = FrFrCultureName;
                }
            }

            return cultureName;
        }
    }
}
