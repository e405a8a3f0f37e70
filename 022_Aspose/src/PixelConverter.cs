/// <summary>
/// Turns 4-byte-per-pixel bitmap data into packed 32-bit ARGB integers and, for one header variant,
/// forces alpha to opaque. The variant is chosen by the same three checks in both methods:
/// compression value 0, an info header whose exact runtime type is BinaryHeaderBase, and a tte()
/// value of 40.
/// </summary>
internal sealed class PixelConverter : IndexedImageLoader
{	
    public PixelConverter(BmpFile entry, Aspose.PSD.StreamContainer stream, Aspose.PSD.LoadOptions loadOptions)
        : base(entry, stream, null, loadOptions)
    {
    }

    public override void ConvertPixels(int[] buffer, byte[] bitmapData, Aspose.PSD.Rectangle rect, int rowSize)
    {
        int i;

        // Input is read as one continuous run of width times height pixels, four bytes each; for a
        // 2x3 rectangle that is 6 pixels and 24 bytes.
        int count = rect.Width * rect.Height;
        int oldOff = 0, newOff = 0;

        // GetType() equality matches only that exact class, not subclasses of BinaryHeaderBase.
        if ((uint)aptl().GetCompression() == 0u
            && aptl().GetInfoHeader().GetType() == typeof(BinaryHeaderBase)
            && aptl().GetInfoHeader().tte() == 40u)
        {
            for (i = 0; i < count; i++)
            {
                byte g = bitmapData[oldOff++];
                byte b = bitmapData[oldOff++];
                byte r = bitmapData[oldOff++];

                // The fourth byte of each pixel is skipped in this branch, and alpha is set to 255
                // instead.
                oldOff++;

                // Byte one goes to bits 0-7, byte two to bits 8-15 and byte three to bits 16-23.
                int nc = (255 << 24) | (r << 16) | (b << 8) | g;

                buffer[newOff++] = nc;
            }
        }
        else
        {
            for (i = 0; i < count; i++)
            {
                byte b = bitmapData[oldOff++];
                byte g = bitmapData[oldOff++];
                byte r = bitmapData[oldOff++];

                byte a = bitmapData[oldOff++];

                // Bytes in the order b, g, r, a become the integer 0xAARRGGBB.
                int nc = (a << 24) | (r << 16) | (g << 8) | b;

                buffer[newOff++] = nc;
            }
        }
    }

    public override void FixAlpha(byte[] buffer)
    {
        if ((uint)aptl().GetCompression() == 0u
            && aptl().GetInfoHeader().GetType() == typeof(BinaryHeaderBase)
            && aptl().GetInfoHeader().tte() == 40u)
        {
            // Each fourth byte starting at index 3 becomes 0xFF, the alpha position of every
            // 4-byte pixel.
            for (int i = 3; i < buffer.Length; i += 4)
                buffer[i] = 0xFF;
        }
    }
}
