/*
 * Wraps a ThreadedWorker around a keyed store. At construction it plugs the given pending queue
 * and bounded pool into that store as its index and cache. Three volatile flags can be read and
 * set from any thread. OnFinished releases the pool's secondary side, and Interrupt forwards to
 * InterruptWaiting.
 */
#pragma warning disable
#pragma warning restore

internal sealed class ScopedResource<T> : ThreadedWorker<T>, IFlagged<T>, IResettable2<T>, NextStage<T> where T : class
{
    private readonly PendingQueue<T> pendingQueue;

    private readonly BoundedPool<T> pool;

    /// <summary>
    /// Volatile makes a write on one thread visible to reads on others. The plain set and get need
    /// no lock.
    /// </summary>
    private volatile bool isReadOnly;

    private volatile bool isHidden;

    private volatile bool isSealed;

    internal ScopedResource(IKeyedStore<T> store, PendingQueue<T> queue, BoundedPool<T> pool) : base(store)
    {
        this.pendingQueue = queue;
        this.pool = pool;
        // The store is wired before the constructor returns, so it already has its index and cache
        // when first used.
        store.SetIndex(this.pendingQueue);
        store.SetCache(this.pool);
    }
    internal override void OnFinished()
    {
        this.pool.ReleaseSecondary();
    }

    public bool IsReadOnly()
    {
        return this.isReadOnly;
    }
    public void SetReadOnly(bool value)
    {
        this.isReadOnly = value;
    }

    public bool IsHidden()
    {
        return this.isHidden;
    }
    public void SetHidden(bool value)
    {
        this.isHidden = value;
    }

    public bool IsSealed()
    {
        return this.isSealed;
    }
    public void SetSealed(bool value)
    {
        this.isSealed = value;
    }

    public void Interrupt()
    {
        this.InterruptWaiting();
    }
}
