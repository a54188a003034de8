/*
 * Runs one shared, static list of jobs from a System.Threading.Timer owned by each instance, every
 * Interval, and skips a tick whenever that instance's canExecute returns false. Each instance adds
 * itself to a static list that is never emptied, which keeps it and its timer reachable. Jobs are
 * copied under the lock before they run, so Register may be called during a tick. A job that
 * throws is logged, and the remaining jobs still run.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace valvivex.Integra.Common.Scheduler
{
    /// <summary>
    /// Runs the registered jobs every Interval, on thread-pool threads, when the host allows it.
    /// The host does not keep the instance, so the running schedulers keep themselves alive.
    /// </summary>
    public class SchedulerHost
    {
        private static readonly List<SchedulerHost> _running = new List<SchedulerHost>();
        private static readonly List<Action> _jobs = new List<Action>();
        private static readonly object _locker = new object();

        private readonly Func<bool> _canExecute;
        private readonly Timer _timer;

        static SchedulerHost()
        {
            Interval = TimeSpan.FromMinutes(1);
        }

        public SchedulerHost(Func<bool> canExecute)
        {
            _canExecute = canExecute;
            lock (_locker)
            {
                _running.Add(this);
            }

            // Interval is read only here, so changing it later leaves existing timers unchanged.
            // The first tick comes one Interval after construction.
            _timer = new Timer(Tick, null, Interval, Interval);
        }

        public static TimeSpan Interval { get; set; }

        public static void Register(Action job)
        {
            lock (_locker)
            {
                _jobs.Add(job);
            }
        }

        private void Tick(object state)
        {
            if (!_canExecute())
            {
                return;
            }

            List<Action> jobs;
            lock (_locker)
            {
                jobs = new List<Action>(_jobs);
            }

            foreach (Action job in jobs)
            {
                try
                {
                    job();
                }
                catch (Exception ex)
                {
                    IntegraLogger.Current.Error(ex.Message, ex);
                }
            }
        }
    }
}
