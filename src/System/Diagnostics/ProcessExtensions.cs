using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace System.Diagnostics
{
    /// <summary>
    /// Provides a set of extension methods for System.Diagnostics.Process Class
    /// </summary>
    public static class ProcessExtensions
    {
        /// <summary>
        /// Extends execution of <c>Process</c> object to asynchronously wait for completion
        /// </summary>
        /// <param name="process">
        /// reference to a <c>Process</c> object that this extends
        /// </param>
        /// <param name="timeout">
        /// a timeout after which the <c>Task</c> forcefully ends
        /// </param>
        /// <returns>
        /// a <c>Task</c> object, representing process execution
        /// </returns>
        public static async Task AwaitExit(this Process process, TimeSpan? timeout = default)
        {
            // Completes with true when the process exits and is cancelled when the timeout
            // elapses; this is the task the method awaits.
            var waitingCompletionSource = new TaskCompletionSource<bool>();
            // With no timeout, InfiniteTimeSpan keeps the source from ever cancelling by time. A
            // negative timeout other than that value throws here.
            var cancellationSource = new CancellationTokenSource(timeout ?? Timeout.InfiniteTimeSpan);

            using (cancellationSource)
            {
                // ReSharper disable AccessToDisposedClosure
                using (cancellationSource.Token.Register(cancellationSourceCallback))
                {
                    var pollTask = Task.CompletedTask;
                    try
                    {
                        // Enabling Exited or reading HasExited can throw, for example when no
                        // process is associated with the object; the catch below then switches
                        // to polling.
                        if (!process.EnableRaisingEvents)
                            process.EnableRaisingEvents = true;
                        process.Exited += eventHandlerDelegate;
                        // A process that exited before the handler was attached raises no Exited
                        // for it.
                        if (process.HasExited)
                            eventHandlerDelegate(process, EventArgs.Empty);
                    }
                    catch
                    {
                        // If cannot use event model — fallback to polling model
                        pollTask = AsyncSpinWait.SpinUntil(
                            condition: pollingFunctionDelegate,
                            timeout: timeout ?? Timeout.InfiniteTimeSpan)
                            .ContinueWith(poll =>
                            {
                                // A poll that saw the exit completes the awaited task.
                                if (poll.Result)
                                    waitingCompletionSource.TrySetResult(result: true);
                            });
                    }

                    // When the timeout fires first, this await throws an
                    // OperationCanceledException.
                    try
                    {
                        await waitingCompletionSource.Task
                            .ConfigureAwait(continueOnCapturedContext: false);
                    }
                    finally
                    {
                        // Unsubscribing here too keeps the Process from holding this closure
                        // after a timeout.
                        process.Exited -= eventHandlerDelegate;
                        // The poll task is awaited before the token source is disposed, because
                        // the polling function reads its token.
                        await pollTask
                            .ConfigureAwait(continueOnCapturedContext: false);
                    }
                    // ReSharper restore AccessToDisposedClosure
                    return;
                }
            }

            // handles probable cancelling by registered provided cancellation token or by specified timeout
            void cancellationSourceCallback()
            {
                waitingCompletionSource.TrySetCanceled();
            }

            // handles ending of the process as an event
            void eventHandlerDelegate(object sender, EventArgs args)
            {
                // Only a Process sender is handled, since the sender is needed to unsubscribe.
                if (!(sender is Process exitedProcess))
                {
                    return;
                }
                // Unsubscribing keeps the Process from holding this closure and stops the handler
                // from running again.
                exitedProcess.Exited -= eventHandlerDelegate;
                waitingCompletionSource.TrySetResult(result: true);
                try
                {
                    cancellationSource.Cancel();
                }
                catch
                {
                    // ignore errors in cancellation callback
                }
            }

            // handles ending of the process by poll
            bool pollingFunctionDelegate()
            {
                try
                {
                    // Once the token is cancelled the process is reported as not exited, and
                    // SpinUntil's own timeout ends the polling.
                    if (cancellationSource.Token.IsCancellationRequested)
                        return false;
                    return process.HasExited;
                }
                catch
                {
                    // When HasExited itself throws, polling stops by treating the process as
                    // exited.
                    return true;
                }
            }
        }
    }
}
