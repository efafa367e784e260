/*
 * Raises an event whose handlers register async work on shared AsyncEventArgs, then awaits that
 * work. Invoke runs the raising delegate synchronously and keeps any exception it throws.
 * WaitForHandlers then waits for every registered handler before reporting errors.
 */
using System;
using System.Threading.Tasks;

namespace System
{
    public static class AsyncEvent
    {
        /// <summary>
        /// Invokes an async event(i.e. AsyncEventHandler&lt;T&gt;) event asynchronously.
        /// </summary>
        /// <typeparam name="T">eventargs</typeparam>
        /// <param name="eventArgs">The event data.</param>
        /// <param name="invoker">A delegate calls that(should call that) AsyncEventHandler.</param>
        /// <returns>A <see cref="Task"/> instance.</returns>
        public static Task Invoke<T>(T eventArgs, Action<T> invoker) where T : AsyncEventArgs
        {
            // Invoke is not an async method, so these argument checks throw directly to the caller
            // instead of returning a faulted Task.
            if (eventArgs == null)
                throw new ArgumentNullException("eventArgs");
            if (invoker == null)
                throw new ArgumentNullException("invoker");
            // The invoker's exception is held, not rethrown, so handlers that already registered
            // are still awaited.
            Exception invokeError = null;
            try
            {
                invoker(eventArgs);
            }
            catch (Exception e)
            {
                invokeError = e;
            }
            return WaitForHandlers(eventArgs, invokeError);
        }

        public static async Task WaitForHandlers<T>(T eventArgs, Exception invokeError = null) where T : AsyncEventArgs
        {
            // If not invoke error then do not capture exception
            if (invokeError == null)
            {
                await eventArgs.WaitForHandlers().ConfigureAwait(false);
            }
            else
            {
                // When the invoker failed, a handler failure is caught so both can be reported
                // together. The invoker error alone is rethrown with its original stack, or an
                // AggregateException holds the invoker error first and then the handler error.
                Exception handlerErrors = null;
                try
                {
                    await eventArgs.WaitForHandlers().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    handlerErrors = e;
                }
                if (handlerErrors == null)
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(invokeError).Throw();
                else
                    throw new AggregateException(invokeError, handlerErrors);
            }
        }
    }
}
