/// <summary>
/// Reads three shorts into the leader's text, top-text and bottom-text attachment directions in
/// that order; the header reads nothing, and context preparation reads one short and discards it.
/// </summary>
internal class MLeaderAttachmentSerializer:CadMLeaderWrapper
{
    protected override void ReadHeader()
    {
    }

    protected override void ReadAttachmentDirections()
    {
        global::ZenviNor.FileFormats.Cad.CadObjects.CadMLeader leader=GetLeader();
        leader.TextAttachmentDirection=ReadShort();
        GetLeader().TopTextAttachmentDirection=ReadShort();
        GetLeader().BottomTextAttachmentDirection = ReadShort();
    }

    protected override void PrepareContext()
    {
         ReadShort();
    }
}
