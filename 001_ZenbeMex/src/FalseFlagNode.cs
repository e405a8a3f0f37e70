/// <summary>
/// Node that passes its reader and the value 1 to its base; IsComplete always returns false.
/// </summary>
internal sealed class FalseFlagNode
    : NamedNodeBase, IAnnotatable, IPacket
{
    internal FalseFlagNode(IBitSetReader param0)
        : base(param0, 1)
    {
    }

    public override bool IsComplete
    {
        get { return false; }
    }
}
