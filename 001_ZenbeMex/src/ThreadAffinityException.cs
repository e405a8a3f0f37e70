/*
 * Exception whose message is a looked-up format string filled with the current managed thread ID.
 */
using System.Threading;

internal sealed class ThreadAffinityException : MessageException
{
    public ThreadAffinityException() : base(string.Format(StringTable2.Lookup(-2076551780), Thread.CurrentThread.ManagedThreadId))
    {
    }
}
