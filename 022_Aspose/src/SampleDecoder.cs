/*
 * Turns decoded image sample bytes into one int per pixel according to the image's colour space.
 * DecodeImage picks a decoder by space type and, for ICC-based spaces, by component count. RGB
 * data is packed opaque, CMYK data is packed with cyan in the top byte, and single-component data
 * goes through DecodeInterleaved. ApplyColorSpace then rewrites in place each packing that is not
 * already ARGB, using ColorConverter3. Pattern spaces and unlisted types produce no result and
 * raise an exception.
 */
using System;
using Aspose.FileFormats.Ai.Core.PdfBasedAi.Document;

internal static class SampleDecoder
{
    internal static int[] DecodeImage(byte[] data, int width, int height, int bitsPerComponent, ColorSpaceHandler colorSpace)
    {
        int[] result = null;
        switch (colorSpace.GetColorSpaceType())
        {
            case ColorSpaceType.DeviceRGB:
                result = DecodeRgb(data, width, height, bitsPerComponent);
                break;
            case ColorSpaceType.ICCBased:
                if (colorSpace.GetComponentCount() == 3)
                {
                    result = DecodeRgb(data, width, height, bitsPerComponent);
                }
                else if (colorSpace.GetComponentCount() == 4)
                {
                    result = DecodeCmyk(data, width, height, bitsPerComponent);
                }
                else if (colorSpace.GetComponentCount() == 1)
                {
                    // Single-component data ignores bitsPerComponent; DecodeInterleaved splits it
                    // by bytes per pixel instead.
                    result = DecodeInterleaved(data, height, width);
                }
                else
                {
                    throw new Exception(StringTable.DecodeString(2109491255) + colorSpace.GetColorSpaceType() + StringTable.DecodeString(2109491316) + colorSpace.GetComponentCount() + StringTable.DecodeString(2109491300));
                }
                break;
            case ColorSpaceType.Indexed:
                result = DecodeInterleaved(data, height, width);
                break;
            case ColorSpaceType.Separation:
                result = DecodeInterleaved(data, height, width);
                break;
            case ColorSpaceType.DeviceGray:
                result = DecodeInterleaved(data, height, width);
                break;
            case ColorSpaceType.Pattern:
                break;
            default:
                break;
        }

        // Reached for Pattern and unlisted types, which leave result null.
        if (result == null)
        {
            throw new Exception(StringTable.DecodeString(2109491255) + colorSpace.GetColorSpaceType() + StringTable.DecodeString(2109493170));
        }

        ApplyColorSpace(colorSpace, result);
        return result;
    }

    /// <summary>
    /// Reads three consecutive samples per pixel through ReadSample and packs them with alpha
    /// forced to 0xFF. The sample counter runs across the whole image, so rows are read with no
    /// padding between them.
    /// </summary>
    private static int[] DecodeRgb(byte[] data, int width, int height, int bitsPerComponent)
    {
        int count = width * height;
        int[] px = new int[count];
        var index = 0;
        for (var i = 0; i < count; i++)
        {
            int r = ReadSample(data, index, bitsPerComponent);
            index++;
            int g = ReadSample(data, index, bitsPerComponent);
            index++;
            int b = ReadSample(data, index, bitsPerComponent);
            index++;
            px[i] = unchecked((int)0xFF000000 | r << 16 | g << 8 | b);
        }

        return px;
    }

    private static int[] DecodeCmyk(byte[] data, int width, int height, int bitsPerComponent)
    {
        int count = width * height;
        int[] px = new int[count];
        var index = 0;
        for (var i = 0; i < count; i++)
        {
            int c = ReadSample(data, index, bitsPerComponent);
            index++;
            int m = ReadSample(data, index, bitsPerComponent);
            index++;
            int y = ReadSample(data, index, bitsPerComponent);
            index++;
            int k = ReadSample(data, index, bitsPerComponent);
            index++;
            // Cyan takes the top byte where alpha would be. ApplyColorSpace converts this packing
            // with FromCmykPacked for four-component ICC data.
            px[i] = c << 24 | m << 16 | y << 8 | k;
        }

        return px;
    }

    /// <summary>
    /// index counts samples, not bytes. Sub-byte depths take samples from the most significant bits
    /// first and stretch them to 0..255: 4-bit values times 17 (15 becomes 255), 2-bit times 85 and
    /// 1-bit times 255. At 16 bits only the first byte of each pair is used, and other depths
    /// return 0.
    /// </summary>
    private static int ReadSample(byte[] data, int index, int bitsPerComponent)
    {
        if (bitsPerComponent == 8)
        {
            return data[index];
        }

        if (bitsPerComponent == 4)
        {
            if (index % 2 == 0)
            {
                return (data[index / 2] >> 4) * 17;
            }

            return (data[index / 2] & 0x0F) * 17;
        }

        if (bitsPerComponent == 2)
        {
            // Example: index 5 is position 1 within byte 1, so the shift is (3 - 1) * 2 = 4 and
            // bits 4-5 are read.
            var s = (3 - index % 4) * 2;
            return (data[index / 4] >> s & 0x03) * 85;
        }

        if (bitsPerComponent == 16)
        {
            return data[index * 2];
        }

        if (bitsPerComponent == 1)
        {
            return (data[index / 8] >> (7 - index % 8) & 0x01) * 255;
        }

        return 0;
    }

    /// <summary>
    /// Infers bytes per pixel from the buffer size; for example, 300 bytes for 10 by 10 pixels
    /// gives 3. Integer division drops any remainder, and a zero row or column count divides by
    /// zero. The result holds data.Length / cs entries, which can exceed rows times columns. Counts
    /// other than 1, 3 and 4 leave the result all zeros.
    /// </summary>
    private static int[] DecodeInterleaved(byte[] data, int rows, int columns)
    {
        int dz = data.Length;
        int cs = dz / (rows * columns);
        // Fewer bytes than pixels cannot give even one byte per pixel.
        if (cs == 0)
        {
            throw new Exception(StringTable.DecodeString(2109493160));
        }

        int[] d = new int[dz / cs];
        var e = 0;
        switch (cs)
        {
            case 1:
                for (int x = 0; x < dz;)
                {
                    int ct = (int)data[x];
                    d[e++] = ct;
                    x += cs;
                }
                break;
            case 3:
                for (int x = 0; x + cs <= dz;)
                {
                    int cu = unchecked((int)0xFF000000 | (data[x] << 16) | (data[x + 1] << 8) | data[x + 2]);
                    d[e++] = cu;
                    x += cs;
                }
                break;
            case 4:
                for (int x = 0; x + cs <= dz;)
                {
                    // Four-byte pixels keep their first byte on top, the same layout DecodeCmyk
                    // produces.
                    int cv = data[x] << 24 | data[x + 1] << 16 | data[x + 2] << 8 | data[x + 3];
                    d[e++] = cv;
                    x += cs;
                }
                break;
        }

        return d;
    }

    /// <summary>
    /// Converts each value in place after decoding. Three-component ICC data is already packed ARGB
    /// and returns early. DeviceRGB matches no branch, so it is left as decoded.
    /// </summary>
    private static void ApplyColorSpace(ColorSpaceHandler colorSpace, int[] pixels)
    {
        if (colorSpace == null)
        {
            return;
        }

        if (colorSpace.GetColorSpaceType() == ColorSpaceType.ICCBased)
        {
            if (colorSpace.GetComponentCount() == 3)
            {
                return;
            }

            for (var c = 0; c < pixels.Length; c++)
            {
                if (colorSpace.GetComponentCount() == 1)
                {
                    // The cast keeps only the low byte, which holds the whole single-byte sample
                    // from DecodeInterleaved.
                    pixels[c] = ColorConverter3.FromGrayByte((byte)pixels[c]);
                }

                if (colorSpace.GetComponentCount() == 4)
                {
                    pixels[c] = ColorConverter3.FromCmykPacked(pixels[c]);
                }
            }
        }

        if (colorSpace.GetColorSpaceType() == ColorSpaceType.Separation)
        {
            for (var c = 0; c < pixels.Length; c++)
            {
                int value = pixels[c];
                // Each raw sample value is passed as a double together with the colour space.
                pixels[c] = ColorConverter3.ConvertSeparationColor(colorSpace, (double)value);
            }
        }

        if (colorSpace.GetColorSpaceType() == ColorSpaceType.Indexed)
        {
            for (var d = 0; d < pixels.Length; d++)
            {
                int value = pixels[d];
                // Each raw sample value is handed, with the colour space, to ConvertIndexedColor,
                // which returns the packed colour stored back in place.
                pixels[d] = ColorConverter3.ConvertIndexedColor(colorSpace, value);
            }
        }

        if (colorSpace.GetColorSpaceType() == ColorSpaceType.DeviceGray)
        {
            for (var e = 0; e < pixels.Length; e++)
            {
                pixels[e] = ColorConverter3.FromGrayByte((byte)pixels[e]);
            }
        }
    }
}
