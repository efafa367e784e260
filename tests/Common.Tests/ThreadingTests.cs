/*
 * Tests the async wait helpers in AsyncLockExtensions on DotNext events, Process.AwaitExit,
 * AsyncSpinWait.SpinUntil, SemaphoreSlim.WaitAsyncAsDisposable and Task.DoNotAwait. Waits builds a
 * fresh event for each call and returns delegates that all close over that one event, so waits
 * from the same call share its state and waits from separate calls do not. The process test starts
 * the "sleep" and "true" commands, so these must be on the path.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using DotNext.Threading;
using JS.Common.Logging;
using Xunit;

namespace Common.Tests
{
    public class ThreadingTests
    {
        /// <summary>
        /// Bound for waits that are expected to succeed; it only has to be long enough never to be
        /// hit.
        /// </summary>
        private static readonly TimeSpan Long = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Bound for waits that are expected to time out, kept short so those cases end quickly.
        /// </summary>
        private static readonly TimeSpan Short = TimeSpan.FromMilliseconds(50);

        /// <summary>
        /// The three WaitAsync forms of one event type, and the call that releases its waiters.
        /// </summary>
        private static (Func<TimeSpan, Task> timeout, Func<CancellationToken, Task> token, Func<TimeSpan, CancellationToken, Task> both, Action release) Waits(string kind)
        {
            // Any kind other than "auto" or "manual" gets the countdown event; with an initial
            // count of 1, a single Signal brings it to zero.
            switch (kind)
            {
                case "auto":
                    var auto = new AsyncAutoResetEvent(false);
                    return (t => AsyncLockExtensions.WaitAsync(auto, t), c => AsyncLockExtensions.WaitAsync(auto, c), (t, c) => AsyncLockExtensions.WaitAsync(auto, t, c), () => auto.Set());
                case "manual":
                    var manual = new AsyncManualResetEvent(false);
                    return (t => AsyncLockExtensions.WaitAsync(manual, t), c => AsyncLockExtensions.WaitAsync(manual, c), (t, c) => AsyncLockExtensions.WaitAsync(manual, t, c), () => manual.Set());
                default:
                    var countdown = new AsyncCountdownEvent(1L);
                    return (t => AsyncLockExtensions.WaitAsync(countdown, t), c => AsyncLockExtensions.WaitAsync(countdown, c), (t, c) => AsyncLockExtensions.WaitAsync(countdown, t, c), () => countdown.Signal());
            }
        }

        [Theory]
        [InlineData("auto")]
        [InlineData("manual")]
        [InlineData("countdown")]
        public async Task WaitAsyncIsReleasedBySetOrEndedByTheTimeout(string kind)
        {
            // Each Waits call makes a new unsignalled event, so these waits can end only by their
            // timeout and give false. The delegate is typed Task, so the cast to Task<bool> throws
            // InvalidCastException if the returned task does not carry a bool.
            Assert.False(await (Task<bool>)Waits(kind).timeout(Short));
            Assert.False(await (Task<bool>)Waits(kind).both(Short, CancellationToken.None));

            // All three waiters below share this one event and are started before it is released.
            var waits = Waits(kind);
            var byTimeout = waits.timeout(Long);
            var byToken = waits.token(CancellationToken.None);
            var byBoth = waits.both(Long, CancellationToken.None);
            // A completed task here would mean the event was signalled before release.
            Assert.False(byTimeout.IsCompleted);
            // A manual event stays set, and the countdown stays at zero, so one call frees all
            // three waiters.
            waits.release();
            if (kind == "auto")
            {
                // An auto-reset event lets one waiter through a Set.
                waits.release();
                // Three Set calls in all, one for each of the three waiters started above.
                waits.release();
            }

            Assert.True(await (Task<bool>)byTimeout);
            // The token-only form is awaited as a plain Task; with CancellationToken.None it can
            // end only through the release.
            await byToken;
            Assert.True(await (Task<bool>)byBoth);
        }

        [Fact]
        public async Task AwaitExitCompletesWhenTheProcessExitsAndCancelsAtTheTimeout()
        {
            // A 0.3 second sleep ends well inside the 5 second bound, so AwaitExit completes
            // normally.
            using (var process = Process.Start(new ProcessStartInfo("sleep", "0.3")))
            {
                await process.AwaitExit(TimeSpan.FromSeconds(5));
                Assert.True(process.HasExited);
            }

            using (var process = Process.Start(new ProcessStartInfo("sleep", "5")))
            {
                // The 5 second sleep outlives the 100 ms bound, so AwaitExit ends with
                // cancellation while the process still runs.
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => process.AwaitExit(TimeSpan.FromMilliseconds(100)));
                Assert.False(process.HasExited);
                // Killed so the test leaves no process running.
                process.Kill();
            }

            // The process has exited, and raised Exited, before AwaitExit is called.
            using (var process = new Process { StartInfo = new ProcessStartInfo("true"), EnableRaisingEvents = true })
            {
                process.Start();
                process.WaitForExit();
                await process.AwaitExit(TimeSpan.FromSeconds(5));
            }

            // With no process to watch, AwaitExit polls HasExited, whose error counts as an exit.
            await new Process().AwaitExit(TimeSpan.FromSeconds(5));
        }

        [Fact]
        public async Task SpinUntilReportsWhetherTheConditionHeld()
        {
            // The condition turns true after about 60 ms, far inside Long, so SpinUntil gives
            // true.
            var stopwatch = Stopwatch.StartNew();
            Assert.True(await AsyncSpinWait.SpinUntil(() => stopwatch.ElapsedMilliseconds > 60, Long));

            // The condition never holds, so the result is false once 100 ms have passed.
            Assert.False(await AsyncSpinWait.SpinUntil(() => false, TimeSpan.FromMilliseconds(100)));
            // Each check takes 300 ms, three times the 100 ms timeout, and the result is still the
            // condition's false with no exception.
            Assert.False(await AsyncSpinWait.SpinUntil(async () => { await Task.Delay(300); return false; },
                                                       TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(10)));
        }

        [Fact]
        public async Task SemaphoreSlotIsHeldUntilDisposedOnce()
        {
            var semaphore = new SemaphoreSlim(1);
            // The semaphore has one slot; first takes it, so second must wait.
            var first = await semaphore.WaitAsyncAsDisposable();
            var second = semaphore.WaitAsyncAsDisposable().AsTask();
            Assert.False(second.IsCompleted);

            // Disposing first hands the slot to the pending second wait.
            first.Dispose();
            var held = await second;
            // A second Dispose of first must not release again: the count stays 0, where a
            // repeated release would make it 1.
            first.Dispose();
            Assert.Equal(0, semaphore.CurrentCount);

            held.Dispose();
            Assert.Equal(1, semaphore.CurrentCount);

            // A semaphore with no free slot and an already cancelled token: the wait must end with
            // cancellation instead of hanging.
            var busy = new SemaphoreSlim(0);
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => busy.WaitAsyncAsDisposable(new CancellationToken(true)).AsTask());
        }

        [Fact]
        public async Task DoNotAwaitStartsTheTaskAndLogsItsError()
        {
            var ran = new TaskCompletionSource<bool>();
            // A task made with its constructor is not started, so ran completes only if DoNotAwait
            // starts it; otherwise WaitAsync throws after Long.
            new Task(() => ran.SetResult(true)).DoNotAwait();
            Assert.True(await ran.Task.WaitAsync(Long));

            var logger = new RecordingLogger();
            Task.FromException(new InvalidOperationException("boom")).DoNotAwait(logger, false);
            // Completes when the faulted task's exception reaches the logger's Error(message,
            // exception).
            var logged = await logger.Logged.Task.WaitAsync(Long);
            // GetBaseException lets the check pass whether the logger gets the exception itself or
            // one that wraps it.
            Assert.IsType<InvalidOperationException>(logged.GetBaseException());

            // A null task is rejected at once, before anything is started.
            Assert.Throws<ArgumentNullException>(() => ((Task)null).DoNotAwait());
        }

        /// <summary>
        /// Keeps the exception given to Error(message, exception).
        /// </summary>
        private sealed class RecordingLogger : ILogger
        {
            /// <summary>
            /// Lets the test await the first exception logged; TrySetResult keeps later calls from
            /// throwing.
            /// </summary>
            public TaskCompletionSource<Exception> Logged { get; } = new TaskCompletionSource<Exception>();
            public bool IsDebugEnabled => true;
            public bool IsErrorEnabled => true;
            public bool IsFatalEnabled => true;
            public bool IsInfoEnabled => true;
            public bool IsWarnEnabled => true;
            /// <summary>
            /// The only member that records anything; every other logging call is ignored.
            /// </summary>
            public void Error(object message, Exception exception) => Logged.TrySetResult(exception);
            public void Debug(object message) { }
            public void Debug(object message, Exception exception) { }
            public void DebugFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters) { }
            public void DebugFormatted(string messageFormat, params object[] messageParameters) { }
            public void Error(object message) { }
            public void ErrorFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters) { }
            public void ErrorFormatted(string messageFormat, params object[] messageParameters) { }
            public void Fatal(object message) { }
            public void Fatal(object message, Exception exception) { }
            public void FatalFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters) { }
            public void FatalFormatted(string messageFormat, params object[] messageParameters) { }
            public void Info(object message) { }
            public void Info(object message, Exception exception) { }
            public void InfoFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters) { }
            public void InfoFormatted(string messageFormat, params object[] messageParameters) { }
            public void Warn(object message) { }
            public void Warn(object message, Exception exception) { }
            public void WarnFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters) { }
            public void WarnFormatted(string messageFormat, params object[] messageParameters) { }
        }
    }
}
