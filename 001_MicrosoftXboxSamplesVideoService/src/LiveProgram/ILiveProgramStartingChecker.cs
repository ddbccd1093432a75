/*
 * Takes a channel index to check and raises ProgramStarting events; Clear clears its state.
 */
using System;

namespace Microsoft.Xbox.Samples.Video.Services.LiveProgram
{
    public interface ILiveProgramStartingChecker
    {
        event EventHandler<ProgramStartingEventArgs> ProgramStarting;

        void SetChannelIndex(int index);

        void Clear();
    }
}
