/// <summary>
/// Channel sampler that passes 2 to its base constructor and holds one value node.
/// </summary>
internal sealed class DualChannelSource : ChannelSamplerBase
{
    private ValueNodeBase valueNode;

    public DualChannelSource()
        : base(2)
    {
    }
}
