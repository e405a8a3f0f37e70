/*
 * Gathers CMYK samples one byte per call, each scaled to the range 0 to 1 in components; once four
 * have arrived it converts them, writes three color bytes at the given offset and returns 3, and
 * on the other calls it returns 0.
 */
using System.Runtime.CompilerServices;
using SelneNo;

internal sealed class CmykPixelLoader : PixelRunDecoder
{
    private readonly double[] components = new double[4];

    [SpecialName]
    public override PixelDataFormat GetPixelFormat()
    {
        return PixelDataFormat.Cmyk;
    }

    public override int DecodeByte(byte a, byte[] b, int c)
    {
        components[remainingBits++] = a / 255.0;
        if (remainingBits == 4)
        {
            double component0 = components[0];
            double component1 = components[1];
            double component2 = components[2];
            double component3 = components[3];
            // The first byte stored is passed as the last argument, after the other three in
            // order.
            int num = ColorConversions2.CmykToArgb(component1, component2, component3, component0);
            b[c++] = (byte)(num >> 16);
            b[c++] = (byte)(num >> 8);
            b[c] = (byte)num;
            remainingBits = 0;
            return 3;
        }
        return 0;
    }
}
