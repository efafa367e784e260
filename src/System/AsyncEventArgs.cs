/*
 * Tracks the async handlers of one event raise. Each HandleAsync adds a count to a shared
 * countdown, signals it when its handler ends, and records any exception. WaitForHandlers may run
 * only once; it completes when the count reaches zero, then rethrows what was collected.
 */
using System;
using System.Collections.Immutable;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using DotNext.Threading;

namespace System
{
    public class AsyncEventArgs : EventArgs
    {
        /// <summary>
        /// The starting count of 1 belongs to the raiser and is released only in WaitForHandlers,
        /// so the wait cannot finish early when handlers end first or none register. For example,
        /// two handlers take the count from 1 to 3, and three signals bring it to 0.
        /// </summary>
        private readonly AsyncCountdownEvent _countdown = new AsyncCountdownEvent(1L);
        private ImmutableList<Exception> _errors = ImmutableList<Exception>.Empty;
        private int _waiting = 0;

        /// <summary>
        /// Handles event
        /// </summary>
        /// <param name="handler">A method that handles the event.</param>
        /// <returns>A <see cref="Task"/>instance.</returns>
        public async Task HandleAsync(Func<Task> handler)
        {
            try
            {
                _countdown.AddCount();
                // start handler immediately,
                // then return to awaiter.
                await handler().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ImmutableInterlocked.Update(ref _errors, errors => errors.Add(ex));
            }
            finally
            {
                _countdown.Signal();
            }
        }

        internal async Task WaitForHandlers()
        {
            if (Interlocked.Exchange(ref _waiting, 1) != 0)
                throw new InvalidOperationException("AsyncEventArgs can only be awaited once");

            _countdown.Signal();

            await _countdown.WaitAsync(CancellationToken.None).ConfigureAwait(false);

            // A single error is rethrown with its original stack; several are wrapped together in
            // one AggregateException.
            switch (_errors.Count)
            {
                case 0:
                    break;
                case 1:
                    ExceptionDispatchInfo.Capture(_errors[0]).Throw();
                    break;
                default:
                    throw new AggregateException(_errors);
            }
        }
    }
}
