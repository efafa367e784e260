namespace System
{
    /// <summary>
    /// Handlers set Cancel; the raiser reads it after the awaited invocation completes. It defaults
    /// to false.
    /// </summary>
    public class AsyncCancelEventArgs : AsyncEventArgs
    {
        public AsyncCancelEventArgs() : base()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be canceled.
        /// </summary>
        /// <value><c>true</c> if event should be canceled; otherwise, <c>false</c>.</value>
        public bool Cancel { get; set; } = false;
    }
}
