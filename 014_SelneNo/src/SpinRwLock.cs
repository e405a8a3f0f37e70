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
        // The reader is counted first, then moving 0 to 1 claims the lock for readers. A returned 1
        // means readers already hold it, and this one joins. Only 2, a writer, makes it withdraw
        // and spin.
        Interlocked.Increment(ref this.readerCount);
        while (Interlocked.CompareExchange(
                    ref this.state,
                    1,
                    0) == 2)
        {
            this.ExitRead();
            sw.SpinOnce();
            Interlocked.Increment(ref this.readerCount);
        }
    }

    /// <summary>
    /// Releases the reader lock
    /// </summary>
    /// <remarks>Should only be called by a reader</remarks>
    public void ExitRead()
    {
        // The last reader out returns the readers' state to 0; a writer waits for the count instead.
        if (Interlocked.Decrement(ref this.readerCount) == 0)
        {
            // Only state 1 is reset, so a writer's 2 is left in place
            Interlocked.CompareExchange(ref this.state, 0, 1);
        }
    }

    /// <summary>
    /// Signals that a write is about to occur. Used to prevent readers from starting read operations.
    /// </summary>
    /// <remarks>Should only be called by the one writer</remarks>
    public void EnterWrite()
    {
        // The mutex admits one writer at a time, so only one thread claims state 2. Release
        // must come from the thread that acquired it.
        this.writerMutex.WaitOne();
        var sw = new SpinWait();
        // Claims state 2, then spins while readers are still counted.
        Interlocked.Exchange(ref this.state, 2);
        while (Volatile.Read(ref this.readerCount) != 0)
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
