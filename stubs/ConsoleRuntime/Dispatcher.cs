// Stands in for the console's Silverlight-based app runtime: the deployment, its dispatcher queue and the
// loop that runs it, and dispatcher timers ticking on that loop. Nothing is drawn.
namespace System.Windows
{
    using System.Windows.Threading;

    /// <summary>
    /// The running app's deployment, which owns the UI dispatcher.
    /// </summary>
    public class Deployment
    {
        private static readonly Deployment CurrentDeployment = new Deployment();

        private Deployment()
        {
            this.Dispatcher = new Dispatcher();
        }

        /// <summary>
        /// Gets the running app's deployment.
        /// </summary>
        public static Deployment Current
        {
            get { return CurrentDeployment; }
        }

        /// <summary>
        /// Gets the UI dispatcher.
        /// </summary>
        public Dispatcher Dispatcher { get; private set; }
    }
}

namespace System.Windows.Threading
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// A queue of work run in order by the loop on the UI thread. The thread that runs the loop is the
    /// UI thread.
    /// </summary>
    public class Dispatcher
    {
        private readonly Queue<Action> queue = new Queue<Action>();

        private readonly List<DispatcherTimer> timers = new List<DispatcherTimer>();

        private Thread thread = Thread.CurrentThread;

        /// <summary>
        /// Tells whether the calling thread is the UI thread.
        /// </summary>
        /// <returns>True on the UI thread.</returns>
        public bool CheckAccess()
        {
            return Thread.CurrentThread == this.thread;
        }

        /// <summary>
        /// Queues an action for the loop.
        /// </summary>
        /// <param name="action">The action.</param>
        public void BeginInvoke(Action action)
        {
            lock (this.queue)
            {
                this.queue.Enqueue(action);
                Monitor.PulseAll(this.queue);
            }
        }

        /// <summary>
        /// Queues a delegate call for the loop.
        /// </summary>
        /// <param name="method">The delegate.</param>
        /// <param name="args">Its arguments.</param>
        public void BeginInvoke(Delegate method, params object[] args)
        {
            this.BeginInvoke(() => method.DynamicInvoke(args));
        }

        /// <summary>
        /// Runs the loop on the calling thread, which becomes the UI thread, until the condition holds or
        /// the time is up. Queued work runs in order, and timers tick when due.
        /// </summary>
        /// <param name="condition">When to stop; null runs until the time is up.</param>
        /// <param name="timeout">The longest time to run.</param>
        /// <returns>True when the condition held.</returns>
        public bool Run(Func<bool> condition, TimeSpan timeout)
        {
            this.thread = Thread.CurrentThread;
            DateTime end = DateTime.UtcNow + timeout;
            while (true)
            {
                if (condition != null && condition())
                {
                    return true;
                }

                DateTime now = DateTime.UtcNow;
                if (now >= end)
                {
                    return false;
                }

                Action next = null;
                lock (this.queue)
                {
                    if (this.queue.Count > 0)
                    {
                        next = this.queue.Dequeue();
                    }
                }

                if (next != null)
                {
                    next();
                    continue;
                }

                DispatcherTimer due;
                lock (this.timers)
                {
                    due = this.timers.Where(t => t.Due <= now).OrderBy(t => t.Due).FirstOrDefault();
                }

                if (due != null)
                {
                    due.Due = now + due.Interval;
                    due.RaiseTick();
                    continue;
                }

                lock (this.queue)
                {
                    if (this.queue.Count == 0)
                    {
                        Monitor.Wait(this.queue, TimeSpan.FromMilliseconds(5));
                    }
                }
            }
        }

        internal void Restart()
        {
            lock (this.queue)
            {
                this.queue.Clear();
            }

            lock (this.timers)
            {
                this.timers.Clear();
            }
        }

        internal void Add(DispatcherTimer timer)
        {
            lock (this.timers)
            {
                if (!this.timers.Contains(timer))
                {
                    this.timers.Add(timer);
                }
            }
        }

        internal void Remove(DispatcherTimer timer)
        {
            lock (this.timers)
            {
                this.timers.Remove(timer);
            }
        }
    }

    /// <summary>
    /// A timer that ticks on the UI loop.
    /// </summary>
    public class DispatcherTimer
    {
        /// <summary>
        /// Raised on the UI loop each time the interval has passed.
        /// </summary>
        public event EventHandler Tick;

        /// <summary>
        /// Gets or sets the time between ticks.
        /// </summary>
        public TimeSpan Interval { get; set; }

        /// <summary>
        /// Gets a value indicating whether the timer runs.
        /// </summary>
        public bool IsEnabled { get; private set; }

        internal DateTime Due { get; set; }

        /// <summary>
        /// Starts the timer; the first tick comes one interval from now.
        /// </summary>
        public void Start()
        {
            this.Due = DateTime.UtcNow + this.Interval;
            this.IsEnabled = true;
            Deployment.Current.Dispatcher.Add(this);
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        public void Stop()
        {
            this.IsEnabled = false;
            Deployment.Current.Dispatcher.Remove(this);
        }

        internal void RaiseTick()
        {
            EventHandler handler = this.Tick;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
