/// <summary>
/// Holds three independently settable unsigned 32-bit mask values, named for red, green and blue.
/// </summary>
internal sealed class ChannelMasks
{
    public uint RedMask { get; set; }

    public uint GreenMask { get; set; }

    public uint BlueMask { get; set; }
}
