/*
 * Reads a simple raster format whose fixed 26-byte header holds a 2-byte kind, a 4-byte pixel byte
 * count, two 2-byte fields, a 4-byte data offset, a 4-byte signature, 2-byte width, height and
 * version, and 2 spare bytes, all little-endian through BinaryReader. IsValidHeader checks the
 * signature, the version and the payload length. The two pixel readers parse the same header and
 * expand the bytes that follow it into 32-bit ARGB values. GetPixelFormat and the two write
 * helpers are standalone utilities.
 */
using System.IO;

internal static class RasterCodec
{
    /// <summary>
    /// Only 1, 4, 8, 16 and 24 have their own depth; any other value, including 0 or 32, falls back
    /// to Bits32.
    /// </summary>
    public static BitDepth GetPixelFormat(int bitsPerPixel)
    {
        switch (bitsPerPixel)
        {
            case 1: return BitDepth.Bits1;
            case 4: return BitDepth.Bits4;
            case 8: return BitDepth.Bits8;
            case 16: return BitDepth.Bits16;
            case 24: return BitDepth.Bits24;
        }
        return BitDepth.Bits32;
    }

    /// <summary>
    /// Accepts only signature 12 and version 1. The bytes after the offset must also equal the
    /// count: a 126-byte input with offset 26 and count 100 passes. Input shorter than 26 bytes
    /// makes the reads throw EndOfStreamException, which propagates to the caller.
    /// </summary>
    public static bool IsValidHeader(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            try
            {
                HeaderRecord7 header = new HeaderRecord7();
                header.SetKind(reader.ReadInt16());
                header.SetCount(reader.ReadInt32());
                header.SetLevel(reader.ReadInt16());
                header.SetMode(reader.ReadInt16());
                header.SetOffset(reader.ReadInt32());
                int signature = reader.ReadInt32();
                reader.ReadInt16();
                reader.ReadInt16();
                short version = reader.ReadInt16();
                reader.ReadInt16();
                if (signature == 12 && version == (short)1)
                {
                    return (stream.Length - header.GetOffset()) == header.GetCount();
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                reader.Dispose();
            }
        }
    }

    public static int[] ReadRgb24Pixels(byte[] streamBytes, out int width, out int height)
    {
        using (MemoryStream stream = new MemoryStream(streamBytes))
        {
            BinaryReader reader = new BinaryReader(stream);
            try
            {
                HeaderRecord7 header = new HeaderRecord7();
                header.SetKind(reader.ReadInt16());
                header.SetCount(reader.ReadInt32());
                header.SetLevel(reader.ReadInt16());
                header.SetMode(reader.ReadInt16());
                header.SetOffset(reader.ReadInt32());
                int signature = reader.ReadInt32();
                short imageWidth = reader.ReadInt16();
                short imageHeight = reader.ReadInt16();
                short version = reader.ReadInt16();
                reader.ReadInt16();

                // Negative sizes are rejected. Two non-negative shorts multiply to at most about
                // 1.07 billion, which still fits in an int.
                if (imageWidth < 0 || imageHeight < 0 || header.GetCount() < 0)
                {
                    throw new InvalidDataException("Invalid raster header.");
                }

                int[] result = null;

                byte[] buffer; int i, p;
                byte r, g, b;
                int argb;

                // Pixel bytes are read from byte 26, directly after the header, not from the
                // stored offset. ReadBytes returns fewer bytes if the input ends early, and the
                // loop below respects buffer.Length.
                buffer = reader.ReadBytes(header.GetCount());
                result = new int[imageWidth * imageHeight];
                i = 0;
                // Each pixel takes 3 bytes in R, G, B order, with no row padding. The loop stops
                // at the end of the buffer or of the pixel array, so pixels it does not reach stay
                // 0, which is transparent black.
                for (p = 0; p + 2 < buffer.Length && i < result.Length; p += 3)
                {
                    r = buffer[p];
                    g = buffer[p + 1];
                    b = buffer[p + 2];

                    // Alpha is forced to 255; the bytes 10, 20, 30 give 0xFF0A141E.
                    argb = (r << 16) | (g << 8) | (b) | unchecked((int)(0xff000000));
                    result[i] = argb;
                    ++i;
                }

                width = imageWidth;
                height = imageHeight;
                return result;
            }
            finally
            {
                reader.Dispose();
            }
        }
    }

    /// <summary>
    /// Each byte holds 8 pixels, least significant bit first. Every bit is a palette index, 0 or 1.
    /// </summary>
    public static int[] ReadPalettedPixels(byte[] streamBytes, ZenviNor.ColorPalette colorPalette, out int width, out int height)
    {
        using (MemoryStream stream = new MemoryStream(streamBytes))
        {
            BinaryReader reader = new BinaryReader(stream);
            try
            {
                HeaderRecord7 header = new HeaderRecord7();
                header.SetKind(reader.ReadInt16());
                header.SetCount(reader.ReadInt32());
                header.SetLevel(reader.ReadInt16());
                header.SetMode(reader.ReadInt16());
                header.SetOffset(reader.ReadInt32());
                int signature = reader.ReadInt32();
                short imageWidth = reader.ReadInt16();
                short imageHeight = reader.ReadInt16();
                short version = reader.ReadInt16();
                short padding = reader.ReadInt16();

                if (imageWidth < 0 || imageHeight < 0 || header.GetCount() < 0)
                {
                    throw new InvalidDataException("Invalid raster header.");
                }

                int[] result = null;

                byte[] buffer = reader.ReadBytes(header.GetCount());

                int n = imageWidth * imageHeight;
                result = new int[n];
                int i = 0;
                int j = 0;

                // The condition j < n - 7 allows only whole groups of 8 pixels. With n = 10, only
                // 8 pixels are filled and the last 2 stay 0. A byte of 0x05 gives the indices 1,
                // 0, 1, 0, 0, 0, 0, 0.
                while (i < buffer.Length && j < n - 7)
                {
                    byte v = buffer[i];

                    int r1 = (v >> 0) & 1;
                    int r2 = (v >> 1) & 1;
                    int r3 = (v >> 2) & 1;
                    int r4 = (v >> 3) & 1;
                    int r5 = (v >> 4) & 1;
                    int r6 = (v >> 5) & 1;
                    int r7 = (v >> 6) & 1;
                    int r8 = (v >> 7) & 1;

                    result[j] = colorPalette.GetArgb32Color(r1);
                    result[j + 1] = colorPalette.GetArgb32Color(r2);
                    result[j + 2] = colorPalette.GetArgb32Color(r3);
                    result[j + 3] = colorPalette.GetArgb32Color(r4);
                    result[j + 4] = colorPalette.GetArgb32Color(r5);
                    result[j + 5] = colorPalette.GetArgb32Color(r6);
                    result[j + 6] = colorPalette.GetArgb32Color(r7);
                    result[j + 7] = colorPalette.GetArgb32Color(r8);
                    ++i; j += 8;
                }

                width = imageWidth;
                height = imageHeight;
                return result;
            }
            finally
            {
                reader.Dispose();
            }
        }
    }

    /// <summary>
    /// Writes the 32 bit integer into byte array.
    /// </summary>
    public static void WriteInt32(byte[] Stream, ref int index, int value)
    {
        // The low byte comes first and the index advances by 4, so 0x12345678 is stored as 78 56
        // 34 12. If fewer than 4 bytes remain, the method throws after part of the value is
        // written.
        Stream[index++] = (byte)(value);
        Stream[index++] = (byte)((int)(value >> 8));
        Stream[index++] = (byte)((int)(value >> 16));
        Stream[index++] = (byte)((int)(value >> 24));
    }

    /// <summary>
    /// Writes the 16 bit integer into byte array.
    /// </summary>
    public static void WriteInt16(byte[] Stream, ref int index, short value)
    {
        // The low byte comes first and the index advances by 2.
        Stream[index++] = (byte)(value);
        Stream[index++] = (byte)((int)(value >> 8));
    }
}
