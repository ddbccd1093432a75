using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Samples.Video.Common.Resources;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Helper class to assist in showing a messagebox to the user, utilizing XNA underneath the hood to prevent developers from needing to manage
    /// input for 3 different controllers
    /// </summary>
    public class MessageBoxHelper : IMessageBoxHelper
    {
        /// <summary>
        /// Normal CTOR
        /// </summary>
        public MessageBoxHelper()
        {
            // Starts with an empty list, so Show throws until at least one button has been added.
            ButtonStrings = new List<string>();
            Icon = Icon = MessageBoxIcon.None;
        }

        /// <summary>
        /// Show a message box to the given controller index
        /// </summary>
        /// <param name="playerIndex">The controller to show the message box to</param>
        public void Show(int playerIndex)
        {
            // All three must be set before showing; otherwise this throws instead of opening an
            // empty box.
            if (string.IsNullOrEmpty(Title) || string.IsNullOrEmpty(Text) || ButtonStrings.Count == 0)
            {
                throw new System.InvalidOperationException("Title, Text, and at least one button string must be set!");
            }

            // Setup
            MessageBox message = new MessageBox
            {
                Title = Title,
                Text = Text,
                Icon = Icon,
                Buttons = ButtonStrings
            };

            // If Kinect has been engaged, show using the Kinect
            if (Kinect.CurrentInputModality == InputModality.Natural && Kinect.EngagedUserInformation != null)
            {
                // A player index of 254 is treated as having no usable pad, so the caller's
                // playerIndex is used instead.
                if (Kinect.EngagedUserInformation.PlayerIndex != 254)
                {
                    // Kinect
                    message.OpenAsync(Kinect.EngagedUserInformation.TrackingId, Kinect.EngagedUserInformation.PlayerIndex);
                }
                else
                {
                    // Guide
                    message.OpenAsync(Kinect.EngagedUserInformation.TrackingId, playerIndex);
                }
            }
            else
            {
                // Otherwise show for controller
                message.OpenAsync(playerIndex);
            }
        }

        /// <summary>
        /// Show a message box to the inputting controller
        /// </summary>
        public void Show()
        {
            // Always targets controller index 0.
            Show(0);
        }

        public string Title { get; set; }
        public string Text { get; set; }
        public MessageBoxIcon Icon { get; set; }
        public List<string> ButtonStrings { get; set; }
    }
}
