/// <summary>
/// Converts a raster into a row-major int array with one value per pixel, holding the first colour
/// byte in the low byte and alpha, where present, in the top byte. ToPixelArray picks a routine
/// from the image's pixel format. Each routine locks the whole image read-only, copies |stride|
/// times height bytes into a managed buffer, walks rows and columns to fill the array, and unlocks
/// the image before returning. Indexed formats look each pixel up in the image's palette entries.
/// Direct formats unpack their channels from the buffer, and formats without a case of their own
/// take the four-byte path.
/// </summary>
internal sealed class PixelDecoder4
{
    /// <summary>
    /// The format reported by GetHandle decides the byte layout each routine reads, and the array
    /// that routine builds is returned unchanged.
    /// </summary>
    public static int[]
    ToPixelArray
    (RasterImage3 source)
    {
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        PixelFormat3 format = source.GetHandle();
        switch (format)
        {
            case PixelFormat3.Format16bppRgb555:
                result = ProcessFormat16bppRgb555(source);
                break;
            case PixelFormat3.Format16bppRgb565:
                result = ProcessFormat16bppRgb565(source);
                break;
            case PixelFormat3.Format24bppRgb:
                result = ProcessFormat24bppRgb(source);
                break;
            case PixelFormat3.Format32bppRgb:
                result = ProcessFormat32bppRgb(source);
                break;
            case PixelFormat3.Format1bppIndexed:
                result = ProcessFormat1bppIndexed(source);
                break;
            case PixelFormat3.Format4bppIndexed:
                result = ProcessFormat4bppIndexed(source);
                break;
            case PixelFormat3.Format8bppIndexed:
                result = ProcessFormat8bppIndexed(source);
                break;
            case PixelFormat3.Format16bppGrayScale:
                result = ProcessFormat16bppGrayScale(source);
                break;
            case PixelFormat3.Format16bppArgb1555:
                result = ProcessFormat16bppArgb1555(source);
                break;
            case PixelFormat3.Format48bppRgb:
                result = ProcessFormat48bppRgb(source);
                break;
            // Premultiplied and straight 64-bit ARGB share one routine, so premultiplied samples
            // are passed on without being divided back by alpha.
            case PixelFormat3.Format64bppPArgb:
            case PixelFormat3.Format64bppArgb:
                result = ProcessFormat64bppArgb(source);
                break;
            // Any format without its own case, 32-bit ARGB among them, is read as four bytes per
            // pixel in stored order.
            default:
                result = ProcessFormat32bppArgb(source);
                break;
        }
        return result;
    }
    /// <summary>
    /// Reads four little-endian 16-bit samples per pixel, taking the first as red and the fourth as
    /// alpha.
    /// </summary>
    private static int[]
    ProcessFormat64bppArgb
    (RasterImage3 source)
    {
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        // The lock covers the whole image and requests the image's own format, so the bytes arrive
        // in the layout the loop indexes.
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        // ThirdIndex serves as the row stride, and its absolute value is used, so a negative
        // stride still gives a buffer of |stride| times height bytes, including any padding at row
        // ends.
        byte[] bufferBytes = new byte[System.Math.Abs(imageData.ThirdIndex()) * source.GetHeight()];
        // Copying the locked bytes into a managed array lets the loops index them with bounds
        // checks instead of reading through the pointer.
        System.Runtime.InteropServices.Marshal.Copy(imageData.Handle(), bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                // Output is row-major without padding: in an image 10 pixels wide, pixel (3, 2)
                // goes to index 2*10+3 = 23.
                int resultOffset = y * source.GetWidth() + x;
                // Eight bytes per pixel, so pixel 3 of a row starts at byte 24 of that row.
                int offset = x * 8;
                int dataOffset = y * System.Math.Abs(imageData.ThirdIndex()) + offset;
                // Each channel is shifted right by 5, treating samples as 13-bit, and capped at
                // 255. For example, 8192 becomes 256, which is capped to 255.
                byte red = (byte)System.Math.Min(255, System.BitConverter.ToUInt16(bufferBytes, dataOffset) >> 5);
                byte green = (byte)System.Math.Min(255, System.BitConverter.ToUInt16(bufferBytes, dataOffset + 2) >> 5);
                byte blue = (byte)System.Math.Min(255, System.BitConverter.ToUInt16(bufferBytes, dataOffset + 4) >> 5);
                byte alpha = (byte)System.Math.Min(255, System.BitConverter.ToUInt16(bufferBytes, dataOffset + 6) >> 5);
                // Alpha fills bits 24 to 31, so any alpha of 128 or more makes the int negative:
                // red 255 with alpha 255 gives 0xFF0000FF.
                result[resultOffset] = (alpha << 24) | (blue << 16) | (green << 8) | red;
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    /// <summary>
    /// Works like the 64-bit path, but with three 16-bit samples per pixel and no alpha.
    /// </summary>
    private static int[]
    ProcessFormat48bppRgb
    (RasterImage3 source)
    {
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                int resultOffset = y * source.GetWidth() + x;
                // Six bytes per pixel, with red at +0, green at +2 and blue at +4 from the pixel
                // start.
                int offset = x * 6;
                int dataOffset = y * System.Math.Abs(stride) + offset;
                // The same 5-bit shift and cap at 255 apply as in the 64-bit path.
                byte red = (byte)System.Math.Min(255, System.BitConverter.ToUInt16(bufferBytes, dataOffset) >> 5);
                byte green = (byte)System.Math.Min(255, System.BitConverter.ToUInt16(bufferBytes, dataOffset + 2) >> 5);
                byte blue = (byte)System.Math.Min(255, System.BitConverter.ToUInt16(bufferBytes, dataOffset + 4) >> 5);
                // With no alpha sample the top byte stays 0, so every result here is non-negative.
                result[resultOffset] = (blue << 16) | (green << 8) | red;
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    /// <summary>
    /// Also serves as the fallback for formats without their own case. The four bytes of each pixel
    /// are packed into the int in stored order, low byte first.
    /// </summary>
    private static int[]
    ProcessFormat32bppArgb
    (RasterImage3 source)
    {
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                int resultOffset = y * source.GetWidth() + x;
                int offset = x * 4;
                int dataOffset = y * System.Math.Abs(stride) + offset;
                byte red = bufferBytes[dataOffset];
                byte green = bufferBytes[dataOffset + 1];
                byte blue = bufferBytes[dataOffset + 2];
                byte alpha = bufferBytes[dataOffset + 3];
                // Bytes 10, 20, 30, 40 give 0x281E140A, the same value as reading the four bytes
                // as a little-endian int.
                result[resultOffset] = (alpha << 24) | (blue << 16) | (green << 8) | red;
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    /// <summary>
    /// Reads each pixel byte for byte the same way as the 32-bit ARGB path.
    /// </summary>
    private static int[]
    ProcessFormat32bppRgb
    (RasterImage3 source)
    {
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                int resultOffset = y * source.GetWidth() + x;
                int offset = x * 4;
                int dataOffset = y * System.Math.Abs(stride) + offset;
                byte red = bufferBytes[dataOffset];
                byte green = bufferBytes[dataOffset + 1];
                byte blue = bufferBytes[dataOffset + 2];
                // The fourth byte is read as alpha, so whatever it holds ends up in the top byte
                // of the result.
                byte alpha = bufferBytes[dataOffset + 3];
                result[resultOffset] = (alpha << 24) | (blue << 16) | (green << 8) | red;
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    /// <summary>
    /// Packs the three stored bytes of each pixel into the low three bytes of the result, in stored
    /// order.
    /// </summary>
    private static int[]
    ProcessFormat24bppRgb
    (RasterImage3 source)
    {
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                int resultOffset = y * source.GetWidth() + x;
                int offset = x * 3;
                // Each row starts at a multiple of |stride|, which skips any padding after the
                // width*3 used bytes: a row 5 pixels wide uses 15 bytes.
                int dataOffset = y * System.Math.Abs(stride) + offset;
                byte red = bufferBytes[dataOffset];
                byte green = bufferBytes[dataOffset + 1];
                byte blue = bufferBytes[dataOffset + 2];
                // Bytes 1, 2, 3 give 0x00030201, and the top byte is always 0.
                result[resultOffset] = (blue << 16) | (green << 8) | red;
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    /// <summary>
    /// Expands each 16-bit gray sample into three equal bytes and leaves the top byte at 0.
    /// </summary>
    private static int[]
    ProcessFormat16bppGrayScale
    (RasterImage3 source)
    {
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                int resultOffset = y * source.GetWidth() + x;
                // Two bytes per pixel, read as a little-endian ushort.
                int offset = x * 2;
                int dataOffset = y * System.Math.Abs(stride) + offset;
                // The 16-bit value is scaled to its top 8 bits, so each channel stays within its
                // own byte.
                ushort grayScale = (ushort)(System.BitConverter.ToUInt16(bufferBytes, dataOffset) >> 8);
                // Sample 0xABCD keeps 0xAB and repeats it, giving 0x00ABABAB.
                result[resultOffset] = grayScale << 16 | grayScale << 8 | grayScale;
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    /// <summary>
    /// Bits 0 to 4 of the little-endian word go to the low byte of the result, bits 5 to 10 to the
    /// next byte, and bits 11 to 15 to the third byte, matching the byte order of the other paths.
    /// </summary>
    private static int[]
    ProcessFormat16bppRgb565
    (RasterImage3 source)
    {
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                int resultOffset = y * source.GetWidth() + x;
                int offset = x * 2;
                int dataOffset = y * System.Math.Abs(stride) + offset;
                // Read little-endian, so the byte at dataOffset is the low half of the word and
                // holds the red field.
                ushort word = System.BitConverter.ToUInt16(bufferBytes, dataOffset);
                // The factor 8.2258... equals 255/31, and adding 0.5 before the byte cast rounds
                // to nearest: a field of 16 gives 131.6 + 0.5, truncated to 132.
                byte red = (byte)((word & 31) * 8.225806451612902d + 0.5);
                // Green is the 6 bits at positions 5 to 10 of the word.
                byte green = (byte)(((word >> 5) & 63) * 4.047619047619048d + 0.5);
                // The shift by 11 leaves only 5 bits, so the mask keeps the whole top field.
                byte blue = (byte)(((word >> 11) & 31) * 8.225806451612902d + 0.5);
                // Channels are scaled from 5 or 6 bits up to 8, so full white gives 255/255/255.
                result[resultOffset] = (blue << 16) | (green << 8) | red;
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    /// <summary>
    /// 15-bit layout in a little-endian word: bits 0 to 4 go to the low byte of the result, bits
    /// 5 to 9 to the next byte, and bits 10 to 14 to the third byte.
    /// </summary>
    private static int[]
    ProcessFormat16bppRgb555
    (RasterImage3 source)
    {
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                int resultOffset = y * source.GetWidth() + x;
                int offset = x * 2;
                int dataOffset = y * System.Math.Abs(stride) + offset;
                ushort word = System.BitConverter.ToUInt16(bufferBytes, dataOffset);
                byte red = (byte)((word & 31) * 8.225806451612902d + 0.5);
                // Green has 5 bits here rather than 6, so it uses the same 255/31 factor as red
                // and blue.
                byte green = (byte)(((word >> 5) & 31) * 8.225806451612902d + 0.5);
                // Bit 15 of the word is not part of any colour here.
                byte blue = (byte)(((word >> 10) & 31) * 8.225806451612902d + 0.5);
                // Word 0x7FFF sets all three fields to 31 and gives 0x00FFFFFF, and 0xFFFF gives
                // the same result.
                result[resultOffset] = (blue << 16) | (green << 8) | red;
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    /// <summary>
    /// The same colour split as 555. Bit 15 of the little-endian word chooses between alpha 0xFF
    /// and alpha 0.
    /// </summary>
    private static int[]
    ProcessFormat16bppArgb1555
    (RasterImage3 source)
    {
        int color;
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                int resultOffset = y * source.GetWidth() + x;
                int offset = x * 2;
                int dataOffset = y * System.Math.Abs(stride) + offset;
                ushort word = System.BitConverter.ToUInt16(bufferBytes, dataOffset);
                byte red = (byte)((word & 31) * 8.225806451612902d + 0.5);
                byte green = (byte)(((word >> 5) & 31) * 8.225806451612902d + 0.5);
                byte blue = (byte)(((word >> 10) & 31) * 8.225806451612902d + 0.5);
                // This keeps only bit 15, so alpha is 0 or 1 rather than a byte level.
                byte alpha = (byte)((word >> 15) & 1);
                color = (blue << 16) | (green << 8) | red;
                // Word 0x8000 gives black with the top byte set, 0xFF000000, while 0x001F with bit
                // 15 clear gives 0x000000FF.
                result[resultOffset] = (alpha == 0) ? color : 0xFF << 24 | color;
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    private static int[]
    ProcessFormat1bppIndexed
    (RasterImage3 source)
    {
        int bitsOffset;
        int resultOffset;
        int byteOffset;
        int index;
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                resultOffset = y * source.GetWidth() + x;
                // Eight pixels share a byte, and the leftmost pixel sits in the most significant
                // bit.
                byteOffset = x / 8;
                bitsOffset = x % 8;
                int dataOffset = y * System.Math.Abs(stride) + byteOffset;
                // For x = 10 the code uses byte 1 of the row, bitsOffset 2 and mask 1 << 5 = 0x20,
                // then shifts the masked bit down to 0 or 1.
                index = (bufferBytes[dataOffset] & (1 << 7 - bitsOffset)) >> 7 - bitsOffset;
                // The 0 or 1 selects one of the first two palette entries, and that entry's ToArgb
                // value is stored as is.
                result[resultOffset] = source.GetTransform().GetEntries()[index].ToArgb();
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    private static int[]
    ProcessFormat4bppIndexed
    (RasterImage3 source)
    {
        byte index;
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        for (int y = 0; y < source.GetHeight(); y++)
        {
            for (int x = 0; x < source.GetWidth(); x++)
            {
                int resultOffset = y * source.GetWidth() + x;
                // Two pixels per byte: x / 2 picks the byte and x % 2 picks its half.
                int dataOffset = x / 2;
                int byteOffset = x % 2;
                int bufferOffset = y * System.Math.Abs(stride) + dataOffset;
                // Even x takes the high nibble (shift 4) and odd x the low nibble (shift 0), so
                // byte 0xA7 gives 10 for even x and 7 for odd x.
                index = (byte)(bufferBytes[bufferOffset] >> (4 * (1 - byteOffset)) & 15);
                // The nibble indexes palette entries 0 to 15.
                result[resultOffset] = source.GetTransform().GetEntries()[index].ToArgb();
            }
        }
        source.UnlockBits(imageData);
        return result;
    }
    private static int[]
    ProcessFormat8bppIndexed
    (RasterImage3 source)
    {
        int index;
        byte[] bufferBytes;
        int[] result = new int[source.GetWidth() * source.GetHeight()];
        IndexRecord2 imageData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, source.GetHandle());
        int stride = imageData.ThirdIndex();
        System.IntPtr scan0 = imageData.Handle();
        bufferBytes = new byte[System.Math.Abs(stride) * source.GetHeight()];
        System.Runtime.InteropServices.Marshal.Copy(scan0, bufferBytes, 0, bufferBytes.Length);
        // The finally block unlocks the image even when the loop throws.
        try
        {
            for (int y = 0; y < source.GetHeight(); y++)
            {
                for (int x = 0; x < source.GetWidth(); x++)
                {
                    int resultOffset = y * source.GetWidth() + x;
                    int dataOffset = x;
                    int bufferOffset = y * System.Math.Abs(stride) + dataOffset;
                    // One byte per pixel, used directly as a palette index from 0 to 255.
                    index = bufferBytes[bufferOffset];
                    result[resultOffset] = source.GetTransform().GetEntries()[index].ToArgb();
                }
            }
        }
        finally
        {
            source.UnlockBits(imageData);
        }
        return result;
    }
}
