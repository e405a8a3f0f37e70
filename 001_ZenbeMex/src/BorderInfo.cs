/// <summary>
/// Stores a flags word and row, column and last indexes, with lastIndex starting at −1; GetLowBits
/// reads flag bits 0–1 and GetHighBits reads bits 5–9.
/// </summary>
internal sealed class BorderInfo
{
    internal uint mFlags;
    internal int rowIndex;
    internal int columnIndex;
    internal int lastIndex = -1;

    internal int GetLowBits()
    {
        return (int)mFlags & 3;
    }

    internal int GetHighBits()
    {
        return (int)(mFlags >> 5) & 0x1F;
    }
}
