using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.TaskScheduler
{
    /// <summary>
    /// Runs queued tasks on the thread pool, never more than the given number at once.
    /// </summary>
    public class LimitedConcurrencyLevelTaskScheduler : System.Threading.Tasks.TaskScheduler
    {
        private readonly LinkedList<Task> _tasks = new LinkedList<Task>();
        private readonly int _maximumConcurrencyLevel;
        private int _runningWorkers;

        public LimitedConcurrencyLevelTaskScheduler(int maximumConcurrencyLevel)
        {
            _maximumConcurrencyLevel = maximumConcurrencyLevel;
        }

        public override int MaximumConcurrencyLevel => _maximumConcurrencyLevel;

        protected override void QueueTask(Task task)
        {
            lock (_tasks)
            {
                _tasks.AddLast(task);
                if (_runningWorkers >= _maximumConcurrencyLevel)
                    return;
                _runningWorkers++;
            }
            ThreadPool.UnsafeQueueUserWorkItem(_ => RunQueuedTasks(), null);
        }

        /// <summary>
        /// One worker: takes tasks from the queue until it is empty, then ends.
        /// </summary>
        private void RunQueuedTasks()
        {
            while (true)
            {
                Task task;
                lock (_tasks)
                {
                    if (_tasks.Count == 0)
                    {
                        _runningWorkers--;
                        return;
                    }
                    task = _tasks.First.Value;
                    _tasks.RemoveFirst();
                }
                TryExecuteTask(task);
            }
        }

        /// <summary>
        /// Inlining would run a task beside the workers and so pass the limit.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return false;
        }

        protected override bool TryDequeue(Task task)
        {
            lock (_tasks)
            {
                return _tasks.Remove(task);
            }
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (_tasks)
            {
                return _tasks.ToArray();
            }
        }
    }
}
