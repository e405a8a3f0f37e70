/// <summary>
/// Writes channel bytes into ARGB pixels and converts Lab pixels to RGB bytes.
/// </summary>
internal sealed class CieLabConverter2 : IRasterBlockWriter, IRasterEncoder
{
    public CieLabConverter2()
    {
    }

    /// <summary>
    /// Standard ARGB layout: alpha in the top byte, then red, green and blue.
    /// </summary>
    private static int shiftA = 24; // shift A
    private static int shiftR = 16; // shift R
    private static int shiftG = 8;  // shift G
    private static int shiftB = 0;  // shift B

    /// <summary>
    /// The order is R, G, B, A, so channel 0 goes to red and channel 3 to alpha.
    /// </summary>
    internal static int[] ChannelShifts = new int[] {shiftR, shiftG, shiftB, shiftA};

    public void RenderBlock(int channel, int[] pixels, long pixelOffset, long count, ChunkedByteArray source, long sourceOffset, long sourceSize)
    {
        int shift = ChannelShifts[channel];
        for (int i = 0; i < count; i++)
        {
            byte dataByte = source[sourceOffset++];
            int color = pixels[pixelOffset];
            // ORs the byte in without clearing the old bits, so the pixels must start at zero for
            // each channel.
            color |= ( (int)dataByte << shift);
            pixels[pixelOffset++] = color;
        }
    }

    public byte[] EncodeRows(int[] pixels, int offset, int count)
    {
        // Sized for the three bytes written per pixel.
        byte[] buff = new byte[count * 3];
        int cur = 0;

        for (int i = 0; i < count; i++)
        {
            int pixel = pixels[offset++];
            double X = (pixel >> shiftR & 0xff);
            double Y = (pixel >> shiftG & 0xff);
            double Z = (pixel >> shiftB & 0xff);
            // The stored L value (0–255) is scaled to 0–100; a and b are shifted by 128 to the
            // range -128..127.
            X = (X / 255d) * 100; // in accordance with spec. divide by 2.55
            Y -= 128;
            Z = Z - 128; 
            double R, G, B;
            ColorConverter2.LabToPelvilia(X, Y, Z, out R, out G, out B, ColorProfile2.D65);

            byte _R, _G, _B;
            ColorConverter2.PelviliaToRgb(R, G, B, out _R, out _G, out _B, ColorProfile2.D65);
            
            buff[cur++] = _R;
            buff[cur++] = _G;
            buff[cur++] = _B;
        }
        return buff;
    }
}
