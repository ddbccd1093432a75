using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Models;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.LiveProgram
{
    /// <summary>
    /// LiveProgramStartingChecker
    /// </summary>
    public class LiveProgramStartingChecker : ILiveProgramStartingChecker
    {
        /// <summary>
        /// Every 30 seconds the cached schedule is rechecked for a newly started program.
        /// </summary>
        private readonly TimeSpan TimerInterval = TimeSpan.FromSeconds(30);
        private readonly DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Programs already reported, so each start is raised at most once until Clear or a channel
        /// change empties it.
        /// </summary>
        private readonly List<LiveProgramModel> startedPrograms = new List<LiveProgramModel>();
        private List<LiveProgramModel> programs = new List<LiveProgramModel>();
        /// <summary>
        /// One-based channel index; UpdateProgramsCompleted reads channels[index - 1].
        /// </summary>
        private int channelIndex = 0;

        /// <summary>
        /// Gets or sets the live data provider.
        /// </summary>
        [Inject]
        public ILiveDataProvider LiveDataProvider { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveProgramStartingChecker"/> class.
        /// </summary>
        public LiveProgramStartingChecker()
        {
            this.timer.Interval = this.TimerInterval;
            this.timer.Tick += this.OnTimerTick;
        }

        /// <summary>
        /// Occurs when ProgramStarting.
        /// </summary>
        public event EventHandler<ProgramStartingEventArgs> ProgramStarting;

        /// <summary>
        /// Sets the channel Index of the channel to be checked.
        /// </summary>
        public void SetChannelIndex(int index)
        {
            this.channelIndex = index;
            // Changing channel refetches the next 24 hours and restarts the timer only after the
            // data arrives.
            this.UpdatePrograms();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            this.timer.Stop();
            this.programs.Clear();
            this.startedPrograms.Clear();
        }

        /// <summary>
        /// Updates the programs.
        /// </summary>
        private void UpdatePrograms()
        {
            this.timer.Stop();
            this.programs.Clear();

            // Requests a single channel by passing the same index as the range start and end.
            this.LiveDataProvider.GetProgrammingInTimeRangeByChannelRange(
                DateTime.Now, DateTime.Now.AddHours(24), this.channelIndex, this.channelIndex, this.UpdateProgramsCompleted);
        }

        /// <summary>
        /// Takes over the programming of the checked channel once it has been retrieved.
        /// </summary>
        /// <param name="channels">The returned channels.</param>
        private void UpdateProgramsCompleted(List<LiveChannelModel> channels)
        {
            // The provider may call back off the UI thread, and DispatcherTimer and the lists
            // belong to the UI thread.
            DispatcherHelper.BeginInvoke(delegate
            {
                if (channels != null)
                {
                    // Find Channel of Interest by its own index, since the provider hands over only
                    // the channels of the requested range; otherwise programs stay empty.
                    LiveChannelModel channel = channels.FirstOrDefault(c => c.Index == this.channelIndex);
                    if (channel != null)
                    {
                        this.programs = channel.Programs;
                        this.CheckPrograms();
                    }
                }

                // The timer restarts even when no data came back, so ticks keep running on an
                // empty list.
                this.timer.Start();
            });
        }

        /// <summary>
        /// Occurs when the timer Ticked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            this.CheckPrograms();
        }

        /// <summary>
        /// Checks the programs to see if any have been recently started.
        /// </summary>
        private void CheckPrograms()
        {
            // channel.Programs may be null, so the check stops here.
            if (this.programs == null)
            {
                return;
            }

            DateTime now = DateTime.Now;
            LiveProgramModel runningProgram = 
                this.programs.Where(program =>
                    {
                        // Times are compared in local time; a program counts from its start
                        // through start plus duration inclusive.
                        DateTime startTime = program.StartDateTime.ToLocalTime();
                        DateTime endDate = startTime + program.Duration;
                        bool inProgramTimeRange = startTime <= now && now <= endDate;
                        bool isNotStarted = !this.startedPrograms.Contains(program);

                        return inProgramTimeRange && isNotStarted;
                    }).FirstOrDefault();

            // At most one program is reported per check, the first unreported running one in list
            // order.
            if (runningProgram != null)
            {
                this.startedPrograms.Add(runningProgram);
                this.InvokeProgramStarting(new ProgramStartingEventArgs() { Program = runningProgram });
            }
        }

        /// <summary>
        /// Invokes the program starting.
        /// </summary>
        /// <param name="e">The instance containing the event data.</param>
        private void InvokeProgramStarting(ProgramStartingEventArgs e)
        {
            // Copying the delegate keeps a handler removed on another thread from nulling it
            // between test and call.
            EventHandler<ProgramStartingEventArgs> handler = this.ProgramStarting;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
