using System;
using System.Threading.Tasks;
using Xunit;

namespace Common.Tests
{
    public class AsyncEventTests
    {
        private event EventHandler<AsyncCancelEventArgs> Cancelling;

        private event EventHandler<AsyncEventArgs> Raised;

        private event EventHandler Plain;

        private static Func<Task> Work(Action done)
        {
            return async () =>
            {
                await Task.Delay(50);
                done();
            };
        }

        [Fact]
        public async Task RaiserWaitsForEveryHandlerAndReadsWhatTheySet()
        {
            var finished = 0;
            Cancelling += (sender, e) => e.HandleAsync(Work(() => finished++));
            Cancelling += (sender, e) => e.HandleAsync(Work(() => e.Cancel = true));

            var args = await Cancelling.InvokeAsync(this, new AsyncCancelEventArgs());

            Assert.Equal(1, finished);
            Assert.True(args.Cancel);
        }

        [Fact]
        public async Task PlainEventHandlerWorkIsAwaited()
        {
            Plain += (sender, e) => ((AsyncHandledEventArgs)e).HandleAsync(Work(() => ((AsyncHandledEventArgs)e).Handled = true));

            var args = (AsyncHandledEventArgs)await Plain.InvokeAsync(this, new AsyncHandledEventArgs());

            Assert.True(args.Handled);
        }

        [Fact]
        public async Task HandlerErrorsAreRethrown()
        {
            Raised += (sender, e) => e.HandleAsync(() => throw new InvalidOperationException("one"));
            await Assert.ThrowsAsync<InvalidOperationException>(() => Raised.InvokeAsync(this));

            Raised += (sender, e) => e.HandleAsync(() => throw new ArgumentException("two"));
            var error = await Assert.ThrowsAsync<AggregateException>(() => Raised.InvokeAsync(this));
            Assert.Equal(2, error.InnerExceptions.Count);
        }

        [Fact]
        public async Task InvokerErrorSurfacesAfterTheHandlersFinish()
        {
            var finished = false;
            var args = new AsyncEventArgs();

            var task = AsyncEvent.Invoke(args, e =>
            {
                e.HandleAsync(Work(() => finished = true));
                throw new InvalidOperationException("invoker");
            });

            await Assert.ThrowsAsync<InvalidOperationException>(() => task);
            Assert.True(finished);
        }

        [Fact]
        public async Task WithNoSubscriberTheArgsComeBack()
        {
            var args = new AsyncCancelEventArgs();

            Assert.Same(args, await Cancelling.InvokeAsync(this, args));
            Assert.NotNull(await Raised.InvokeAsync(this));
        }
    }
}
