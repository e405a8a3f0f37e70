/// <summary>
/// A NamedNodeBase built from a reader with 0 as the second base argument; it reports itself
/// complete unconditionally.
/// </summary>
internal sealed class FlaggedSequence : NamedNodeBase, DataPayload, IPacket
{
    internal FlaggedSequence(IBitSetReader reader)
        : base(reader, 0)
    {
    }

    public override bool IsComplete()
    {
        return true;
    }
}
