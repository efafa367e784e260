/*
 * Polls a condition at a fixed period until it holds or a timeout passes, returning true if it
 * held. Both public overloads convert the timeout and period to milliseconds and funnel into one
 * private loop; the synchronous condition is wrapped as an async one.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace System.Threading
{
    public static class AsyncSpinWait
    {
        private static readonly TimeSpan _defaultSpinPeriod = TimeSpan.FromMilliseconds(20);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetSpinPeriod(TimeSpan? spinPeriod)
        {
            // Rounds up, so a period below one millisecond, such as 0.3 ms, becomes 1 ms rather
            // than 0.
            return (int)Math.Ceiling((spinPeriod ?? _defaultSpinPeriod).TotalMilliseconds);
        }

        /// <summary>
        /// The synchronous condition is evaluated inline on each poll. An InfiniteTimeSpan timeout
        /// becomes Timeout.Infinite, which means polling never times out.
        /// </summary>
        public static Task<bool> SpinUntil(
            Func<bool> condition,
            TimeSpan timeout,
            TimeSpan? spinPeriod = default) =>
            SpinUntil(
                async () => await Task.FromResult(condition()),
                (int)timeout.TotalMilliseconds,
                GetSpinPeriod(spinPeriod));

        /// <summary>
        /// The timeout is truncated to whole milliseconds, so 1.9 ms becomes 1.
        /// </summary>
        public static Task<bool> SpinUntil(
            Func<Task<bool>> condition,
            TimeSpan timeout,
            TimeSpan? spinPeriod = default) =>
            SpinUntil(
                condition,
                (int)timeout.TotalMilliseconds,
                GetSpinPeriod(spinPeriod));

        private static async Task<bool> SpinUntil(
            Func<Task<bool>> condition,
            int millisecondsTimeout,
            int spinPeriod)
        {
            // The condition is checked once before any delay, so a condition that already holds
            // returns without waiting.
            if (await condition().ConfigureAwait(false))
                return true;

            try
            {
                // Timeout.Infinite means no timeout; this loop ends only when the condition holds
                // or throws.
                if (millisecondsTimeout == Timeout.Infinite)
                {
                    do
                    {
                        await Task.Delay(spinPeriod).ConfigureAwait(false);
                        if (await condition().ConfigureAwait(false))
                            return true;
                    } while (true);
                }
                else
                {
                    // A one-shot timer cancels the token after the timeout. A delay in progress
                    // then throws OperationCanceledException, while a cancellation seen between
                    // polls ends the loop with false.
                    using (var cancellationSource = new CancellationTokenSource())
                    using (var cancellationTimer = new Timer(_ => { try { cancellationSource?.Cancel(); } catch { } }, null, millisecondsTimeout, Timeout.Infinite))
                    {
                        do
                        {
                            await Task.Delay(spinPeriod, cancellationSource.Token).ConfigureAwait(false);
                            if (await condition().ConfigureAwait(false))
                                return true;
                        } while (!cancellationSource.Token.IsCancellationRequested);
                        return false;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // A final check decides the result, so a condition that became true just as the
                // timeout hit still reports true.
                return await condition();
            }
        }
    }
}
