/// <summary>
/// Base for row decoders of packed pixels. Below 8 bits per pixel, the constructor builds one bit
/// mask for each pixel in a byte, and subclasses supply UnpackRow. At 8 or more bits, bitMasks
/// stays null.
/// </summary>
internal abstract class PackedRowDecoder : c
{
    readonly int[] bitMasks;
    byte currentByte;
    byte[] buffer;
    protected abstract void UnpackRow(byte[] source, int[] destination, Aspose.PSD.Rectangle bounds, c.d state);
    protected PackedRowDecoder(ImageContext context, Aspose.PSD.StreamContainer stream, Aspose.PSD.IColorPalette palette) : base(context, stream, palette)
    {
        ushort bitsPerPixel = context.acip();
        if (bitsPerPixel < 8)
        {
            int pixelsPerByte = 8 / bitsPerPixel;
            int mask = (1 << bitsPerPixel) - 1;
            bitMasks = new int[pixelsPerByte];
            for (int i = 0; i < pixelsPerByte; i++)
            {
                // The leftmost pixel sits in the high bits. At 2 bits per pixel there are 4 pixels
                // per byte, mask 3 and shifts 6, 4, 2 and 0, giving the masks 0xC0, 0x30, 0x0C and
                // 0x03.
                int shift = bitsPerPixel * (pixelsPerByte - i - 1);
                bitMasks[i] = mask << shift;
            }
        }
    }
}
