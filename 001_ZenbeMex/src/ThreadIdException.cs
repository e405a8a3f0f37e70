/// <summary>
/// Exception whose message names the current thread.
/// </summary>
internal sealed class ThreadIdException : ConversionException
{
    /// <summary>
    /// The thread id is read at construction, so the message names the thread that created the
    /// exception, not one that later catches it.
    /// </summary>
    public ThreadIdException()
        : base(string.Format(StringTable.GetString(1247506185), System.Threading.Thread.CurrentThread.ManagedThreadId))
    {
    }
}
