/*
 * Builds and parses bitmap headers and pixel data, rasterizes hinted outlines into a GlyphBitmap,
 * averages an image's alpha coverage tile by tile, and supplies small CSS and document-writing
 * helpers. The header writers put a 14-byte prefix in front of each header. As IsSupportedDib
 * reads that prefix, FirstIfdOffset2 sits at bytes 2–5 and Checksum2 at bytes 10–13. The pixel
 * readers take bytes 10–13 as the offset of the pixel data. PlotSeriesRasterizer first moves its
 * hint ranges onto the pixel grid, then snaps outline points to those ranges, and only then
 * samples lines and cubic curves into pixels. Every step it takes reads thresholds and switches
 * from the shared ProcessingOptions singleton. TransparencyCoverageCalculator keeps running totals
 * that restart whenever the tile at (0,0) arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo.GarmenixBuilder.Dib;
#pragma warning disable

/// <summary>
/// All multi-byte values are written least-significant byte first. The readers take 16-bit width
/// and height at offsets 18 and 20 and the bit count at offset 24, which is the layout
/// CreateOs2Header produces.
/// </summary>
internal static class BmpCodec
{
    /// <summary>
    /// Produces the 122-byte header of a 32-bit image with explicit channel masks: a 14-byte file
    /// prefix followed by the 108-byte BMP V4 info header. It holds no palette, so the pixel data
    /// begins directly at byte 122.
    /// </summary>
    public static byte[] CreateV4Header(int width, int height, long imageSize)
    {
        int offset = 0;
        // The writes below add up to exactly 122 bytes: 2+4+4+4 for the prefix, 40 for the core
        // fields, 16 for the four masks, 4 for the colour-space field and 48 zero bytes.
        byte[] header = new byte[122];
        WriteLittleEndian(header, ref offset, new byte[] { 0x42, 0x4D });
        // The file size is the pixel byte count plus the header. For example, 100×100 pixels at 4
        // bytes each gives 40000 + 122 = 40122. imageSize is cast to int before the addition.
        WriteLittleEndian(header, ref offset, (int)imageSize + 122);
        WriteLittleEndian(header, ref offset, 0);
        WriteLittleEndian(header, ref offset, 122);
        // 108 is the size of the info header that follows, and it is what separates a V4 header
        // from the 40-byte and 12-byte forms this class also writes.
        WriteLittleEndian(header, ref offset, 108);
        WriteLittleEndian(header, ref offset, width);
        WriteLittleEndian(header, ref offset, height);
        WriteLittleEndian(header, ref offset, (short)1);
        WriteLittleEndian(header, ref offset, (short)32);
        // Compression 3 tells a reader to take channels from the mask fields below. The image-size
        // field after it stays 0.
        WriteLittleEndian(header, ref offset, 3);
        WriteLittleEndian(header, ref offset, 0);
        WriteLittleEndian(header, ref offset, 96);
        WriteLittleEndian(header, ref offset, 96);
        WriteLittleEndian(header, ref offset, 0);
        WriteLittleEndian(header, ref offset, 0);
        // The masks place red, green, blue and alpha at bits 16–23, 8–15, 0–7 and 24–31. This
        // matches the ARGB int layout the readers below produce.
        WriteLittleEndian(header, ref offset, 0xFF0000);
        WriteLittleEndian(header, ref offset, 0xFF00);
        WriteLittleEndian(header, ref offset, 0xFF);
        WriteLittleEndian(header, ref offset, unchecked((int)0xFF000000));
        // The colour-space constant is written as an int, so its bytes land in reverse order. The
        // 48 zero bytes that follow fill the endpoint and gamma fields that close the 108-byte
        // header.
        WriteLittleEndian(header, ref offset, 0x57696E20);
        WriteLittleEndian(header, ref offset, new byte[48]);
        return header;
    }

    /// <summary>
    /// Writes the low byte first, so 0x11223344 becomes 44 33 22 11, and advances offset by 4. The
    /// caller must leave 4 bytes of room, or the array index throws.
    /// </summary>
    public static void WriteLittleEndian(byte[] buffer, ref int offset, int value)
    {
        buffer[offset++] = (byte)value;
        buffer[offset++] = (byte)(value >> 8);
        buffer[offset++] = (byte)(value >> 16);
        buffer[offset++] = (byte)(value >> 24);
    }

    public static void WriteLittleEndian(byte[] buffer, ref int offset, short value)
    {
        buffer[offset++] = (byte)value;
        buffer[offset++] = (byte)(value >> 8);
    }

    public static void WriteLittleEndian(byte[] buffer, ref int offset, byte value)
    {
        buffer[offset++] = value;
    }

    /// <summary>
    /// Copies the bytes in array order without reversing them. That is why the two signature bytes
    /// and the zero padding can go through this overload.
    /// </summary>
    public static void WriteLittleEndian(byte[] buffer, ref int offset, byte[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            buffer[offset++] = values[i];
        }
    }

    /// <summary>
    /// Maps the usual depths 1, 4, 8, 16 and 24 to enum members. Any other depth, 32 included,
    /// falls to the last member. The header writers store the enum's underlying value in the
    /// header, not the original number.
    /// </summary>
    public static DibBitCount ToDibBitCount(int bitsPerPixel)
    {
        switch (bitsPerPixel)
        {
            case 1: return DibBitCount.Bitcount1;
            case 4: return DibBitCount.Bitcount2;
            case 8: return DibBitCount.Bitcount3;
            case 16: return DibBitCount.Bitcount4;
            case 24: return DibBitCount.Bitcount5;
            default: return DibBitCount.Bitcount6;
        }
    }

    /// <summary>
    /// Accepts only data written in the 12-byte header form. The planes field must be 1, the depth
    /// must be 1, 4, 8 or 24 (16 is rejected), and the total length minus the pixel-data offset
    /// stored at bytes 10–13 must equal the value at bytes 2–5. Data shorter than 26 bytes makes
    /// BinaryReader throw EndOfStreamException instead of returning false.
    /// </summary>
    public static bool IsSupportedDib(byte[] data)
    {
        using (var stream = new MemoryStream(data))
        using (var reader = new BinaryReader(stream))
        {
            var header = new TiffHeader();
            // The five reads take 2, 4, 2, 2 and 4 bytes, which covers the 14-byte prefix. The
            // next int is the info-header size.
            header.ByteOrder2(reader.ReadInt16());
            header.FirstIfdOffset2(reader.ReadInt32());
            header.Version2(reader.ReadInt16());
            header.Reserved(reader.ReadInt16());
            header.Checksum2(reader.ReadInt32());
            // The two shorts skipped after the header size are the 16-bit width and height of the
            // 12-byte form. They are not needed for the check.
            int headerSize = reader.ReadInt32();
            reader.ReadInt16();
            reader.ReadInt16();
            short planes = reader.ReadInt16();
            short bitCount = reader.ReadInt16();
            return headerSize == 12 && planes == 1 && stream.Length - header.Checksum2() == header.FirstIfdOffset2()
                && (bitCount == 1 || bitCount == 4 || bitCount == 8 || bitCount == 24);
        }
    }

    /// <summary>
    /// Decodes 24-bit pixel rows into ARGB ints with alpha forced to 255. It returns null, with
    /// width and height still set, when the depth at offset 24 is anything else.
    /// </summary>
    public static int[] Read24BitPixels(byte[] data, out int width, out int height)
    {
        int offset = 18;
        short columns = ReadShort(data, ref offset);
        short rows = ReadShort(data, ref offset);
        offset += 2;
        short bitCount = ReadShort(data, ref offset);
        width = columns;
        height = rows;
        if (bitCount != 24)
        {
            return null;
        }
        // BitConverter uses the machine's byte order. The offset bytes were written low byte
        // first, so this read matches them on little-endian hosts.
        offset = BitConverter.ToInt32(data, 10);
        var pixels = new int[columns * rows];
        int alpha = unchecked((int)0xFF000000);
        // Each row is padded to a multiple of 4 bytes. With 5 columns a row holds 15 bytes, 15 % 4
        // = 3, and the padding is (4 - 3) % 4 = 1. With 4 columns the padding is (4 - 0) % 4 = 0.
        int padding = (4 - columns * 3 % 4) % 4;
        for (int row = 0; row < rows && offset < data.Length; row++)
        {
            // Rows are stored bottom-up, so the first stored row fills the last output row. With 3
            // rows, stored row 0 starts at index 2 × columns.
            int index = (rows - row - 1) * columns;
            for (int column = 0; column < columns && offset + 2 < data.Length; column++)
            {
                byte first = data[offset], second = data[offset + 1], third = data[offset + 2];
                // The three bytes are stored blue, green, red. The blue byte 0x10, green 0x20 and
                // red 0x30 give 0xFF302010. If the data ends early, the remaining pixels stay 0.
                int argb = ((third & 0xFF) << 16) | ((second & 0xFF) << 8) | (first & 0xFF) | alpha;
                pixels[index] = argb;
                offset += 3;
                index++;
            }
            offset += padding;
        }
        return pixels;
    }

    /// <summary>
    /// Expands 1-, 4- and 8-bit indexes through the given palette, flipping rows bottom-up like the
    /// 24-bit reader. For any other depth it returns a zero-filled array of columns × rows.
    /// </summary>
    public static int[] ReadPaletteIndexedPixels(byte[] data, SelneNo.IColorPalette palette, out int width, out int height)
    {
        int offset;
        int[] pixels;
        int position = 18;
        short columns = ReadShort(data, ref position);
        short rows = ReadShort(data, ref position);
        position += 2;
        short bitCount = ReadShort(data, ref position);
        // The array is sized before any bounds checks, so pixels that truncated data never reaches
        // stay 0, which is transparent black.
        pixels = new int[columns * rows];
        offset = BitConverter.ToInt32(data, 10);
        if (bitCount == 1)
        {
            // A 1-bit row holds (columns + 7) / 8 bytes. With 10 columns that is 2 bytes, padded
            // by (4 - 2) % 4 = 2.
            int padding = (4 - (columns + 7) / 8 % 4) % 4;
            for (int row = 0; row < rows && offset < data.Length; row++)
            {
                int index = (rows - row - 1) * columns;
                for (int column = 0; column < columns && offset < data.Length; column += 8)
                {
                    byte value = data[offset];
                    for (int bit = 0; bit < 8 && column + bit < columns; bit++)
                    {
                        // The most significant bit holds the leftmost pixel. The inner bound stops
                        // at the row width, so the unused low bits of a row's last byte are
                        // ignored.
                        pixels[index + bit] = palette.GetArgb32Color((value >> (7 - bit)) & 1);
                    }
                    offset++;
                    index += 8;
                }
                offset += padding;
            }
        }
        else if (bitCount == 4)
        {
            // A 4-bit row holds (columns + 1) / 2 bytes. With 3 columns that is 2 bytes, padded by
            // 2.
            int padding = (4 - (columns + 1) / 2 % 4) % 4;
            for (int row = 0; row < rows && offset < data.Length; row++)
            {
                int index = (rows - row - 1) * columns;
                for (int column = 0; column < columns && offset < data.Length; column += 2)
                {
                    byte value = data[offset];
                    int bit0 = value & 0x0F;
                    // Despite the names, bit1 is the high nibble and goes to the left pixel, and
                    // bit0 is the low nibble for the right pixel. When the column count is odd,
                    // the last low nibble is skipped.
                    int bit1 = (value >> 4) & 0x0F;
                    pixels[index] = palette.GetArgb32Color(bit1);
                    if (column + 1 < columns)
                    {
                        pixels[index + 1] = palette.GetArgb32Color(bit0);
                    }
                    offset++;
                    index += 2;
                }
                offset += padding;
            }
        }
        else if (bitCount == 8)
        {
            // An 8-bit row is one byte per column. With 5 columns it is padded by (4 - 5 % 4) % 4
            // = 3.
            int padding = (4 - columns % 4) % 4;
            for (int row = 0; row < rows && offset < data.Length; row++)
            {
                int index = (rows - row - 1) * columns;
                for (int column = 0; column < columns && offset < data.Length; column++)
                {
                    int value = data[offset] & 0xFF;
                    pixels[index] = palette.GetArgb32Color(value);
                    offset++;
                    index++;
                }
                offset += padding;
            }
        }
        width = columns;
        height = rows;
        return pixels;
    }

    /// <summary>
    /// Reads the pixels and, optionally, swaps colours through colorMap, matching on the full ARGB
    /// value including alpha. It returns null with zero dimensions for depths it cannot read.
    /// Depths above 16 go to the 24-bit reader, which returns null for 32.
    /// </summary>
    public static int[] ReadBitmapPixels(byte[] data, Dictionary<int, int> colorMap, out int width, out int height)
    {
        short bitCount;
        using (var stream = new MemoryStream(data))
        using (var reader = new BinaryReader(stream))
        {
            // Offset 24 is the bit-count field of the 12-byte header form, the same place the
            // readers take it from.
            stream.Position = 24;
            bitCount = reader.ReadInt16();
        }
        if (bitCount > 16)
        {
            int[] pixels = Read24BitPixels(data, out width, out height);
            // In the 24-bit path every pixel is looked up on its own, because there is no palette
            // to remap.
            if (pixels != null && colorMap != null)
            {
                for (int i = 0; i < pixels.Length; i++)
                {
                    int mapped;
                    if (colorMap.TryGetValue(pixels[i], out mapped))
                    {
                        pixels[i] = mapped;
                    }
                }
            }
            return pixels;
        }
        // The palette is a built-in one chosen by depth. No palette bytes from the data are read
        // here.
        SelneNo.IColorPalette palette;
        switch (bitCount)
        {
            case 1: palette = SelneNo.ColorPaletteHelper.CreateMonochrome(); break;
            case 4: palette = SelneNo.ColorPaletteHelper.Create4Bit(); break;
            case 8: palette = SelneNo.ColorPaletteHelper.Create8Bit(); break;
            default: width = 0; height = 0; return null;
        }
        // Remapping the palette entries, at most 256 for 8-bit, changes every pixel that uses them
        // without a per-pixel lookup afterwards.
        if (colorMap != null)
        {
            var entries = palette.Argb32Entries;
            for (int i = 0; i < entries.Length; i++)
            {
                int mapped;
                if (colorMap.TryGetValue(entries[i], out mapped))
                {
                    entries[i] = mapped;
                }
            }
            // The remapped entries are wrapped in a new ColorPalette, and that palette is the one
            // used for decoding.
            palette = new SelneNo.ColorPalette(entries);
        }
        return ReadPaletteIndexedPixels(data, palette, out width, out height);
    }

    /// <summary>
    /// Builds a 54-byte buffer: the 14-byte prefix plus the 40-byte info header. The palette's
    /// length only affects the pixel-data offset; its bytes are not copied into the buffer.
    /// </summary>
    public static byte[] CreateInfoHeader(int width, int height, int bitsPerPixel, byte[] palette, long imageSize)
    {
        int offset = 0;
        var bitCount = ToDibBitCount(bitsPerPixel);
        int paletteSize = palette != null ? palette.Length : 0;
        var buffer = new byte[54];
        var header = new TiffHeader();
        // This is the value IsSupportedDib reads from bytes 2–5.
        header.FirstIfdOffset2(54 + (int)imageSize);
        // Stored at bytes 10–13, this is where the pixel data starts. For an 8-bit image with a
        // 1024-byte palette it is 54 + 1024 = 1078.
        header.Checksum2(54 + paletteSize);
        header.Write(buffer, ref offset);
        // 40 is the info-header size. The width, height, planes, depth, compression 0, image size,
        // two resolution fields set to 1 and two zero colour counts that follow fill the remaining
        // 40 bytes.
        WriteLittleEndian(buffer, ref offset, 40);
        WriteLittleEndian(buffer, ref offset, width);
        WriteLittleEndian(buffer, ref offset, height);
        WriteLittleEndian(buffer, ref offset, (short)1);
        WriteLittleEndian(buffer, ref offset, (short)bitCount);
        WriteLittleEndian(buffer, ref offset, 0);
        WriteLittleEndian(buffer, ref offset, (int)imageSize);
        WriteLittleEndian(buffer, ref offset, 1);
        WriteLittleEndian(buffer, ref offset, 1);
        WriteLittleEndian(buffer, ref offset, 0);
        WriteLittleEndian(buffer, ref offset, 0);
        return buffer;
    }

    /// <summary>
    /// Writes the 12-byte header form, with 16-bit width and height, that IsSupportedDib and the
    /// readers expect, followed directly by the palette bytes.
    /// </summary>
    public static byte[] CreateOs2Header(short width, short height, int bitsPerPixel, byte[] palette, long imageSize)
    {
        int offset = 0;
        var bitCount = ToDibBitCount(bitsPerPixel);
        int paletteSize = palette != null ? palette.Length : 0;
        // 26 is the 14-byte prefix plus the 12-byte header. The buffer also has room for the
        // palette, which is appended after the header.
        var buffer = new byte[26 + paletteSize];
        var header = new TiffHeader();
        // Here bytes 2–5 hold only the pixel byte count. IsSupportedDib accepts the result when
        // the pixel bytes that follow make the total length 26 + paletteSize + imageSize.
        header.FirstIfdOffset2((int)imageSize);
        header.Checksum2(26 + paletteSize);
        header.Write(buffer, ref offset);
        WriteLittleEndian(buffer, ref offset, 12);
        WriteLittleEndian(buffer, ref offset, width);
        WriteLittleEndian(buffer, ref offset, height);
        WriteLittleEndian(buffer, ref offset, (short)1);
        WriteLittleEndian(buffer, ref offset, (short)bitCount);
        if (paletteSize > 0)
        {
            WriteLittleEndian(buffer, ref offset, palette);
        }
        return buffer;
    }

    /// <summary>
    /// Reads a 16-bit value in the machine's byte order and advances offset by 2.
    /// </summary>
    private static short ReadShort(byte[] data, ref int offset)
    {
        short value = BitConverter.ToInt16(data, offset);
        offset += 2;
        return value;
    }
}

/// <summary>
/// Rasterizes a Drawable's outline into a GlyphBitmap. Coordinates are converted to pixels by
/// multiplying by the bitmap's pixel size and dividing by drawable.GetRotation(). For example, with
/// size 32 and 2048 units, 1000 units becomes 15.625 pixels.
/// </summary>
internal sealed class PlotSeriesRasterizer
{
    private readonly Drawable drawable;
    private readonly int resolution;
    private readonly double scale;

    public PlotSeriesRasterizer(Drawable drawable, int resolution, double scale)
    {
        this.drawable = drawable;
        this.resolution = resolution;
        this.scale = scale;
    }

    /// <summary>
    /// The steps are ordered. The hint ranges must be moved onto the grid before ApplyHints snaps
    /// points to them, and drawing happens last so that it sees the snapped coordinates.
    /// </summary>
    public GlyphBitmap Render()
    {
        var bitmap = new GlyphBitmap(resolution, scale);
        int units = drawable.GetRotation();
        double size = bitmap.GetSizeInPixels();
        // The product is truncated before the integer division, so fractions round toward zero.
        // For example, -100 × 32 = -3200, and -3200 / 2048 = -1.
        bitmap.SetOriginX((int)(drawable.GetMinX() * size) / units);
        bitmap.SetOriginY((int)(drawable.GetMinY() * size) / units);
        bitmap.SetLineIndex((int)(drawable.GetX() * size) / units);
        if (ProcessingOptions.GetInstance().GetEnabled() && drawable.GetTransform().Count > 0)
        {
            foreach (TypedItemList hints in drawable.GetTransform())
            {
                AdjustHints(hints, bitmap);
            }
            ApplyHints(drawable.GetNodes().GetItems());
        }
        // The outline is drawn only when GetAntialiasing() is true. Otherwise the bitmap comes
        // back with just its origin and line index set.
        if (ProcessingOptions.GetInstance().GetAntialiasing())
        {
            DrawOutline(drawable.GetNodes(), bitmap, units, size);
        }
        return bitmap;
    }

    /// <summary>
    /// Converts a length in outline units to pixels at the given scale and resolution, counting 72
    /// per inch. For example, scale 12 and resolution 96 give a factor of 16, so 1024 units out of
    /// 2048 becomes 8. The result is truncated to a whole number.
    /// </summary>
    public double ScaleLength(double length)
    {
        double factor = scale * resolution / 72d;
        return (int)(length * factor / drawable.GetRotation());
    }

    /// <summary>
    /// Walks the nodes as a path with a current point. A Point2D moves it without drawing. A
    /// MutablePoint and a ClosePathSegment draw a straight line to their coordinates. A
    /// TriangleBounds draws a cubic curve ending at its third point.
    /// </summary>
    private void DrawOutline(CloneableItemList nodes, GlyphBitmap bitmap, int units, double size)
    {
        // The current point starts at (0,0), so a path that does not begin with a Point2D draws
        // its first segment from the origin.
        double x = 0d;
        double y = 0d;
        foreach (ICloneablePath node in nodes.GetItems())
        {
            var point = node as Point2D;
            if (point != null)
            {
                x = point.GetX();
                y = point.GetY();
            }
            var line = node as MutablePoint;
            if (line != null)
            {
                DrawLine(bitmap, size, units, x, y, line.GetX(), line.GetY());
                x = line.GetX();
                y = line.GetY();
            }
            var close = node as ClosePathSegment;
            if (close != null)
            {
                DrawLine(bitmap, size, units, x, y, close.GetX(), close.GetY());
                x = close.GetX();
                y = close.GetY();
            }
            var curve = node as TriangleBounds;
            if (curve != null)
            {
                DrawBezierSegment(bitmap, size, units, x, y, curve.GetX1(), curve.GetY1(), curve.GetX2(), curve.GetY2(), curve.GetX3(), curve.GetY3());
                x = curve.GetX3();
                y = curve.GetY3();
            }
        }
    }

    /// <summary>
    /// Samples the segment at fixed steps of GetGamma() along x, or along y when the line is
    /// vertical, and passes each sample to PlotLinePixel with its direction relative to the
    /// previous sample. The loop ends only once the sample passes the endpoint, so the step must be
    /// positive.
    /// </summary>
    private void DrawLine(GlyphBitmap bitmap, double size, int units, double x1, double y1, double x2, double y2)
    {
        double previousX = 0d;
        double previousY = 0d;
        int step = 0;
        // y is interpolated linearly from x. With x from 0 to 10 and a step of 2, the samples fall
        // at 0, 2, 4, 6, 8 and 10, and only 4 through 10 are plotted.
        if (x1 != x2)
        {
            double x = x1;
            while (x2 > x1 ? x <= x2 : x >= x2)
            {
                double y = (y2 - y1) * ((x - x1) / (x2 - x1)) + y1;
                // The first two samples are only recorded and not plotted. Sample 0 would be
                // compared against the (0,0) placeholder instead of a real previous point.
                if (step > 1)
                {
                    PlotLinePixel(bitmap, size, units, x, y, x > previousX, y > previousY);
                }
                previousX = x;
                previousY = y;
                step++;
                x += x2 > x1 ? ProcessingOptions.GetInstance().GetGamma() : -ProcessingOptions.GetInstance().GetGamma();
            }
            return;
        }
        // When x1 equals x2 and y1 equals y2, this loop runs once and plots nothing.
        double currentY = y1;
        while (y2 > y1 ? currentY <= y2 : currentY >= y2)
        {
            if (step > 1)
            {
                PlotLinePixel(bitmap, size, units, x1, currentY, x1 > previousX, currentY > previousY);
            }
            previousX = x1;
            previousY = currentY;
            step++;
            currentY += y2 > y1 ? ProcessingOptions.GetInstance().GetGamma() : -ProcessingOptions.GetInstance().GetGamma();
        }
    }

    /// <summary>
    /// Samples a cubic Bézier curve from (x0,y0) through control points (x1,y1) and (x2,y2) to
    /// (x3,y3), evaluating it in the polynomial form a·t³ + b·t² + c·t + p0.
    /// </summary>
    public void DrawBezierSegment(GlyphBitmap bitmap, double size, int units, double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
    {
        double previousX = 0d;
        double previousY = 0d;
        // These are the standard conversions from control points to polynomial coefficients. At t
        // = 1 the sum a + b + c + x0 equals x3, so the last sample lands on the endpoint.
        double cx = 3d * (x1 - x0);
        double cy = 3d * (y1 - y0);
        double bx = 3d * (x2 - x1) - cx;
        double by = 3d * (y2 - y1) - cy;
        double ax = x3 - x0 - cx - bx;
        double ay = y3 - y0 - cy - by;
        // delta = 1 / (steps - 1) makes t run from 0 to exactly 1. With 5 steps, t takes 0, 0.25,
        // 0.5, 0.75 and 1.
        int steps = (int)ProcessingOptions.GetInstance().GetMaxValue();
        double delta = 1d / (steps - 1d);
        for (int i = 0; i < steps; i++)
        {
            double t = i * delta;
            double x = ax * Math.Pow(t, 3d) + bx * Math.Pow(t, 2d) + cx * t + x0;
            double y = ay * Math.Pow(t, 3d) + by * Math.Pow(t, 2d) + cy * t + y0;
            // As in DrawLine, the first two samples only seed previousX and previousY.
            if (i > 1)
            {
                PlotCurvePixel(bitmap, size, units, x, y, x > previousX, y > previousY);
            }
            previousX = x;
            previousY = y;
        }
    }

    /// <summary>
    /// Decides whether a line sample sets the pixel it falls in. It looks at the sample's
    /// fractional position inside that pixel and uses a separate threshold pair for each of the
    /// four direction combinations. The branches cover all four cases, so exactly one is tested.
    /// </summary>
    private static void PlotLinePixel(GlyphBitmap bitmap, double size, int units, double x, double y, bool increasingX, bool increasingY)
    {
        // GetVerbose() inverts both direction flags, which swaps the threshold pair each sample
        // uses.
        if (ProcessingOptions.GetInstance().GetVerbose())
        {
            increasingX = !increasingX;
            increasingY = !increasingY;
        }
        double pixelX = x * size / units;
        double pixelY = y * size / units;
        // The fraction is measured from the truncated integer, and Math.Abs keeps it in [0, 1) for
        // negative coordinates too. For example, 15.625 gives 0.625, which passes the rising-x,
        // rising-y test when the y fraction is below 0.5.
        double fractionX = Math.Abs(pixelX - (int)pixelX);
        double fractionY = Math.Abs(pixelY - (int)pixelY);
        if (increasingY & increasingX)
        {
            if (fractionX > 0.2 && fractionY < 0.5) { bitmap.SetPixel((int)pixelX, (int)pixelY); }
        }
        else if (increasingY && !increasingX)
        {
            if (fractionX > 0.3 && fractionY > 0.5) { bitmap.SetPixel((int)pixelX, (int)pixelY); }
        }
        else if (!increasingY & increasingX)
        {
            if (fractionX < 0.7 && fractionY < 0.5) { bitmap.SetPixel((int)pixelX, (int)pixelY); }
        }
        else if (!increasingY && !increasingX)
        {
            if (fractionX < 0.9 && fractionY > 0.5) { bitmap.SetPixel((int)pixelX, (int)pixelY); }
        }
    }

    /// <summary>
    /// Does the same job as PlotLinePixel for curve samples, with its own thresholds.
    /// </summary>
    private static void PlotCurvePixel(GlyphBitmap bitmap, double size, int units, double x, double y, bool increasingX, bool increasingY)
    {
        if (ProcessingOptions.GetInstance().GetVerbose())
        {
            increasingX = !increasingX;
            increasingY = !increasingY;
        }
        double pixelX = x * size / units;
        double pixelY = y * size / units;
        double fractionX = Math.Abs(pixelX - (int)pixelX);
        double fractionY = Math.Abs(pixelY - (int)pixelY);
        if (increasingY & increasingX)
        {
            if (fractionX > 0.2 && fractionY < 0.3) { bitmap.SetPixel((int)pixelX, (int)pixelY); }
            else if (fractionX > 0.5 && fractionY < 0.3) { bitmap.SetPixel((int)pixelX, (int)pixelY + 1); }
        }
        else if (increasingY && !increasingX)
        {
            if (fractionX > 0.5 && fractionY > 0.5) { bitmap.SetPixel((int)pixelX, (int)pixelY); }
        }
        else if (!increasingY & increasingX)
        {
            if (fractionX < 0.7 && fractionY < 0.5) { bitmap.SetPixel((int)pixelX, (int)pixelY); }
        }
        else if (!increasingY && !increasingX)
        {
            if (fractionX < 0.6 && fractionY > 0.5) { bitmap.SetPixel((int)pixelX, (int)pixelY); }
        }
    }

    /// <summary>
    /// Snaps each outline point that carries a hint list. y goes through the vertical ranges first
    /// and x through the horizontal ranges second, because SnapHorizontal compares the snapped y
    /// against other points' y.
    /// </summary>
    private void ApplyHints(ChartElementList elements)
    {
        foreach (ICloneablePath element in elements)
        {
            var point = element as Point2D;
            var line = element as MutablePoint;
            var curve = element as TriangleBounds;
            var close = element as ClosePathSegment;
            if (point != null)
            {
                if (point.GetAnchor() != null)
                {
                    point.SetY(SnapVertical(point, point.GetAnchor(), point.GetY()));
                    point.SetX(SnapHorizontal(point, point.GetAnchor(), point.GetX(), point.GetY(), drawable.GetNodes().GetItems()));
                }
            }
            else if (line != null)
            {
                if (line.GetParent() != null)
                {
                    line.SetY(SnapVertical(line, line.GetParent(), line.GetY()));
                    line.SetX(SnapHorizontal(line, line.GetParent(), line.GetX(), line.GetY(), drawable.GetNodes().GetItems()));
                }
            }
            else if (curve != null)
            {
                // Each of the three curve points is snapped separately against the curve's single
                // hint list.
                if (curve.GetOwner() != null)
                {
                    curve.SetY1(SnapVertical(curve, curve.GetOwner(), curve.GetY1()));
                    curve.SetX1(SnapHorizontal(curve, curve.GetOwner(), curve.GetX1(), curve.GetY1(), drawable.GetNodes().GetItems()));
                    curve.SetY2(SnapVertical(curve, curve.GetOwner(), curve.GetY2()));
                    curve.SetX2(SnapHorizontal(curve, curve.GetOwner(), curve.GetX2(), curve.GetY2(), drawable.GetNodes().GetItems()));
                    curve.SetY3(SnapVertical(curve, curve.GetOwner(), curve.GetY3()));
                    curve.SetX3(SnapHorizontal(curve, curve.GetOwner(), curve.GetX3(), curve.GetY3(), drawable.GetNodes().GetItems()));
                }
            }
            else if (close != null && close.GetAnchor() != null)
            {
                close.SetY(SnapVertical(close, close.GetAnchor(), close.GetY()));
                close.SetX(SnapHorizontal(close, close.GetAnchor(), close.GetX(), close.GetY(), drawable.GetNodes().GetItems()));
            }
        }
    }

    /// <summary>
    /// Returns x clamped into the first horizontal range that contains it. Failing that, when
    /// smoothing is on, it looks for another path point on the same row whose x sits on the
    /// opposite side of the range at a similar distance. It shifts both x and that point by the
    /// range's offset, so the two edges move together. It returns x unchanged when nothing matches.
    /// </summary>
    private double SnapHorizontal(ICloneablePath owner, TypedItemList hints, double x, double y, ChartElementList elements)
    {
        foreach (IDocumentItem item in hints)
        {
            var range = item as SliderRange;
            if (range == null)
            {
                continue;
            }
            if (range.IsInRange(x))
            {
                return range.Clamp(x);
            }
            // Without smoothing, a range that does not contain x is skipped, and x can only change
            // through a later range.
            if (!ProcessingOptions.GetInstance().GetSmoothing())
            {
                continue;
            }
            double distance;
            bool before;
            MeasureDistance(range, x, out distance, out before);
            foreach (ICloneablePath other in elements)
            {
                // The point being snapped is excluded, so it cannot pair with itself.
                if (other == owner)
                {
                    continue;
                }
                double otherDistance;
                bool otherBefore;
                var point = other as Point2D;
                if (point != null)
                {
                    // Same-row and similar-distance tests both use GetRatio() as the tolerance
                    // passed to NumberComparer.IsWithinTolerance.
                    if (!NumberComparer.IsWithinTolerance(y, point.GetY(), ProcessingOptions.GetInstance().GetRatio()))
                    {
                        continue;
                    }
                    MeasureDistance(range, point.GetX(), out otherDistance, out otherBefore);
                    // The partner must lie on the other side of the range from x. For example,
                    // with a range from 100 to 150, x = 80 (20 before) pairs with a point at 170
                    // (20 after).
                    if (before == otherBefore || !NumberComparer.IsWithinTolerance(Math.Abs(distance), Math.Abs(otherDistance), ProcessingOptions.GetInstance().GetRatio()))
                    {
                        continue;
                    }
                    // Moving the partner here mutates another element in the list, so points later
                    // in ApplyHints see the already shifted value.
                    point.SetX(point.GetX() + range.GetOffset());
                    return x + range.GetOffset();
                }
                var line = other as MutablePoint;
                if (line != null)
                {
                    if (!NumberComparer.IsWithinTolerance(y, line.GetY(), ProcessingOptions.GetInstance().GetRatio()))
                    {
                        continue;
                    }
                    MeasureDistance(range, line.GetX(), out otherDistance, out otherBefore);
                    if (before == otherBefore || !NumberComparer.IsWithinTolerance(Math.Abs(distance), Math.Abs(otherDistance), ProcessingOptions.GetInstance().GetRatio()))
                    {
                        continue;
                    }
                    line.SetX(line.GetX() + range.GetOffset());
                    return x + range.GetOffset();
                }
                var close = other as ClosePathSegment;
                if (close != null && NumberComparer.IsWithinTolerance(y, close.GetY(), ProcessingOptions.GetInstance().GetRatio()))
                {
                    MeasureDistance(range, close.GetX(), out otherDistance, out otherBefore);
                    if (before != otherBefore && NumberComparer.IsWithinTolerance(Math.Abs(distance), Math.Abs(otherDistance), ProcessingOptions.GetInstance().GetRatio()))
                    {
                        close.SetX(close.GetX() + range.GetOffset());
                        return x + range.GetOffset();
                    }
                }
            }
        }
        return x;
    }

    /// <summary>
    /// before is true only when value lies left of the range start, and then distance is positive.
    /// Otherwise distance is measured from the range end and is negative for values inside the
    /// range, so callers compare absolute values. With start 100 and length 50: 80 gives 20 before,
    /// and 170 gives 20 after.
    /// </summary>
    private static void MeasureDistance(SliderRange range, double value, out double distance, out bool before)
    {
        before = false;
        if (value < range.GetStart())
        {
            before = true;
            distance = range.GetStart() - value;
            return;
        }
        distance = value - (range.GetStart() + range.GetLength());
    }

    /// <summary>
    /// Clamps y into the first ValueRange2 that contains it. Items of other types are skipped, and
    /// y is returned unchanged when no range contains it.
    /// </summary>
    private static double SnapVertical(ICloneablePath owner, TypedItemList hints, double y)
    {
        foreach (IDocumentItem item in hints)
        {
            var range = item as ValueRange2;
            if (range != null && range.IsInRange(y))
            {
                return range.Clamp(y);
            }
        }
        return y;
    }

    /// <summary>
    /// Moves each vertical and horizontal hint range so that whichever edge lies closer to a whole
    /// pixel lands on the pixel grid, nudged by GetEpsilon(). When clipping is on, it may also
    /// shorten the range to whole pixels. The offsets recorded here are what SnapHorizontal later
    /// adds to paired points.
    /// </summary>
    private void AdjustHints(TypedItemList hints, GlyphBitmap bitmap)
    {
        int units = drawable.GetRotation();
        double size = bitmap.GetSizeInPixels();
        // This is one pixel expressed in outline units. With 2048 units and size 32 it is 64.
        double pixel = units / size;
        foreach (IDocumentItem item in hints)
        {
            var vertical = item as ValueRange2;
            if (vertical != null)
            {
                double start = vertical.GetStartValue() * size / units;
                double roundedStart = Math.Round(start);
                double end = (vertical.GetStartValue() + vertical.GetCurrentEnd()) * size / units;
                double roundedEnd = Math.Round(end);
                double epsilon = ProcessingOptions.GetInstance().GetEpsilon();
                bool snappedStart;
                // Example: a start of 100 maps to 1.5625 pixels, 0.4375 from 2. An end of 400 maps
                // to 6.25, only 0.25 from 6. The end is closer to the grid, so the else branch
                // snaps it.
                if (Math.Abs(start - roundedStart) < Math.Abs(end - roundedEnd))
                {
                    if (vertical.GetCurrentEnd() < 0d) { epsilon = -epsilon; }
                    // The epsilon's sign follows the range's direction, so the snapped start is
                    // pushed slightly into the range rather than out of it.
                    vertical.SetCurrentStart(units * roundedStart / size + epsilon);
                    vertical.SetOffset(vertical.GetCurrentStart() - vertical.GetStartValue());
                    snappedStart = true;
                }
                else
                {
                    // Continuing the example: start becomes 2048 × 6 / 32 - 300 = 84, minus
                    // epsilon, which puts the end edge on pixel 6. The offset is 84 - 100 = -16,
                    // minus epsilon.
                    if (vertical.GetCurrentEnd() > 0d) { epsilon = -epsilon; }
                    vertical.SetCurrentStart(units * roundedEnd / size - vertical.GetCurrentEnd() + epsilon);
                    vertical.SetOffset(vertical.GetCurrentStart() - vertical.GetStartValue());
                    snappedStart = false;
                }
                // Ranges no longer than one pixel are never clipped.
                if (ProcessingOptions.GetInstance().GetClipping() && Math.Abs(vertical.GetEndValue()) > pixel)
                {
                    int count = (int)(vertical.GetEndValue() / pixel);
                    // The length is cut to whole pixels only when the leftover is under half a
                    // pixel. For example, 280 with 64-unit pixels gives a count of 4 and a
                    // remainder of 24, under 32, so the length becomes 256 minus GetRatio(). A
                    // length of 300 leaves 44 and is kept. Negative lengths give a count at or
                    // below 0 and are skipped.
                    if (count > 0 && vertical.GetEndValue() - count * pixel < pixel / 2d)
                    {
                        vertical.SetCurrentEnd(count * pixel - ProcessingOptions.GetInstance().GetRatio());
                        if (vertical.GetEndValue() < 0d) { vertical.SetCurrentEnd(-vertical.GetCurrentEnd()); }
                        // When the end edge was the one snapped, shortening alone would pull it
                        // off the grid. The start is therefore shifted by the amount removed, in
                        // the range's direction.
                        if (!snappedStart)
                        {
                            double shift = Math.Abs(vertical.GetEndValue() - vertical.GetCurrentEnd());
                            vertical.SetCurrentStart(vertical.GetCurrentStart() + (vertical.GetEndValue() > 0d ? shift : -shift));
                        }
                    }
                }
                continue;
            }
            // Horizontal ranges go through the same snap-and-clip steps as vertical ones, using
            // the SliderRange origin, span and length.
            var horizontal = item as SliderRange;
            if (horizontal != null)
            {
                double start = horizontal.GetStart() * size / units;
                double roundedStart = Math.Round(start);
                double end = (horizontal.GetStart() + horizontal.GetSpan()) * size / units;
                double roundedEnd = Math.Round(end);
                double epsilon = ProcessingOptions.GetInstance().GetEpsilon();
                bool snappedStart;
                if (Math.Abs(start - roundedStart) < Math.Abs(end - roundedEnd))
                {
                    if (horizontal.GetSpan() < 0d) { epsilon = -epsilon; }
                    horizontal.SetOrigin(units * roundedStart / size + epsilon);
                    horizontal.SetOffset(horizontal.GetOrigin() - horizontal.GetStart());
                    snappedStart = true;
                }
                else
                {
                    if (horizontal.GetSpan() > 0d) { epsilon = -epsilon; }
                    horizontal.SetOrigin(units * roundedEnd / size - horizontal.GetSpan() + epsilon);
                    horizontal.SetOffset(horizontal.GetOrigin() - horizontal.GetStart());
                    snappedStart = false;
                }
                if (ProcessingOptions.GetInstance().GetClipping() && Math.Abs(horizontal.GetLength()) > pixel)
                {
                    int count = (int)(horizontal.GetLength() / pixel);
                    if (count > 0 && horizontal.GetLength() - count * pixel < pixel / 2d)
                    {
                        horizontal.SetSpan(count * pixel - ProcessingOptions.GetInstance().GetRatio());
                        if (horizontal.GetLength() < 0d) { horizontal.SetSpan(-horizontal.GetSpan()); }
                        if (!snappedStart)
                        {
                            double shift = Math.Abs(horizontal.GetLength() - horizontal.GetSpan());
                            horizontal.SetOrigin(horizontal.GetOrigin() + (horizontal.GetLength() > 0d ? shift : -shift));
                        }
                    }
                }
            }
        }
    }
}

/// <summary>
/// Pairs a Type with its FieldBinding array. Capturing and restoring are delegated entirely to
/// StateSnapshots.
/// </summary>
internal sealed class TypeAttachment
{
    private readonly Type valueType;
    private readonly FieldBinding[] converters;

    public TypeAttachment(Type valueType, FieldBinding[] converters)
    {
        this.valueType = valueType;
        this.converters = converters;
    }

    public Type GetValueType() { return valueType; }

    public FieldBinding[] GetConverters() { return converters; }

    public static TypeAttachment Resolve(object target) { return StateSnapshots.Capture(target); }

    public void Attach(object target) { StateSnapshots.Restore(target, this); }
}

/// <summary>
/// Averages per-pixel opacity over the tiles passed to AccumulateTile. Each pixel adds its alpha /
/// 255, so the result is 0 for fully transparent and 1 for fully opaque.
/// </summary>
internal sealed class TransparencyCoverageCalculator : IPixelSource
{
    private readonly SelneNo.RasterImage image;
    private float total;
    private long pixelCount;

    public TransparencyCoverageCalculator(SelneNo.RasterImage image)
    {
        this.image = image;
    }

    /// <summary>
    /// The result is the sum divided by the pixel count. If no tile has been accumulated, the float
    /// division gives NaN instead of throwing.
    /// </summary>
    public float GetAverageCoverage()
    {
        return total / pixelCount;
    }

    /// <summary>
    /// Feeds one tile's pixels through a fresh loader and adds the loader's total to the running
    /// sums. A tile whose top-left corner is (0,0) replaces the sums instead, so a full pass must
    /// start at the origin or it adds onto the previous pass.
    /// </summary>
    public void AccumulateTile(SelneNo.Rectangle rectangle)
    {
        float coverage = 0f;
        AlphaSumLoaderBase loader;
        // With a transparent colour set, pixels that exactly match it count as fully transparent
        // whatever their alpha byte says.
        if (image.HasTransparentColor)
        {
            SelneNo.Color transparent = image.TransparentColor;
            loader = new TransparentKeyAlphaLoader(transparent.ToArgb());
        }
        else
        {
            loader = new OpaqueAlphaLoader();
        }
        image.LoadPartialArgb32Pixels(rectangle, loader);
        coverage = (float)loader.GetTotal();
        // Example: a first 2×2 tile with alphas 255, 255, 0 and 128 sets the total to 638 / 255 ≈
        // 2.502 and the count to 4, for an average of about 0.63.
        if (rectangle.X == 0 && rectangle.Y == 0)
        {
            total = coverage;
            pixelCount = (long)rectangle.Width * rectangle.Height;
            return;
        }
        total += coverage;
        pixelCount += (long)rectangle.Width * rectangle.Height;
    }

    private sealed class OpaqueAlphaLoader : AlphaSumLoaderBase
    {
        public OpaqueAlphaLoader() : base() { }

        protected override double SumAlpha(int[] pixels, int start, int count)
        {
            double sum = 0d;
            for (int end = start + count, i = start; i < end; i++)
            {
                int alpha = (pixels[i] >> 24) & 0xFF;
                sum += alpha;
            }
            return sum / 255d;
        }
    }

    /// <summary>
    /// Pixels are compared against the key as whole ARGB ints, so a pixel with the key's colour but
    /// a different alpha still counts its alpha.
    /// </summary>
    private sealed class TransparentKeyAlphaLoader : AlphaSumLoaderBase
    {
        private readonly int transparentArgb;

        public TransparentKeyAlphaLoader(int transparentArgb) : base()
        {
            this.transparentArgb = transparentArgb;
        }

        protected override double SumAlpha(int[] pixels, int start, int count)
        {
            double sum = 0d;
            for (int end = start + count, i = start; i < end; i++)
            {
                int alpha = transparentArgb == pixels[i] ? 0 : (pixels[i] >> 24) & 0xFF;
                sum += alpha;
            }
            return sum / 255d;
        }
    }

    /// <summary>
    /// Keeps a running total across every Process call for one tile, since the image may deliver
    /// the tile's pixels in several pieces.
    /// </summary>
    private abstract class AlphaSumLoaderBase : SelneNo.IPartialArgb32PixelLoader
    {
        private double total;

        protected abstract double SumAlpha(int[] pixels, int start, int count);

        protected AlphaSumLoaderBase() { }

        public double GetTotal() { return total; }

        private void SetTotal(double value) { total = value; }

        public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
        {
            // Only the first width × height entries are summed, capped at the array length. The
            // start and end points are not used.
            SetTotal(GetTotal() + SumAlpha(pixels, 0, Math.Min(pixels.Length, pixelsRectangle.Width * pixelsRectangle.Height)));
        }
    }
}

/// <summary>
/// Converts the four TextHeight members to and from their keyword strings, using the same four
/// StringTable keys in both directions.
/// </summary>
internal sealed class TextHeightConverter : EnumConverterBase<Aspose.Css.Model.Type.TextHeight>
{
    public TextHeightConverter() : base() { }

    public override string ToString(Aspose.Css.Model.Type.TextHeight value)
    {
        switch (value)
        {
            case Aspose.Css.Model.Type.TextHeight.Auto: return StringTable.GetString(1522926965);
            case Aspose.Css.Model.Type.TextHeight.FontSize: return StringTable.GetString(1522938718);
            case Aspose.Css.Model.Type.TextHeight.TextSize: return StringTable.GetString(1522938702);
            case Aspose.Css.Model.Type.TextHeight.MaxSize: return StringTable.GetString(1522938686);
            // Any value outside the four members throws, so no fallback text is ever returned.
            default: throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out Aspose.Css.Model.Type.TextHeight value)
    {
        // ToLower uses the current culture, and a key matches only if it equals its own lowercase
        // form. A null text throws before any comparison.
        string lower = text.ToLower();
        if (lower == StringTable.GetString(1522926965)) { value = Aspose.Css.Model.Type.TextHeight.Auto; return true; }
        if (lower == StringTable.GetString(1522938718)) { value = Aspose.Css.Model.Type.TextHeight.FontSize; return true; }
        if (lower == StringTable.GetString(1522938702)) { value = Aspose.Css.Model.Type.TextHeight.TextSize; return true; }
        if (lower == StringTable.GetString(1522938686)) { value = Aspose.Css.Model.Type.TextHeight.MaxSize; return true; }
        value = default(Aspose.Css.Model.Type.TextHeight);
        return false;
    }
}

/// <summary>
/// Writes a font-related dictionary followed, when one exists, by a data element and an optional
/// extra element. Which data element is used is fixed at construction by the font's format.
/// </summary>
internal sealed class ImageElementRenderer : ContentBlock
{
    private FontFaceBase font;
    private DescribedItem descriptor;
    private ImageDataWriter2 imageData;

    internal ImageElementRenderer(RenderContext3 context, FontFaceBase font) : base(context)
    {
        this.font = font;
        // None and Flate formats get a NamedStringAttribute and Raw gets a StreamElementWriter.
        // External gets no descriptor, so no font data is written, and any other format throws.
        switch (font.GetFormat())
        {
            case CompressionKind.None:
            case CompressionKind.Flate:
                descriptor = new NamedStringAttribute(context, StringTable.GetString(1522555756));
                break;
            case CompressionKind.Raw:
                descriptor = new StreamElementWriter(context);
                break;
            case CompressionKind.External:
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1522555972));
        }
        // imageData exists only if the flag was set at construction. WriteTo and WriteDictionary
        // test the flag again, so they rely on it giving the same answer then.
        if (EnvironmentInfo.IsFlagSet())
        {
            imageData = new ImageDataWriter2(context);
        }
    }

    /// <summary>
    /// The dictionary is written first and the elements it refers to follow it.
    /// </summary>
    public override void WriteTo(IndexTableWriter writer)
    {
        WriteDictionary(writer);
        if (descriptor != null)
        {
            // The font data is written into the descriptor's buffer before the descriptor itself
            // is written.
            font.WriteData(descriptor.GetBuffer());
            descriptor.WriteTo(writer);
        }
        if (EnvironmentInfo.IsFlagSet())
        {
            imageData.WriteByte(128);
            imageData.WriteTo(writer);
        }
    }

    /// <summary>
    /// Writes this object's entry and then a block of key-value pairs taken from the font's
    /// metrics. The pairs include references to the optional elements, and the descriptor supplies
    /// its own key through Describe().
    /// </summary>
    private void WriteDictionary(IndexTableWriter writer)
    {
        writer.WriteEntry(this);
        writer.WriteBeginBlock();
        writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522556412));
        writer.WriteEntry(StringTable.GetString(1522555739), string.Format(StringTable.GetString(1522540962), font.GetFullName()));
        writer.WriteEntry(StringTable.GetString(1522555723), 80);
        writer.WriteEntry(StringTable.GetString(1522555710), font.GetDescent());
        writer.WriteEntry(StringTable.GetString(1522555695), font.GetAscent());
        writer.WriteEntry(StringTable.GetString(1522555677), font.GetEmWidth());
        writer.WriteEntry(StringTable.GetString(1522555660), font.GetFlags());
        writer.WriteEntry(StringTable.GetString(1522555891), font.GetScale());
        writer.WriteEntry(StringTable.GetString(1522555884), font.GetBounds());
        if (EnvironmentInfo.IsFlagSet())
        {
            writer.WriteEntry(StringTable.GetString(1522555868), imageData.GetReference());
        }
        if (descriptor != null)
        {
            writer.WriteEntry(descriptor.Describe(), descriptor.GetReference());
        }
        writer.WriteEndBlock();
        writer.WriteFooter();
    }
}

/// <summary>
/// Maps five keyword strings to CSS values for the TextUnderlinePosition property. Auto is the
/// default, and IsEnabled always reports true.
/// </summary>
internal sealed class UnderlinePositionOption : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> valueMap;

    /// <summary>
    /// The static constructor builds the map once before the type is first used, and every instance
    /// returns that same dictionary.
    /// </summary>
    static UnderlinePositionOption()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
        valueMap.Set(StringTable.GetString(1522927101), CssValues.CssValueSet.FromFont);
        valueMap.Set(StringTable.GetString(1522926103), CssValues.CssValueSet.Under);
        valueMap.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.Left);
        valueMap.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.Right);
    }

    public UnderlinePositionOption() : base() { }

    public override string GetDisplayName() { return StringTable.GetString(1522945076); }

    public override CssProperty2 GetPlacement() { return CssProperty2.TextUnderlinePosition; }

    public override bool IsEnabled() { return true; }

    public override ValueCodeBase GetDefaultValue() { return CssValues.CssValueSet.Auto; }

    public override NamedDictionary<ValueCodeBase> GetValueMap() { return valueMap; }
}
