/*
 * Coordinates threads through a shared state word and a reader count. Readers count themselves
 * and claim the state as 1, and the last reader to leave resets a 1 to 0. Writers first take a
 * mutex, so at most one writer waits at a time, then claim the state as 2 and wait until no reader
 * is counted. Each enter must be paired with its exit, and ExitWrite must run on the thread that
 * called EnterWrite, because the mutex is released by its owning thread.
 */
using System.Threading;

/// <summary>
/// Spin-based reader/writer lock; writers are serialized by a mutex.
/// </summary>
internal sealed class SpinReadWriteLock
{
    // Number of active readers.
    private int readerCount;

    // Spin-lock state: 0 free, 1 read, 2 write.
    private int state;

    // Mutex serializing writers.
    private readonly Mutex writeMutex = new Mutex();

    // Initializes a new instance of the <see cref="SpinReadWriteLock" /> class
    public SpinReadWriteLock()
    {
    }

    /// <summary>
    /// Enters the lock in read mode, waiting while a writer holds it.
    /// </summary>
    public void EnterRead()
    {
        var s = default(SpinWait);
        // The reader is counted first. The loop ends when the exchange returns 0, which claims the
        // lock, or 1, which means readers already hold it and this reader joins them, so it
        // withdraws and spins only while a writer holds the state.
        Interlocked.Increment(ref this.readerCount);
        while (Interlocked.CompareExchange(ref this.state, 1, 0) == 2)
        {
            this.ExitRead();
            s.SpinOnce();
            Interlocked.Increment(ref this.readerCount);
        }
    }

    /// <summary>
    /// Releases the read lock; the last reader frees the lock.
    /// </summary>
    public void ExitRead()
    {
        // Only the reader whose decrement brings the count to 0 resets the readers' state 1; a
        // writer's 2 is left in place.
        if (Interlocked.Decrement(ref this.readerCount) == 0)
        {
            Interlocked.CompareExchange(ref this.state, 0, 1);
        }
    }

    /// <summary>
    /// Enters the exclusive lock, waiting while readers hold it.
    /// </summary>
    public void EnterWrite()
    {
        this.writeMutex.WaitOne();
        var s = default(SpinWait);
        // Claims the state as 2, then spins while readers are still counted.
        Interlocked.Exchange(ref this.state, 2);
        while (Volatile.Read(ref this.readerCount) != 0)
        {
            s.SpinOnce();
        }
    }

    /// <summary>
    /// Releases the exclusive lock on the current thread.
    /// </summary>
    public void ExitWrite()
    {
        // The state is cleared before the mutex is released, so the next writer finds it free.
        this.state = 0;
        this.writeMutex.ReleaseMutex();
    }
}
