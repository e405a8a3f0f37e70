/// <summary>
/// Keeps one lazily created, shared buffer pool for each element type T, which GetInstance returns,
/// while CreateSized builds a separate pool on every call. Callers Rent an array of at least the
/// requested size and give it back with Return.
/// </summary>
internal abstract class ArrayBufferFactory<T>
{
    private static ArrayBufferFactory<T> instance;

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static ArrayBufferFactory<T> GetInstance()
    {
        // The volatile read makes a pool published by another thread visible here; only a null
        // read takes the slower creation path.
        return global::System.Threading.Volatile.Read<ArrayBufferFactory<T>>(ref ArrayBufferFactory<T>.instance) ?? ArrayBufferFactory<T>.EnsureInstance();
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static ArrayBufferFactory<T> EnsureInstance()
    {
        // If threads race, each may build a pool, but CompareExchange stores only the first one;
        // the others are dropped and every caller gets the stored instance.
        global::System.Threading.Interlocked.CompareExchange<ArrayBufferFactory<T>>(ref ArrayBufferFactory<T>.instance, ArrayBufferFactory<T>.CreateDefault(), (ArrayBufferFactory<T>)null);
        return ArrayBufferFactory<T>.instance;
    }

    public static ArrayBufferFactory<T> CreateDefault()
    {
        return new ArrayBuffer<T>();
    }

    public static ArrayBufferFactory<T> CreateSized(int hint, int maxSize)
    {
        return new ArrayBuffer<T>(hint, maxSize);
    }

    public abstract T[] Rent(int minSize);

    public abstract void Return(T[] array, bool clearArray);
}
