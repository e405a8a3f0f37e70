/// <summary>
/// Reports extended data exactly when its owner reports it is ready.
/// </summary>
internal sealed class ReadinessChecker : SyncedCounter
{
    public override bool HasExtendedData()
    {
        return GetOwner().IsReady();
    }
}
