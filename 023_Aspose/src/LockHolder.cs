/// <summary>
/// Shared lock.
/// </summary>
internal static class LockHolder
{
    /// <summary>
    /// Shared lock object.
    /// </summary>
    public static readonly object SharedLock = new object();
}
