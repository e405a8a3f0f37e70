/// <summary>
/// Exposes a read-only SyncRoot object for callers to lock on.
/// </summary>
interface ISyncLocked
{
    object SyncRoot
    {
        get;
    }
}
