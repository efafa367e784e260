/*
 * Adds WaitAsync overloads taking a timeout, a cancellation token, or both, for three DotNext
 * async event types. Each overload forwards to the event's own wait and converts the result with
 * AsTask, so callers get a Task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DotNext.Threading;

namespace DotNext.Threading
{
    /// <summary>
    /// These methods expose the DotNext wait operations under WaitAsync names. Single-argument
    /// forms go through IAsyncEvent, and the timeout-plus-token forms go through the event's own
    /// member.
    /// </summary>
    public static class AsyncLockExtensions
    {
        /// <summary>
        /// The cast binds the call to the interface member. Without it, if the event type has no
        /// matching public overload, the call would resolve back to this extension and recurse. Any
        /// result the wait reports is not exposed through this method's plain Task return type.
        /// </summary>
        public static Task WaitAsync(this AsyncAutoResetEvent @event, TimeSpan timeout) => ((IAsyncEvent)@event).WaitAsync(timeout).AsTask();
        public static Task WaitAsync(this AsyncAutoResetEvent @event, CancellationToken cancellationToken) => ((IAsyncEvent)@event).WaitAsync(cancellationToken).AsTask();
        /// <summary>
        /// Resolves to the event's instance member, since instance methods take precedence over
        /// extensions with the same signature.
        /// </summary>
        public static Task WaitAsync(this AsyncAutoResetEvent @event, TimeSpan timeout, CancellationToken cancellationToken) =>
            @event.WaitAsync(timeout, cancellationToken).AsTask();

        public static Task WaitAsync(this AsyncCountdownEvent @event, TimeSpan timeout) => ((IAsyncEvent)@event).WaitAsync(timeout).AsTask();
        public static Task WaitAsync(this AsyncCountdownEvent @event, CancellationToken cancellationToken) => ((IAsyncEvent)@event).WaitAsync(cancellationToken).AsTask();
        public static Task WaitAsync(this AsyncCountdownEvent @event, TimeSpan timeout, CancellationToken cancellationToken) =>
            @event.WaitAsync(timeout, cancellationToken).AsTask();

        public static Task WaitAsync(this AsyncManualResetEvent @event, TimeSpan timeout) => ((IAsyncEvent)@event).WaitAsync(timeout).AsTask();
        public static Task WaitAsync(this AsyncManualResetEvent @event, CancellationToken cancellationToken) => ((IAsyncEvent)@event).WaitAsync(cancellationToken).AsTask();
        public static Task WaitAsync(this AsyncManualResetEvent @event, TimeSpan timeout, CancellationToken cancellationToken) =>
            @event.WaitAsync(timeout, cancellationToken).AsTask();
    }
}
