/// <summary>
/// Writes the pending-owner flag, then a constant false flag, as header extras.
/// </summary>
internal sealed class DefaultsConfigurator : BlockRecordNode
{
    protected override void WriteHeaderExtras()
    {
        WriteFlag(HasPendingOwner);
        WriteFlag(false);
    }
}
