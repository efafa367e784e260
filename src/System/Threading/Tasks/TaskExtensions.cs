/*
 * Starts a task without awaiting it and attaches a continuation that logs the task's failure.
 */
using System;
using System.Threading.Tasks;

namespace System.Threading.Tasks
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Executes task-like operation fire-and-forget style (doesn't wait asynchronously).
        /// </summary>
        /// <param name="task">Task instance</param>
        public static void DoNotAwait(this Task task, JS.Common.Logging.ILogger logger = null, bool throwAnyExceptions = true)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task), $"{nameof(task)} is null.");
            }
            // A task built with its constructor is still in the Created state; it is started here
            // so the continuation can run.
            if (task.Status == TaskStatus.Created)
            {
                task.Start();
            }

            task.ContinueWith(t =>
            {
                // A cancelled task has a null Exception, so it is neither logged nor rethrown.
                if (t.Exception != null)
                {
                    logger?.Error(t.Exception.GetBaseException().Message, t.Exception);
                    if (throwAnyExceptions)
                    {
                        throw t.Exception;
                    }
                }
            });
        }
    }
}
