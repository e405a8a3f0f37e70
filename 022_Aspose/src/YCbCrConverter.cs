/*
 * Converts RGB data to YCbCr using a fixed-point lookup table built once in the static
 * constructor. The table holds nine 256-entry blocks scaled by 65536. Blocks 0-2 give the Y
 * contributions of R, G and B, blocks 3-5 those of Cr and blocks 6-8 those of Cb, with 128 << 16
 * added into the blue entries of both chroma blocks. ConvertBytes handles interleaved 3-byte
 * pixels and ConvertArgb handles packed ints. Both add three entries per channel, shift out 16
 * fraction bits and clamp to 0..255.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed class YCbCrConverter : JpegPixelLoader
{
    protected static readonly int[] YCbCrTable;

    /// <summary>
    /// Stores the raw-data loader and sets the output format to YCbCr.
    /// </summary>
    public YCbCrConverter(Aspose.PSD.IPartialRawDataLoader loader)
    {
        this.rawLoader = loader;
        this.pixelFormat = Aspose.PSD.PixelDataFormat.YCbCr;
    }

    static YCbCrConverter()
    {
        YCbCrTable = CreateTable();
    }

    private static int[] CreateTable()
    {
        const double yR = 0.299;
        const double yG = 0.587;
        const double yB = 0.114;
        const double cbR = 0.16873589164785552;
        const double cbG = 0.3312641083521444;
        const double cbB = 0.5;
        const double crR = 0.5;
        const double crG = 0.41868758915834514;
        const double crB = 0.08131241084165478;
        var results = new int[9 * 256];
        for (var i = 0; i < 256; i++)
        {
            results[i] = Fix(yR) * i;
            results[i + 256] = Fix(yG) * i;
            results[i + 512] = Fix(yB) * i;
            // Negative coefficients are stored already negated, so each channel is a plain sum of
            // three lookups.
            results[i + (256 * 6)] = -Fix(cbR) * i;
            results[i + (256 * 7)] = -Fix(cbG) * i;
            // The 128 offset is scaled by 65536 to match the table's fixed point, so gray maps to
            // a neutral chroma: for any gray level v, -11058v - 21710v + 32768v is 0, and Cb
            // becomes 128.
            results[i + (256 * 8)] = (Fix(cbB) * i) + (128 << 16);
            results[i + (256 * 3)] = Fix(crR) * i;
            results[i + (256 * 4)] = -Fix(crG) * i;
            results[i + (256 * 5)] = (-Fix(crB) * i) + (128 << 16);
        }

        return results;
    }

    /// <summary>
    /// Rounds to 16.16 fixed point; for example 0.299 * 65536 = 19595.26 gives 19595. The three Y
    /// weights 19595 + 38470 + 7471 add up to exactly 65536, so white maps to Y = 255.
    /// </summary>
    private static int Fix(double v)
    {
        return (int)((v * 65536.0) + 0.5);
    }

    /// <summary>
    /// Requires equal lengths and walks the data in 3-byte triples. Each triple is read before it
    /// is written, so source and target may be the same array.
    /// </summary>
    protected override void ConvertBytes(byte[] source, byte[] target)
    {
        if (source.Length != target.Length)
        {
            throw new JpegException(StringTable.DecodeString(2109625897));
        }

        for (var i = 0; i < source.Length; i += 3)
        {
            var r = source[i];
            var g = source[i + 1];
            var b = source[i + 2];

            var yValue = (YCbCrTable[r + (256 * 0)] + YCbCrTable[g + (256 * 1)] + YCbCrTable[b + (256 * 2)]) >> 16;
            var cbValue = (YCbCrTable[r + (256 * 6)] + YCbCrTable[g + (256 * 7)] + YCbCrTable[b + (256 * 8)]) >> 16;
            var crValue = (YCbCrTable[r + (256 * 3)] + YCbCrTable[g + (256 * 4)] + YCbCrTable[b + (256 * 5)]) >> 16;

            // Clamping keeps each result within a byte before the cast.
            if ((yValue) < 0)
            {
                yValue = 0;
            }
            else if ((yValue) > 255)
            {
                yValue = 255;
            }

            if ((cbValue) < 0)
            {
                cbValue = 0;
            }
            else if ((cbValue) > 255)
            {
                cbValue = 255;
            }

            if ((crValue) < 0)
            {
                crValue = 0;
            }
            else if ((crValue) > 255)
            {
                crValue = 255;
            }

            target[i] = (byte)(yValue);
            target[i + 1] = (byte)(cbValue);
            target[i + 2] = (byte)(crValue);
        }
    }

    protected override byte[] ConvertArgb(int[] pixels)
    {
        var rgb = new byte[pixels.Length * 3];

        var i = 0;
        var data = YCbCrTable;
        for (var p = 0; p < pixels.Length; p++)
        {
            var val = pixels[p];
            // The alpha in the top byte is dropped; the casts keep only bits 16-23, 8-15 and 0-7
            // as R, G and B.
            var r = (byte)(val >> 16);
            var g = (byte)(val >> 8);
            var b = (byte)(val);

            var yValue = (data[r] + data[g + (256 * 1)] + data[b + (256 * 2)]) >> 16;
            var cbValue = (data[r + (256 * 6)] + data[g + (256 * 7)] + data[b + (256 * 8)]) >> 16;
            var crValue = (data[r + (256 * 3)] + data[g + (256 * 4)] + data[b + (256 * 5)]) >> 16;

            if ((yValue) < 0)
            {
                yValue = 0;
            }
            else if ((yValue) > 255)
            {
                yValue = 255;
            }

            if ((cbValue) < 0)
            {
                cbValue = 0;
            }
            else if ((cbValue) > 255)
            {
                cbValue = 255;
            }

            if ((crValue) < 0)
            {
                crValue = 0;
            }
            else if ((crValue) > 255)
            {
                crValue = 255;
            }

            // The output is three bytes per pixel in Y, Cb, Cr order, unlike the table's Y, Cr, Cb
            // block order.
            rgb[i++] = (byte)(yValue);
            rgb[i++] = (byte)(cbValue);
            rgb[i++] = (byte)(crValue);
        }

        return rgb;
    }
}
