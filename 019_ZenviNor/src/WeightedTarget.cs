/// <summary>
/// Pairs a NodeBase5 target with an unsigned index.
/// </summary>
struct WeightedTarget
{
    public NodeBase5 Target;

    public uint Index;
}
