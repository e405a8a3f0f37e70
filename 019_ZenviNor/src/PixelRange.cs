/// <summary>
/// Byte minimum and maximum bounds paired with integer start and end indexes.
/// </summary>
internal struct PixelRange{public byte Minimum;public byte Maximum;public int StartIndex;public int EndIndex;}
