namespace System
{
    public class AsyncHandledEventArgs : AsyncEventArgs
    {
        public AsyncHandledEventArgs() : this(false)
        {
        }

        /// <summary>
        /// Handled starts at the given value. The parameterless constructor starts it at false.
        /// </summary>
        public AsyncHandledEventArgs(bool defaultHandledValue)
        {
            Handled = defaultHandledValue;
        }

        /// <summary>
        /// Get or set the handling state, whether the event is handled, defaultly false
        /// </summary>
        public bool Handled
        {
            get;
            set;
        }
    }
}
