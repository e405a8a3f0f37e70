/// <summary>
/// Holds one short weight, read and written through plain accessors, on a node built from a parent.
/// </summary>
internal sealed class ShortNode : StateBase
{
    private short weight;

    internal ShortNode(StateBase parent) : base(parent)
    {
    }

    internal short GetWeight()
    {
        return weight;
    }

    internal void SetWeight(short value)
    {
        weight = value;
    }
}
