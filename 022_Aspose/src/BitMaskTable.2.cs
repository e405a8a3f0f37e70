/// <summary>
/// Bit masks for the lowest 0 to 16 bits.
/// </summary>
internal static class BitMaskTable
{
    internal static readonly int[] Masks = new int[]
    {
        0,
        1, 0x3, 0x7, 0xf,
        0x1f, 0x3f, 0x7f, 0xff,
        0x1ff, 0x3ff, 0x7ff,
        0xfff, 0x1fff, 0x3fff, 0x7fff,
        0xffff
    };
}
