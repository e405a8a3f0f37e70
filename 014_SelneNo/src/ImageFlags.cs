/// <summary>
/// Holds an image's depth, channel count and whether it has alpha.
/// </summary>
internal sealed class ImageFlags
{
    public byte Depth;
    public byte Channels;
    public bool HasAlpha;
}
