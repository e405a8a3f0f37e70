/// <summary>
/// Provides one shared object that callers can lock on together.
/// </summary>
internal static class LockHolder
{
    public static readonly object SyncRoot = new object();
}
