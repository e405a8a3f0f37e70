using System.Threading;

internal sealed class SpinReaderWriterLock
{
    private readonly Mutex m_write_mutex = new Mutex();
    private int m_count;
    private int m_mutex;

    public SpinReaderWriterLock()
    {
    }

    /// <summary>
    ///     Enter method of the ReaderWriterLock. If there is not write lock, then you get it.
    /// </summary>
    public void EnterReadLock()
    {
        SpinWait iterator = new SpinWait();
        Interlocked.Increment(ref m_count);
        while (Interlocked.CompareExchange(ref m_mutex, 1, 0) == 2)
        {
            ExitReadLock();
            iterator.SpinOnce();
            Interlocked.Increment(ref m_count);
        }
    }

    /// <summary>
    ///     Exit method of the ReaderWriterLock
    /// </summary>
    public void ExitReadLock()
    {
        if (Interlocked.Decrement(ref m_count) == 0)
            Interlocked.CompareExchange(ref m_mutex, 0, 1);
    }

    /// <summary>
    ///     Enter method of the ReaderWriterLock. This method gets write lock.
    /// </summary>
    public void EnterWriteLock()
    {
        m_write_mutex.WaitOne();
        SpinWait iterator = new SpinWait();
        Interlocked.Exchange(ref m_mutex, 2);
        while (Volatile.Read(ref m_count) != 0)
            iterator.SpinOnce();
    }

    /// <summary>
    ///     Exit method of the ReaderWriterLock
    /// </summary>
    public void ExitWriteLock()
    {
        m_mutex = 0;
        m_write_mutex.ReleaseMutex();
    }
}
