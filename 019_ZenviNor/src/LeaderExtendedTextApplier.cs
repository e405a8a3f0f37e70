/// <summary>
/// During extension reading, reads one bit into the leader's LeaderExtendedToText flag.
/// </summary>
internal sealed class LeaderExtendedTextApplier : MLeaderAttachmentSerializer
{
    protected override void ReadExtension()
    {
        GetLeader().LeaderExtendedToText = ReadBit();
    }
}
