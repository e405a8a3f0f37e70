/*
 * Holds one lazily created shared pool per element type T0, plus factories that build
 * SizedArrayPool instances with default or caller-chosen settings. Shared reads the published
 * instance and builds one only while it is still null.
 */
using System.Runtime.CompilerServices;
using System.Threading;

internal abstract class BufferPool3<T0>
{
    private static BufferPool3<T0> sharedInstance;
    public abstract T0[] clya(int p0);
    public abstract void clyb(T0[] p0, bool p1);
    protected BufferPool3()
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static BufferPool3<T0> Shared()
    {
        return System.Threading.Volatile.Read(ref sharedInstance) ?? InitializeShared();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static BufferPool3<T0> InitializeShared()
    {
        // Create() runs before the exchange, so racing threads may each build a pool; only the
        // first store is kept, and re-reading the field returns that winner.
        System.Threading.Interlocked.CompareExchange(ref sharedInstance, Create(), null);
        return sharedInstance;
    }

    public static BufferPool3<T0> Create()
    {
        return new SizedArrayPool<T0>();
    }

    public static BufferPool3<T0> CreateSized(int d, int e)
    {
        // Both values go to SizedArrayPool unchanged; their meaning and valid range are decided
        // there.
        return new SizedArrayPool<T0>(d, e);
    }
}
