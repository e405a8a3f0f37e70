using System;

/// <summary>
/// Queue of pending handler calls.
/// </summary>
internal sealed class CallbackQueue
{
    private readonly System.Collections.Generic.Queue<object[]> queue = new System.Collections.Generic.Queue<object[]>();

    /// <summary>
    /// Adds a call to the queue.
    /// </summary>
    /// <param name="item">The argument of the call.</param>
    /// <param name="handler">The handler.</param>
    internal void Enqueue(object item, Handler handler)
    {
        // Each call is stored as a two-slot array holding the argument and then the handler. Flush
        // relies on this layout.
        this.queue.Enqueue(new object[] { item, handler });
    }

    /// <summary>
    /// Takes the next call from the queue.
    /// </summary>
    /// <param name="entry">The array receiving the call.</param>
    internal void Dequeue(object[] entry)
    {
        // Only entry.Length slots are copied, so the array passed in must hold at most two
        // elements. Dequeue on an empty queue throws.
        Array.Copy(this.queue.Dequeue(), entry, entry.Length);
    }

    /// <summary>
    /// Gets whether the queue is empty.
    /// </summary>
    /// <returns>True when no call is pending.</returns>
    internal bool IsEmpty()
    {
        return this.queue.Count <= 0;
    }

    /// <summary>
    /// Runs all pending calls.
    /// </summary>
    internal void Flush()
    {
        // One buffer is reused for every call. Handlers run in the order they were queued.
        object[] entry = new object[2];
        while (!this.IsEmpty())
        {
            this.Dequeue(entry);
            object item = entry[0];
            Handler handler = (Handler)entry[1];
            // Calls queued by a handler while it runs are picked up by this same loop.
            handler.bgfw().aqwz(item, handler);
        }
    }
}
