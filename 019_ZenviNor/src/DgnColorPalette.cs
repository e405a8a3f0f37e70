/*
 * Builds a 256-entry packed colour palette from a raw colour-table byte array. A 16-bit count is
 * read at offset 32 and kept as is. 256 three-byte entries starting at offset 34 then fill the
 * palette, so the array must hold at least 802 bytes.
 */
using ZenviNor;
using ZenviNor.FileFormats.Dgn.DgnElements;

internal sealed class DgnColorPalette : DgnElementBase
{
    private int[] palette;
    private ushort colorCount;

    internal DgnColorPalette(byte[] colorTableByteList)
    {
        SetPalette(new int[256]);
        this.SetColorCount(ByteArrayReader2.ReadUInt16(colorTableByteList, 32));
        int keyNumber = 0;
        for (int i = 0; i < GetPalette().Length; i++)
        {
            // C# evaluates arguments left to right, so the three post-increments take consecutive
            // bytes in order, and alpha is always 255.
            int value = Color.MakeArgb(255, colorTableByteList[34 + keyNumber++], colorTableByteList[34 + keyNumber++], colorTableByteList[34 + keyNumber++]);
            // Table entry 0 is stored in the last slot, 255, and every later entry i moves down to
            // slot i - 1; for example, bytes 37 to 39 (entry 1) land in slot 0.
            if (i == 0)
            {
                GetPalette()[GetPalette().Length - 1] = value;
            }
            else
            {
                GetPalette()[i - 1] = value;
            }
        }
    }

    public int[] GetPalette() { return palette; }
    private void SetPalette(int[] value) { palette = value; }
    public ushort GetColorCount() { return colorCount; }
    private void SetColorCount(ushort value) { colorCount = value; }
}
