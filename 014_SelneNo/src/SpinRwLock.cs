using System.Threading;

/// <summary>
/// A lock that allows multiple concurrent reads, but only a single write at any time
/// </summary>
internal sealed class SpinRwLock
{
    /// <summary>
    /// The number of readers
    /// </summary>
    private int readerCount;

    /// <summary>
    /// The state of the reader/writer lock
    /// </summary>
    /// <remarks>
    /// <para>States: 0 - No reader or writer
    /// 1 - Reading, can increment <c>readerCount</c>
    /// 2 - Writing</para>
    /// </remarks>
    private int state;

    /// <summary>
    /// Ensures that only one writer at a time can enter <see cref="EnterWrite"/>
    /// </summary>
    private readonly Mutex writerMutex;

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinRwLock"/> class
    /// </summary>
    public SpinRwLock()
    {
        this.writerMutex = new Mutex();
    }

    /// <summary>
    /// Acquires the lock for a read-operation
    /// </summary>
    public void EnterRead()
    {
        var sw = new SpinWait();
        // Moving 0 to 1 claims the lock for readers. A returned 1 means readers already hold it,
        // and this one joins. Only 2, a writer, makes it spin.
        while (Interlocked.CompareExchange(
                    ref this.state,
                    1,
                    0) == 2)
        {
            sw.SpinOnce();
        }

        Interlocked.Increment(ref this.readerCount);
    }

    /// <summary>
    /// Releases the reader lock
    /// </summary>
    /// <remarks>Should only be called by a reader</remarks>
    public void ExitRead()
    {
        // The last reader out returns the state to 0, letting a waiting writer in.
        if (Interlocked.Decrement(ref this.readerCount) == 0)
        {
            // Since write is atomic, we don't need compare and exchange
            this.state = 0;
        }
    }

    /// <summary>
    /// Signals that a write is about to occur. Used to prevent readers from starting read operations.
    /// </summary>
    /// <remarks>Should only be called by the one writer</remarks>
    public void EnterWrite()
    {
        // The mutex admits one writer at a time, so only one thread spins for state 2. Release
        // must come from the thread that acquired it.
        this.writerMutex.WaitOne();
        var sw = new SpinWait();
        // Spins while readers hold state 1, then moves 0 to 2.
        while (Interlocked.CompareExchange(
                    ref this.state,
                    2,
                    0) == 1)
        {
            sw.SpinOnce();
        }
    }

    /// <summary>
    /// Releases the writer lock.
    /// </summary>
    /// <remarks>Should only be called by the one writer</remarks>
    public void ExitWrite()
    {
        // Since write is atomic, we don't need compare and exchange
        this.state = 0;

        // The state is cleared before the mutex is released, so the next writer finds 0.
        this.writerMutex.ReleaseMutex();
    }
}
