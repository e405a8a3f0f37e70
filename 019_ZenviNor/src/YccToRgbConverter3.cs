/*
 * Turns three-byte samples into one gray byte each, using lookup tables of 16.16 fixed-point
 * products built once in the static constructor. Both Convert overloads look up the first channel
 * in table 0, the second in table 1 and the third in table 2, then shift the sum right by 16.
 */
using System;

/// <summary>
/// Converts three-component color samples to gray values using fixed-point lookup tables.
/// </summary>
internal sealed class YccToRgbConverter3 : ColorConverterBase
{
    private static readonly int[] lookups;
    public YccToRgbConverter3(IRenderOptions2 options)
    {
        blml = options;
        blmm = ColorValue.GetGray1();
    }

    static YccToRgbConverter3()
    {
        const int size = 256;
        // Eight tables of 256 entries each; table k begins at k * 256.
        var table = new int[8 * size];
        for (var i = 0; i <= 255; i++)
        {
            table[i + (0 * size)] = CalculateFp(0.299) * i; //Y: Red 
            table[i + (1 * size)] = CalculateFp(0.587) * i; //Y: Green
            // Adding 32768, half of 65536, makes the final shift round to nearest. Example: 19595
            // + 38470 + 7471 = 65536, so three inputs of 255 give 255 * 65536 + 32768, which
            // shifts down to 255.
            table[i + (2 * size)] = CalculateFp(0.114) * i + 32768; //Y: Blue
            table[i + (3 * size)] = -CalculateFp(0.16874) * i; // Cb: Red
            table[i + (4 * size)] = -CalculateFp(0.33126) * i; // Cb: Green
            table[i + (5 * size)] = CalculateFp(0.5) * i + (128 * 65536) + 32768 - 1; // Cb: Blue + 0.5 + 32768 - 1 
            table[i + (6 * size)] = -CalculateFp(0.41869) * i; // Cr: Red
            table[i + (7 * size)] = -CalculateFp(0.08131) * i; // Cr: Green
        }
        lookups = table;
    }

    protected override void Convert(byte[] buffer, byte[] dest) { 
        var j = 0;
        var table = lookups;

        // Expects a length that is a multiple of 3 and a dest array of at least a third of that
        // length.
        for (var i = 0; i < buffer.Length; i += 3) {
            var y = buffer[i];
            var cb = buffer[i + 1];
            var cr = buffer[i + 2];
            dest[j++] = (byte)((table[y] + table[cb + 256] + table[cr + 2 * 256]) >> 16);
        }
    }

    protected override byte[] Convert(int[] buffer)
    {
        var j = 0;
        var newBuffer = new byte[buffer.Length];
        var table = lookups;
        for (var index = 0; index < buffer.Length; index++)
        {
            var color = buffer[index];

            // Each int packs the channels in bits 16–23, 8–15 and 0–7; the top byte is ignored.
            var y = (byte)(color >> 16);
            var cb = (byte)(color >> 8);
            var cr = (byte)color;

            newBuffer[j++] = (byte)((table[y] + table[cb + (1 * 256)] + table[cr + (2 * 256)]) >> 16);
        }
        return newBuffer;
    }
    
    private static Int32 CalculateFp(Double x)
    {
        // Scales by 65536 and rounds half up; for example, 0.5 becomes 32768 and 0.299 becomes
        // 19595.
        return (Int32)((x) * (1L << 16) + 0.5);
    }
}
