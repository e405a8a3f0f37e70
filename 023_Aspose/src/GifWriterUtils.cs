/// <summary>
/// Static helpers that move palettes and length-prefixed sub-blocks between a ByteBuffer or Stream
/// and memory, and that clip a frame rectangle against an area. Palettes are stored as three bytes
/// per entry (red, green, blue) and read back as opaque packed ints in an ArrayColorTable.
/// Sub-block data is written as chunks of at most 255 bytes, each preceded by its length and ended
/// by a zero byte. ReadSubBlocks reverses this and needs a seekable stream.
/// </summary>
[MarkerAttribute2]
internal static class GifWriterUtils
{
    [MarkerAttribute2]
    public static IntRect ApplyTransform(IntRect area, IntRect frame)
    {
        // Clips frame to area and then shifts the result by the frame's left and top, so it is
        // relative to the frame's own origin; a frame at (10, 20) clipped inside area ends with
        // its corner at (0, 0).
        var rectangle = frame;
        rectangle.IntersectWith(area);
        rectangle.Offset(-frame.GetLeft(), -frame.GetTop());
        return rectangle;
    }

    [MarkerAttribute2]
    public static IntRect ApplyTransform(ColorSpace3 colorSpace, IntRect frame) => ApplyTransform(GetTransform(colorSpace), frame);

    [MarkerAttribute2]
    public static IntRect GetTransform(ColorSpace3 colorSpace)
    {
        var rectangle = ((ImageBase)colorSpace).fFiFd();
        var arc = colorSpace as IImageElement;
        if (arc != null)
        {
            // Elements that implement IImageElement take their position from OxiFc and OxiFv;
            // others keep the location returned by fFiFd.
            rectangle.SetLocation(new PackedPoint(arc.OxiFc(), arc.OxiFv()));
        }

        return rectangle;
    }

    [MarkerAttribute2]
    public static ColorTable GrowPalette(ColorTable paletteBuilder, int size)
    {
        size = MathHelper2.d(size);
        if (size > 256)
        {
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596823054));
        }

        // The table is rebuilt only when it must grow, and Array.Resize fills the added slots with
        // 0.
        if (size > System.Math.Min(256, paletteBuilder.R0iFd()))
        {
            int[] colors = paletteBuilder.R0iFd();
            System.Array.Resize(ref colors, MathHelper2.d(size));
            paletteBuilder = new ArrayColorTable(colors);
        }

        return paletteBuilder;
    }

    public static ColorTable ReadPalette(ByteBuffer inputStream, int count)
    {
        if (inputStream == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596823157));
        }

        if (count <= 0)
        {
            throw new System.NotSupportedException(ResourceCache.Lookup(596823160));
        }

        int length = 3 * count;
        var bytes = new byte[length];
        // If sziFd(bytes) returns something other than length, this throws only while sziFd() is
        // below sziFv().
        if (length != inputStream.sziFd(bytes) && inputStream.sziFd() < inputStream.sziFv())
        {
            throw new DecodingException(ResourceCache.Lookup(596823146));
        }

        var colors = new int[count];
        for (int i = 0; i < count; i++)
        {
            // Each RGB triple becomes an opaque colour with 0xFF in the top byte, so 12 34 56
            // gives 0xFF123456.
            colors[i] = -16777216 |
                        (bytes[3 * i] << 16) |
                        (bytes[(3 * i) + 1] << 8) |
                        bytes[(3 * i) + 2];
        }

        return new ArrayColorTable(colors);
    }

    public static void WritePalette(ByteBuffer stream, ColorTable paletteTransformer)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596823972));
        }

        if (paletteTransformer == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596823979));
        }

        byte[] bytes = new byte[paletteTransformer.R0iFd() * 3];
        int index = 0;
        foreach (int color in SequenceUtils.EnumerateValues(paletteTransformer))
        {
            // Only the low 24 bits are written, so any alpha in an entry is dropped.
            byte red = (byte)(color >> 16);
            byte gre = (byte)(color >> 8);
            byte blu = (byte)color;
            bytes[index++] = red;
            bytes[index++] = gre;
            bytes[index++] = blu;
        }

        stream.sziFd(bytes);
    }

    public static byte[] ReadExactly(ByteBuffer stream, int length)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596823966));
        }

        var buffer = new byte[length];
        // The whole length must come back from one sziFd call; there is no retry.
        if (stream.sziFd(buffer) != length)
        {
            throw new DecodingException(ResourceCache.Lookup(596823941));
        }

        return buffer;
    }

    public static void WriteSubBlocks(byte[] data, ByteBuffer output)
    {
        WriteSubBlocks(data, output.sziFd());
    }

    public static void WriteSubBlocks(byte[] data, System.IO.Stream output)
    {
        if (data != null)
        {
            int index = 0;
            while (index < data.Length)
            {
                // Each chunk holds at most 255 bytes, so 300 bytes become a 255-byte block, a
                // 45-byte block and the zero terminator.
                int src = System.Math.Min(255, data.Length - index);
                output.WriteByte((byte)src);
                output.Write(data, index, src);
                index += src;
            }
        }

        // The terminator is written even when data is null, which gives an empty block sequence.
        output.WriteByte(0);
    }

    public static byte[] ReadSubBlocks(ByteBuffer input) => ReadSubBlocks(input.sziFd());

    public static byte[] ReadSubBlocks(System.IO.Stream input)
    {
        // First pass: the block lengths are summed by seeking past each block until the zero
        // terminator, without copying anything.
        long position = input.Position;
        int num = 0;
        int length = 0;
        do
        {
            length += num;
            input.Seek(num, System.IO.SeekOrigin.Current);
            num = input.ReadByte();
            if (num == -1)
            {
                // Reaching the end of the stream during this scan means the data is truncated.
                throw new DecodingException(ResourceCache.Lookup(596824012));
            }
        }
        while (num != 0);

        byte[] buffer = new byte[length];
        // Second pass: the stream rewinds to the first length byte and each block's data is copied
        // into buffer.
        input.Seek(position, System.IO.SeekOrigin.Begin);
        int index = 0;
        while (index < length)
        {
            num = input.ReadByte();
            if (input.Read(buffer, index, num) != num)
            {
                throw new DecodingException(ResourceCache.Lookup(596824012));
            }

            index += num;
        }

        // The zero terminator must follow the last block; on success the stream is left just past
        // it.
        if (input.ReadByte() != 0)
        {
            throw new DecodingException(ResourceCache.Lookup(596687690));
        }

        return buffer;
    }
}
