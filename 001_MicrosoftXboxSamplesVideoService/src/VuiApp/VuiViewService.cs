/*
 * Keeps the voice commands for the current view. AddAllCustomVuiCommands turns key/command pairs
 * into VuiCommand objects and a grammar whose phrases are the keys. It loads that grammar into
 * VuiBar.Current and records both the commands and the grammar in two lists. The recorded commands
 * are not put on the bar here; callers place them with AddCustomVuiBarCommandAt and take them off
 * with RemoveCustomVuiBarCommandAt, both addressed by position in the recorded list.
 * RemoveAllCustomVuiCommands takes every recorded command off the bar, unloads every recorded
 * grammar and empties both lists.
 */
namespace Microsoft.Xbox.Samples.Video.Services.VuiApp
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Microsoft.Xbox.Controls;

    /// <summary>
    /// A simple service for managing the VUI system. This service negotiates with the app‘s VUI grammars and 
    /// the system VUI, in order to load and unload commands.
    /// </summary>
    public class VuiViewService : IVuiViewService, IAppService
    {
        /// <summary>
        /// Commands recorded in the order they were added, across calls. Their positions are the
        /// indexes used by the At methods, and they stay stable until RemoveAllCustomVuiCommands
        /// clears the list.
        /// </summary>
        private readonly List<VuiCommand> customViewVuiCommands = new List<VuiCommand>();
        /// <summary>
        /// Every grammar loaded by AddAllCustomVuiCommands, kept so that all of them can be
        /// unloaded later.
        /// </summary>
        private readonly List<VuiGrammar> customViewVuiGrammers = new List<VuiGrammar>();

        /// <summary>
        /// Add all custom VUI commands
        /// </summary>
        /// <param name="viewCommands">The view commands list</param>
        public void AddAllCustomVuiCommands(List<KeyValuePair<string, ICommand>> viewCommands)
        {
            if (viewCommands != null && viewCommands.Count > 0)
            {
                // Recognition is stopped while the grammar loads and restarted only if it was
                // running, so a bar that was stopped stays stopped.
                bool isOriginallyStarted = false;
                if (VuiBar.Current.IsRecognitionStarted)
                {
                    VuiBar.Current.StopRecognition();
                    isOriginallyStarted = true;
                }

                VuiGrammar vuiGrammar = new VuiGrammar();
                foreach (var pair in viewCommands)
                {
                    string semanticValue = pair.Key;

                    // The key serves as semantic value, display text and phrase. Saying "Play"
                    // therefore maps to the ICommand paired with the key "Play".
                    VuiCommand customViewVuiCommand = new VuiCommand
                    {
                        SemanticValue = semanticValue,
                        DisplayText = semanticValue,
                        Persistence = VuiPersistence.ViewLifetime,
                        TargetCommand = pair.Value
                    };

                    // Make sure the command is not already added
                    if (!this.customViewVuiCommands.Contains(customViewVuiCommand) &&
                        !VuiBar.Current.PrimaryCommands.Contains(customViewVuiCommand) &&
                        !VuiBar.Current.SecondaryCommands.Contains(customViewVuiCommand))
                    {
                        vuiGrammar.AddPhrase(semanticValue, semanticValue);
                        this.customViewVuiCommands.Add(customViewVuiCommand);
                    }
                }

                // The grammar is recorded and loaded even when every pair was skipped as already
                // present; in that case it holds no phrases.
                this.customViewVuiGrammers.Add(vuiGrammar);
                VuiBar.Current.LoadGrammar(vuiGrammar);

                if (isOriginallyStarted)
                {
                    VuiBar.Current.StartRecognition();
                }
            }
        }

        /// <summary>
        /// Remove all custom VUI commands.
        /// </summary>
        public void RemoveAllCustomVuiCommands()
        {
            if (this.customViewVuiCommands != null && this.customViewVuiCommands.Count > 0)
            {
                bool isOriginallyStarted = false;
                if (VuiBar.Current.IsRecognitionStarted)
                {
                    VuiBar.Current.StopRecognition();
                    isOriginallyStarted = true;
                }

                // RemoveCustomVuiBarCommandAt leaves this list intact, so indexes 0 to Count-1
                // stay valid through the whole loop. The list is cleared only afterwards.
                for (int i = 0; i < this.customViewVuiCommands.Count; i++)
                {
                    this.RemoveCustomVuiBarCommandAt(i);
                }
                
                foreach (VuiGrammar vuiGrammar in this.customViewVuiGrammers)
                {
                    VuiBar.Current.UnloadGrammar(vuiGrammar);
                }

                if (isOriginallyStarted)
                {
                    VuiBar.Current.StartRecognition();
                }

                // Clearing happens after unloading. Indexes handed out before this point no longer
                // exist, and later At calls with them simply return.
                this.customViewVuiCommands.Clear();
                this.customViewVuiGrammers.Clear();
            }
        }

        /// <summary>
        /// Remove VUI command at particular index of this.customViewVuiCommands.
        /// </summary>
        /// <param name="index">The index.</param>
        public void RemoveCustomVuiBarCommandAt(int index)
        {
            // Out-of-range indexes, including any used after the list was cleared, are ignored
            // rather than thrown.
            if (index < 0 || index >= this.customViewVuiCommands.Count)
            {
                return;
            }

            VuiCommand objectToRemove = this.customViewVuiCommands[index];
            // The command is removed from the primary bar if it is there, otherwise from the
            // secondary bar. It stays recorded here and can be put back with
            // AddCustomVuiBarCommandAt.
            if (VuiBar.Current.PrimaryCommands.Contains(objectToRemove))
            {
                VuiBar.Current.PrimaryCommands.Remove(objectToRemove);
            }
            else if (VuiBar.Current.SecondaryCommands.Contains(objectToRemove))
            {
                VuiBar.Current.SecondaryCommands.Remove(objectToRemove);
            }
        }

        /// <summary>
        /// Add vui bar command at particular index of this.customViewVuiCommands.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="isPrimary">Whether the object belongs to primary bar.</param>
        public void AddCustomVuiBarCommandAt(int index, bool isPrimary)
        {
            if (index < 0 || index >= this.customViewVuiCommands.Count)
            {
                return;
            }

            VuiCommand objectToAdd = this.customViewVuiCommands[index];
            // The Contains checks keep a command from appearing twice on the chosen bar. Only that
            // bar is checked, so the same command can sit on both bars.
            if (isPrimary)
            {
                if (!VuiBar.Current.PrimaryCommands.Contains(objectToAdd))
                {
                    VuiBar.Current.PrimaryCommands.Add(objectToAdd);
                }
            }
            else
            {
                if (!VuiBar.Current.SecondaryCommands.Contains(objectToAdd))
                {
                    VuiBar.Current.SecondaryCommands.Add(objectToAdd);
                }
            }
        }

        /// <summary>
        /// Start the service.
        /// </summary>
        public void StartService()
        {
        }

        /// <summary>
        /// Stop the service.
        /// </summary>
        public void StopService()
        {
        }
    }
}
