using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace System
{
    public static class AsyncEventExtensions
    {
        /// <summary>
        /// Raises the event and waits for all subscribed handlers to finish their operation.
        /// </summary>
        /// <param name="event">The event to invoke</param>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="eventArgs">An <see cref="AsyncEventArgs"/> that contains the event data.</param>
        /// <returns><paramref name="eventArgs"/> value.</returns>
        /// <remarks>
        /// If one of the invoked event handler is synchronous then this method will raise an exception thrown
        /// by the handler as soon as possible.
        /// If one of event handler throws an exception then all other event handlers are able to run in any case.
        /// This method creates a grouping task of event handlers and just after this
        /// the method awaits the grouping task. So, this method preserves information about all invoked event
        /// handlers and all exceptions provided by those event handlers. In contrast of conventional awaiting
        /// over the result of <see cref="Delegate.DynamicInvoke(object[])"/>, the method doesn't break order
        /// of exceptions.
        /// </remarks>
        public static async Task<T> InvokeAsync<T>(this EventHandler<T> @event, object sender, T eventArgs)
            where T : AsyncEventArgs
        {
            // With no subscribers no handler runs, WaitForHandlers is never called, and the
            // arguments come back untouched.
            if (@event == null)
                return eventArgs;

            //invoke event
            Exception invokeError = null;

            // Invoking a multicast delegate stops at the first handler that throws synchronously.
            // The error is held rather than rethrown so that handlers which already called
            // HandleAsync are still awaited before it surfaces.
            try
            {
                @event(sender, eventArgs);
            }
            catch (Exception e)
            {
                invokeError = e;
            }

            //wait for handlers
            await AsyncEvent.WaitForHandlers(eventArgs, invokeError);
            // The same instance is returned so the caller can read results the handlers set on it,
            // such as Cancel or Handled.
            return eventArgs;
        }

        /// <summary>
        /// A null argument is replaced by a fresh AsyncEventArgs so handlers always have an
        /// instance to register their work with.
        /// </summary>
        public static async Task<AsyncEventArgs> InvokeAsync(this EventHandler<AsyncEventArgs> @event, object sender, AsyncEventArgs eventArgs = null)
        {
            if (eventArgs == null)
                eventArgs = new AsyncEventArgs();
            // return if no handlers.
            if (@event == null) { return eventArgs; }
            //invoke event
            Exception invokeError = null;

            try
            {
                @event(sender, eventArgs);
            }
            catch (Exception e)
            {
                invokeError = e;
            }

            //wait for handlers
            await AsyncEvent.WaitForHandlers(eventArgs, invokeError);

            return eventArgs;
        }

        /// <summary>
        /// Invokes an non-async event(i.e. EventHandler) event asynchronously.
        /// </summary>
        /// <param name="event">The event handler.</param>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="eventArgs">An <see cref="AsyncEventArgs"/> that contains the event data.</param>
        /// <returns><paramref name="eventArgs"/> value.</returns>
        public static async Task<AsyncEventArgs> InvokeAsync(this EventHandler @event, object sender, AsyncEventArgs eventArgs = null)
        {
            // A plain EventHandler receives the arguments as EventArgs. Only handlers that cast
            // them back and call HandleAsync are awaited; any other work is not waited for.
            if (eventArgs == null)
                eventArgs = new AsyncEventArgs();
            // return if no handlers.
            if (@event == null) { return eventArgs; }
            //invoke event
            Exception invokeError = null;

            try
            {
                @event(sender, eventArgs);
            }
            catch (Exception e)
            {
                invokeError = e;
            }

            //wait for handlers
            await AsyncEvent.WaitForHandlers(eventArgs, invokeError);

            return eventArgs;
        }
    }
}
