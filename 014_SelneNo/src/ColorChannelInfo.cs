/// <summary>
/// Byte filter record that ties a ComponentInfo to a position and a length, all fixed at
/// construction.
/// </summary>
internal sealed class ColorChannelInfo : IByteFilter
{
    private readonly ComponentInfo component;

    private readonly int position;

    private readonly int length;

    public ColorChannelInfo(ComponentInfo component, int position, int length)
    {
        this.component = component;
        this.position = position;
        this.length = length;
    }
}
