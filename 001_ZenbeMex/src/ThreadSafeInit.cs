/// <summary>
/// Helpers for lazily initialising a shared reference from several threads, and for hashing values
/// that may be null.
/// </summary>
internal static class ThreadSafeInit
{
    internal static TValue GetOrAdd<TValue, TArg>(ref TValue location, TArg argument, System.Func<TArg, TValue> factory) where TValue : class
    {
        TValue existing = System.Threading.Volatile.Read(ref location);
        if (existing != null)
        {
            return existing;
        }
        // Several threads may each run the factory. CompareExchange keeps only the first value
        // stored, every caller returns that value, and the other results are discarded.
        TValue created = factory(argument);
        TValue result = System.Threading.Interlocked.CompareExchange(ref location, created, null);
        if (result == null)
        {
            result = created;
        }
        return result;
    }

    /// <summary>
    /// Null hashes to 0; any other value uses its own GetHashCode.
    /// </summary>
    public static int GetHashOrZero(object value)
    {
        if (value != null)
        {
            return value.GetHashCode();
        }
        return 0;
    }
}
