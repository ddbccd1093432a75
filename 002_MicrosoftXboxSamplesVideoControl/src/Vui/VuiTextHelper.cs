using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Xbox.Samples.Video.Controls.Vui
{
    /// <summary>
    /// Helper class for Xbox VUI - should be used from managed/.net code.
    /// </summary>
    public static class VuiTextHelper
    {
        private const string ForwardSlash = "/";
        private const string Semicolon = ";";

        /// <summary>
        /// Strip the unsupported characters from display text.
        /// </summary>
        /// <param name="displayText">The display text of a button or element.</param>
        /// <returns></returns>
        public static string DisplayTextToSemanticText(string displayText)
        {
            // Null and empty input both give an empty string, so callers never receive null.
            if (String.IsNullOrEmpty(displayText))
            {
                return string.Empty;
            }

            // Unsupported characters become spaces rather than being removed, so neighbouring
            // words stay apart; "Play!" gives "Play ".
            return removeUnsupportedCharacters(displayText);
        }

        /// <summary>
        /// Returns the text unchanged, or an empty string for null or empty text.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string CustomProcessing(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            return text;
        }

        /// <summary>
        /// Returns the text unchanged, or an empty string for null or empty text.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string ConvertNumbers(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            return text;
        }

        /// <summary>
        /// Returns the text unchanged, or an empty string for null or empty text.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string ConvertSpecialCharacters(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            return text;
        }

        /// <summary>
        /// Micro Text to purge markup such as -, *, ?, !, etc.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveUnhandledCharacters(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            return ParseString(text);
        }

        #region Helper Methods

        /// <summary>
        /// Processes a single text or a list in the form /text1/text2/text3;
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static string ParseString(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            // "/xxxxx/yyyy/zzzzz;"
            if (text.StartsWith(VuiTextHelper.ForwardSlash)
                && text.EndsWith(VuiTextHelper.Semicolon)
                && text.Length > 3)
            {
                // A list needs more than three characters, so "/a;" is handled as a single text
                // and its slash and semicolon turn into spaces. The builder is sized to the input
                // because the output cannot be longer: each kept part keeps its length and only
                // gets back the slash it was split on.
                StringBuilder builder = new StringBuilder(text.Length);

                // Remove the enclosing forward slash and semi-colon
                // xxxxx/yyyy/zzzzz
                string rawText = text.Substring(1, text.Length - 2);

                // [0] xxxxx
                // [1] yyyy
                // [2] zzzzz
                string[] displayTexts = rawText.Split(System.Convert.ToChar(VuiTextHelper.ForwardSlash));
                string vuiConverted;
                // Split keeps empty entries, so "/a//b;" yields an empty part between the two
                // slashes.
                foreach (string s in displayTexts)
                {
                    // Convert display strings one by one.
                    vuiConverted = removeUnsupportedCharacters(s);
                    // Empty parts are dropped, so "/a//b;" becomes "/a/b;". A part made only of
                    // unsupported characters becomes spaces, not empty, and is kept.
                    if (!String.IsNullOrEmpty(vuiConverted))
                    {
                        // /xxxx/yyyy/aaaa
                        builder.AppendFormat("{0}{1}", VuiTextHelper.ForwardSlash, vuiConverted);
                    }
                }

                // The semicolon is appended even when no part was kept.
                builder.Append(Semicolon);
                return builder.ToString();
            }

            // Only a single text need not include the enclosing forward slash and semi-colon.
            return removeUnsupportedCharacters(text);
        }

        /// <summary>
        /// '/' and ';' are in this list, so a single text outside the list form loses them to
        /// spaces. The list also covers '\0'.
        /// </summary>
        private static readonly List<char> unsupportedCharacters = new List<char>
                                                                       {
                                                                           '!', '"', '\'', '(', ')', '*', ',', '-', '.',
                                                                           '/', ':', ';', '<', '>', '?', '[', ']', '_', '`',
                                                                           '{', '|', '}', '~', '¡', '¦', '«', '®', '´',
                                                                           '·', '»', '¿', 'ʼ', 'ʽ', 'β', '–', '‘', '’', '“',
                                                                           '”', '„', '†', '•', '…', '‹', '›', '℗', '™', '★',
                                                                           '☆', '♥', '、', '。', '〈', '〉', '《', '》', '「', '」',
                                                                           '『', '』', '【', '】', '・', '！', '（', '）', '＊',
                                                                           '＋', '－', '／', '＜', '＞', 'Ｏ', 'Ｘ', '～', '￣', '\0'
                                                                       };

        /// <summary>
        /// Remove utf-8 breaking characters
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static string removeUnsupportedCharacters(string text)
        {
            // Each Replace scans the whole builder, so the cost grows with text length times the
            // size of the list.
            StringBuilder builder = new StringBuilder(text);
            unsupportedCharacters.ForEach(character =>
                                              {
                                                  builder.Replace(character, ' ');
                                              });
            return builder.ToString();
        }

        #endregion
    }
}
