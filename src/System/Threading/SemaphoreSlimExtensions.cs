/*
 * Acquires a SemaphoreSlim and returns an IDisposable whose Dispose releases it, so a using block
 * holds the semaphore for its scope.
 */
using System;
using System.Threading.Tasks;

namespace System.Threading
{
    public static class SemaphoreSlimExtensions
    {
        public static async ValueTask<IDisposable> WaitAsyncAsDisposable(this SemaphoreSlim semaphoreSlim, CancellationToken? cancellationToken = default)
        {
            // Wait(0) tries to take a slot without blocking; on success no asynchronous wait is
            // started.
            if (semaphoreSlim.Wait(0))
            {
                return new SemaphoreSlimReleaseDisposable(semaphoreSlim);
            }
            else
            {
                // If the token cancels, WaitAsync throws and no releaser is created, so there is
                // nothing to release.
                if (cancellationToken.HasValue)
                {
                    await semaphoreSlim.WaitAsync(cancellationToken.Value)
                                       .ConfigureAwait(false);
                    return new SemaphoreSlimReleaseDisposable(semaphoreSlim);
                }
                else
                {
                    await semaphoreSlim.WaitAsync()
                                       .ConfigureAwait(false);
                    return new SemaphoreSlimReleaseDisposable(semaphoreSlim);
                }
            }
        }

        private sealed class SemaphoreSlimReleaseDisposable : IDisposable
        {
            private readonly SemaphoreSlim _semaphoreSlim;
            private int _disposed;

            public SemaphoreSlimReleaseDisposable(SemaphoreSlim semaphoreSlim)
            {
                _semaphoreSlim = semaphoreSlim ?? throw new ArgumentNullException(nameof(semaphoreSlim));
            }

            public void Dispose()
            {
                // The atomic exchange makes Dispose release at most once per acquisition, even
                // when called twice or from two threads at once.
                if (Interlocked.Exchange(ref _disposed, 1) != 0)
                {
                    return;
                }
                _semaphoreSlim.Release();
            }
        }
    }
}
