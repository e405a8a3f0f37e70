/// <summary>
/// A ParentState node carrying a 16-bit weight that starts at zero.
/// </summary>
internal sealed class WeightedNode : ParentState
{
ushort weight = 0x0;
internal WeightedNode(ParentState par)
: base(par)
{
}

internal ushort GetWeight()
{
return weight;
}

internal void SetWeight(ushort val)
{
weight = val;
}
}
