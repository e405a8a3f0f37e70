/*
 * Writes thread-tagged trace lines to a shared, replaceable TextWriter. Each line holds the
 * source's type name (or the Type's own name when a Type is passed), a colon, the thread id and
 * the message. Writes and writer swaps share one lock, and a null writer turns every message into
 * a no-op.
 */
using System.Threading;
using System.IO;
using System;
internal sealed class TraceLog
{
    private static TextWriter writer;

    private static object syncRoot = new object();

    public static TextWriter GetWriter()
    {
        return writer;
    }

    public static void SetWriter(TextWriter value)
    {
        lock (syncRoot)
        {
            writer = value;
        }
    }

    public static void WriteMessage(string message, object source)
    {
        WriteMessage(message, source, Thread.CurrentThread.ManagedThreadId);
    }

    public static void WriteMessage(string message, object source, int threadId)
    {
        // A null source throws NullReferenceException here, even when no writer is set.
        string text = ((!(source is Type)) ? source.GetType().Name : ((Type)source).Name);
        if (writer == null)
        {
            return;
        }

        // A ThreadInterruptedException raised while taking or holding the lock is swallowed, and
        // the write is retried.
        while (true)
        {
            try
            {
                lock (syncRoot)
                {
                    // Rechecked under the lock because SetWriter may have cleared the writer after
                    // the first check.
                    if (writer == null)
                    {
                        return;
                    }

                    writer.WriteLine($"{text}:{threadId} {message}");
                    writer.Flush();
                }

                break;
            }
            catch (ThreadInterruptedException)
            {
            }
        }
    }
}
