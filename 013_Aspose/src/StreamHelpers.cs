/*
 * Static helpers for regions measured against an image's bounds and for binary I/O on a
 * DataSource. Palettes are stored as three bytes per entry (R,G,B) and held in memory as opaque
 * ARGB integers. Byte records are written as chunks of up to 255 bytes, each preceded by its
 * length, and end with a zero byte; WriteSegmented and ReadSegmented are inverses of each other.
 */
using System;
using System.IO;

[MarkerAttribute2]
internal static class StreamHelpers
{
    /// <summary>
    /// Copies transform, applies Intersect with region, then shifts by the negated GetLeft/GetTop of the
    /// transform. This appears to express the result relative to the transform's origin.
    /// </summary>
    [MarkerAttribute2]
    public static BlockRegion ApplyTransform(BlockRegion region, BlockRegion transform)
    {
        var result = transform;
        result.Intersect(region);
        result.v(-transform.GetLeft(), -transform.GetTop());
        return result;
    }

    [MarkerAttribute2]
    public static BlockRegion ApplyTransform(RasterImageBase image, BlockRegion region)
    {
        // The image bounds fill the first parameter and the caller's region the second. The result
        // is therefore the caller's region intersected with the bounds, then shifted by the
        // caller's region's own left/top.
        return ApplyTransform(ToMatrix(image), region);
    }

    [MarkerAttribute2]
    public static BlockRegion ToMatrix(RasterImageBase image)
    {
        var result = ((RasterImage2)image).Bounds();
        // Only images that also implement IVersionInfo are adjusted; any other image returns its
        // bounds as they are.
        if (image is IVersionInfo perspectiveTransform)
        {
            result.d(new ColorBuffer(perspectiveTransform.GetMinorVersion(), perspectiveTransform.GetMajorVersion()));
        }

        return result;
    }

    [MarkerAttribute2]
    public static ColorProfile2 EnsurePaletteSize(ColorProfile2 palette, int entryCount)
    {
        entryCount = MathClamp.d(entryCount);
        // More than 256 entries is rejected after clamping.
        if (entryCount > 256)
        {
            throw new ArgumentOutOfRangeException("Not more than 256 color table entries allowed here!");
        }

        // The palette only grows, never shrinks. When it is resized, the new slots hold zero and a
        // new ArrayPalette is returned; otherwise the same palette object comes back.
        if (entryCount > Math.Min(256, palette.eoiFd()))
        {
            var piEntries = palette.eoiFd();
            Array.Resize(ref piEntries, MathClamp.d(entryCount));
            palette = new ArrayPalette(piEntries);
        }

        return palette;
    }

    public static ColorProfile2 ReadPalette(DataSource source, int entryCount)
    {
        if (source == null)
        {
            throw new ArgumentNullException("No stream to read from!");
        }

        if (entryCount <= 0)
        {
            throw new NotSupportedException("No color table to read");
        }

        var iTableBytes = 3 * entryCount;
        var abyTableData = new byte[iTableBytes];

        // A short read throws only when source.oziFd() is also below source.oziFv(). Otherwise the
        // unread bytes stay zero and those entries become opaque black.
        if (iTableBytes != source.oziFd(abyTableData) && source.oziFd() < source.oziFv())
        {
            throw new DecodeException2("Unexpected end of stream in color table");
        }

        var piPalette = new int[entryCount];
        for (var iPos = 0; iPos < entryCount; iPos++)
        {
            // -0x1000000 is 0xFF000000 as an int, so alpha is 255. Bytes 0x12, 0x34, 0x56 give
            // 0xFF123456.
            piPalette[iPos] =
                -0x1000000 |
                ((abyTableData[3 * iPos] << 16) & 0xff0000) |
                ((abyTableData[3 * iPos + 1] << 8) & 0x00ff00) |
                (abyTableData[3 * iPos + 2] & 0x0000ff);
        }

        return new ArrayPalette(piPalette);
    }

    public static void WritePalette(DataSource target, ColorProfile2 palette)
    {
        if (target == null)
        {
            throw new ArgumentNullException("target");
        }

        if (palette == null)
        {
            throw new ArgumentNullException("palette");
        }

        // Three bytes per entry; the alpha byte is dropped on write.
        var abyTableData = new byte[palette.eoiFd() * 3];
        var iPos = 0;
        foreach (var iEntry in IndexSequences.EnumerateValues(palette))
        {
            var red = (byte)((iEntry >> 16) & 0x000000ff);
            var green = (byte)((iEntry >> 8) & 0x000000ff);
            var blue = (byte)(iEntry & 0x000000ff);
            abyTableData[iPos++] = red;
            abyTableData[iPos++] = green;
            abyTableData[iPos++] = blue;
        }

        target.oziFd(abyTableData);
    }

    public static byte[] ReadBytes(DataSource source, int length)
    {
        if (source == null)
        {
            throw new ArgumentNullException("No stream to read from!");
        }

        var data = new byte[length];
        // Anything other than exactly length bytes is treated as a decode error.
        if (source.oziFd(data) != length)
        {
            throw new DecodeException2("No apparent data in Icc profile");
        }

        return data;
    }

    public static void WriteBytes(byte[] data, DataSource target)
    {
        WriteSegmented(data, target.oziFd());
    }

    /// <summary>
    /// 600 bytes are written as chunks of 255, 255 and 90, each after its count byte, then a 0: 604
    /// bytes in all. Null or empty data writes only the terminator.
    /// </summary>
    public static void WriteSegmented(byte[] data, Stream target)
    {
        if (data != null)
        {
            var written = 0;
            while (written < data.Length)
            {
                var count = Math.Min(255, data.Length - written);
                target.WriteByte((byte)count);
                target.Write(data, written, count);
                written += count;
            }
        }

        target.WriteByte(0);
    }

    public static byte[] ReadAllBytes(DataSource source)
    {
        return ReadSegmented(source.oziFd());
    }

    public static byte[] ReadSegmented(Stream source)
    {
        // The start position is kept for the second pass and for restoring on error, so the stream
        // must support seeking.
        var data = source.Position;
        var buf = source.ReadByte();

        var length = 0;
        while (buf != 0)
        {
            if (buf == -1)
            {
                // End of stream before the terminator means the record is truncated.
                source.Seek(data, SeekOrigin.Begin);
                throw new DecodeException2("Could not read ICM profile data from record");
            }

            length += buf;
            // The first pass only adds up the chunk lengths and seeks over each chunk. Seeking
            // past the end is not an error here, but the next ReadByte returns -1, which is
            // reported as truncation.
            source.Seek(buf, SeekOrigin.Current);

            buf = source.ReadByte();
        }

        var ICM = new byte[length];

        // The second pass goes back and copies each chunk. Every count must fit the total found in
        // the first pass.
        source.Seek(data, SeekOrigin.Begin);
        var offset = 0;
        while (offset < length)
        {
            buf = source.ReadByte();
            if (buf <= 0 || buf > length - offset || source.Read(ICM, offset, buf) != buf)
            {
                throw new DecodeException2("Could not read ICM profile data from record");
            }

            offset += buf;
        }

        // A zero byte must follow the last chunk.
        if (source.ReadByte() != 0)
        {
            throw new DecodeException2("No terminating byte in ICM profile record 2 (ICC profile)");
        }

        return ICM;
    }
}
