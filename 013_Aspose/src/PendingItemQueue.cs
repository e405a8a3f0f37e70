using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Queue of pending text and byte items, shared as a single instance.
/// </summary>
internal sealed class PendingItemQueue : QueueBase
{
    /// <summary>
    /// Thread synchronization object to lock the instance of this class.
    /// </summary>
    private readonly object locker = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="PendingItemQueue"/> class.
    /// </summary>
    private PendingItemQueue()
        : base(null, null)
    {
        // implement class as singleton.
    }

    /// <summary>
    /// The singleton instance.
    /// </summary>
    private static readonly PendingItemQueue instance = new PendingItemQueue();

    /// <summary>
    /// Adds a text item.
    /// </summary>
    /// <param name="text">The text to add.</param>
    public void EnqueueText(string text)
    {
        // Null is rejected before the lock is taken.
        if (text == null)
        {
            throw new ArgumentNullException(StringTable.d(2013321994));
        }

        // Adding and the following call happen under one lock so other threads never see one
        // without the other.
        lock (locker)
        {
            this.ilx().Add(text);
            this.EmiFv();
        }
    }

    /// <summary>
    /// Adds a byte buffer.
    /// </summary>
    /// <param name="data">The buffer to add.</param>
    public void EnqueueBytes(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.d(2013322225));
        }

        lock (locker)
        {
            // Check the header of the buffer.
            if (data.Length < 4 || Encoding.UTF8.GetString(data, 0, 4) != StringTable.d(2013320160))
            {
                // Other header, so add the buffer as it is.
                this.ily().Add(data);
            }
            else
            {
                byte[] buffer = CurveSmoother.Normalize(data);

                this.ily().Add(buffer);
            }

            this.EmiFv();
        }
    }

    /// <summary>
    /// Releases the items.
    /// </summary>
    public void ResetItems()
    {
        lock (locker)
        {
            // Both lists are replaced with new ones rather than cleared.
            base.d(new List<string>());
            base.d(new List<byte[]>());
            this.EmiFv();
        }
    }

    /// <summary>
    /// Gets the singleton instance.
    /// </summary>
    /// <returns>The singleton instance.</returns>
    public static PendingItemQueue GetInstance()
    {
        return PendingItemQueue.instance;
    }
}
