/// <summary>
/// Holds an enabled flag and red, green and blue bit masks.
/// </summary>
internal sealed class PaletteFlags
{
    public bool IsEnabled;
    public uint RedMask;
    public uint GreenMask;
    public uint BlueMask;
}
