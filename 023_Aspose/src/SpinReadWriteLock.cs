/*
 * Coordinates threads through a shared state word and a reader count. Readers claim the state as 1
 * and count themselves, and the last reader to leave resets it to 0. Writers first take a mutex,
 * so at most one writer spins at a time, then claim the state as 2. Each enter must be paired with
 * its exit, and ExitWrite must run on the thread that called EnterWrite, because the mutex is
 * released by its owning thread.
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
        // The loop ends when the exchange returns 0, which claims the lock, or 1, which means
        // readers already hold it and this reader joins them, so it spins only while a writer
        // holds the state.
        while (Interlocked.CompareExchange(ref this.state, 1, 0) == 2)
        {
            s.SpinOnce();
        }

        Interlocked.Increment(ref this.readerCount);
    }

    /// <summary>
    /// Releases the read lock; the last reader frees the lock.
    /// </summary>
    public void ExitRead()
    {
        // Only the reader whose decrement brings the count to 0 frees the state for a waiting
        // writer.
        if (Interlocked.Decrement(ref this.readerCount) == 0)
        {
            this.state = 0;
        }
    }

    /// <summary>
    /// Enters the exclusive lock, waiting while readers hold it.
    /// </summary>
    public void EnterWrite()
    {
        this.writeMutex.WaitOne();
        var s = default(SpinWait);
        // Spins only while readers hold the state as 1, and ends once the free state becomes 2.
        while (Interlocked.CompareExchange(ref this.state, 2, 0) == 1)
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
