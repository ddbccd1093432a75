/*
 * Event data that carries the live program model to its handlers.
 */
namespace Microsoft.Xbox.Samples.Video.Services.LiveProgram
{
    using System;
    using Microsoft.Xbox.Samples.Video.Models;

    public class ProgramStartingEventArgs : EventArgs
    {
        public LiveProgramModel Program { get; set; }
    }
}
