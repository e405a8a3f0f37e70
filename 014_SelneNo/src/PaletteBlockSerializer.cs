/*
 * Builds a checksummed block's payload from a colour palette: a fixed 32-bit big-endian tag, then
 * three bytes per palette colour in the order red, green, blue, with alpha dropped.
 */
using SelneNo;

internal sealed class PaletteBlockSerializer : ChecksummedBlock
{
    private IColorPalette palette;

    public PaletteBlockSerializer(IColorPalette palette)
    {
        this.palette = palette;
    }

    public IColorPalette GetPalette()
    {
        return palette;
    }

    public void SetPalette(IColorPalette value)
    {
        palette = value;
    }

    protected override byte[] GetPayload()
    {
        IColorPalette source = palette;
        // Four bytes for the tag plus three per entry, so a 16-entry palette gives 52 bytes.
        byte[] payload = new byte[(source.EntriesCount * 3) + 4];
        BigEndianConverter.WriteBytesBigEndianUInt32(1347179589u, payload, 0);
        int position = 4;
        int[] colors = ColorPaletteComparer.clrl(source);
        foreach (int color in colors)
        {
            // Colours are packed ARGB integers, and shifting then truncating to a byte picks each
            // channel: 0xFF204080 yields red 0x20, green 0x40 and blue 0x80.
            byte red = (byte)((uint)color >> 16);
            byte green = (byte)((uint)color >> 8);
            byte blue = (byte)color;
            payload[position++] = red;
            payload[position++] = green;
            payload[position++] = blue;
        }

        return payload;
    }
}
