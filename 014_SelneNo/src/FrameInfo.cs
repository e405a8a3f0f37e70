/// <summary>
/// Holds a visibility flag plus offset, length and checksum values.
/// </summary>
internal sealed class FrameInfo
{
    public bool IsVisible;
    public uint Offset;
    public uint Length;
    public uint Checksum;
}
