/*
 * Converts a fixed number of pixels between pixel formats in two passes. A reader, picked from a
 * table by the source format's id, decodes unmanaged memory into a shared int buffer. A writer,
 * picked by the target format's id, encodes that buffer into the target memory. The palette, RGB
 * and ARGB readers leave values in 0xAARRGGBB layout. Indexed formats go through one PaletteMapper
 * per converter, which fills in a palette when needed, maps indices to colours on read and finds
 * the nearest index on write.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Aspose.Drawing.Imaging;

internal sealed class PixelConverter
{
    private readonly PixelFormat sourceFormat;
    private readonly PixelFormat targetFormat;
    private PaletteMapper mapper;
    private readonly int pixelCount;
    /// <summary>
    /// Sized once to pixelCount and reused by every Convert call, so each call handles exactly that
    /// many pixels.
    /// </summary>
    private readonly int[] buffer;

    /// <summary>
    /// Turns the ElementGroup palette into a ColorPalette through PaletteConverter, then defers to
    /// the other constructor.
    /// </summary>
    public PixelConverter(PixelFormat sourceFormat, PixelFormat targetFormat, ElementGroup palette, int pixelCount) : this(sourceFormat, targetFormat, PaletteConverter.ConvertToColorPalette(palette), pixelCount)
    {
    }

    public PixelConverter(PixelFormat sourceFormat, PixelFormat targetFormat, ColorPalette palette, int pixelCount)
    {
        this.sourceFormat = sourceFormat;
        this.targetFormat = targetFormat;
        mapper = new PaletteMapper(sourceFormat, targetFormat, palette);
        this.pixelCount = pixelCount;
        buffer = new int[this.pixelCount];
    }

    public static bool CanConvert(PixelFormat sourceFormat, PixelFormat targetFormat)
    {
        // Convert on a pair this rejects invokes a null delegate and throws
        // NullReferenceException.
        return Readers[PixelFormatHelper.GetFormatId(sourceFormat)] != null && Writers[PixelFormatHelper.GetFormatId(targetFormat)] != null;
    }

    public void Convert(IntPtr source, IntPtr target)
    {
        // Both pointers must cover pixelCount pixels in their own layout: 10 pixels take 2 bytes
        // at 1 bpp, 5 at 4 bpp and 30 at 24 bpp.
        Readers[PixelFormatHelper.GetFormatId(sourceFormat)].Invoke(source, buffer, pixelCount, mapper);
        Writers[PixelFormatHelper.GetFormatId(targetFormat)].Invoke(buffer, target, pixelCount, mapper);
    }

    private delegate void ReadConverter(IntPtr source, int[] pixels, int count, PaletteMapper mapper);
    private delegate void WriteConverter(int[] pixels, IntPtr target, int count, PaletteMapper mapper);

    private sealed class PaletteMapper
    {
        private readonly ColorPalette palette;
        private readonly ColorPalette sourcePalette;
        private readonly Dictionary<int, int> lookup;
        /// <summary>
        /// First index whose ARGB is 0, or -1 when there is none or the palette was built for the
        /// target.
        /// </summary>
        private readonly int transparentIndex;
        private readonly bool hasTwoColors;
        private readonly int firstKey;
        private readonly int secondKey;
        private readonly int firstIndex;
        private readonly int secondIndex;
        private readonly int firstArgb;
        private readonly int secondArgb;
        private readonly bool requiresRemap;

        public PaletteMapper(PixelFormat sourceFormat, PixelFormat targetFormat, ColorPalette initialPalette)
        {
            palette = initialPalette;
            sourcePalette = initialPalette;
            // For an indexed source, a null palette becomes the one built from PixelFormatTables.d
            // for its bit depth. A shorter palette is laid over that one: 4 entries against 16
            // replace entries 0 to 3 and keep 4 to 15. An equal or longer palette is kept.
            if (PixelFormatHelper.IsIndexed(sourceFormat))
            {
                var standard = PaletteConverter.ConvertToColorPalette(PixelFormatTables.d(PixelFormatHelper.GetBitsPerPixel(sourceFormat)));
                if (palette == null)
                {
                    palette = standard;
                }
                else if (palette.Entries.Length < standard.Entries.Length)
                {
                    for (int i = 0; i < palette.Entries.Length; i++)
                    {
                        standard.Entries[i] = palette.Entries[i];
                    }

                    palette = standard;
                }
            }

            var usesDefault = false;
            if (PixelFormatHelper.IsIndexed(targetFormat))
            {
                if (palette == null || palette.Entries.Length == 0)
                {
                    palette = PaletteConverter.ConvertToColorPalette(PixelFormatTables.d(PixelFormatHelper.GetBitsPerPixel(targetFormat)));
                    // usesDefault stops any entry of this built palette from being taken as
                    // transparent.
                    usesDefault = true;
                }
            }

            if (palette != null)
            {
                transparentIndex = usesDefault ? -1 : FindTransparentIndex(palette);
                lookup = BuildLookup(palette, transparentIndex);
            }

            // Uses the palette as passed in, so the padding above has no effect here; it needs at
            // least two entries.
            requiresRemap = sourcePalette != null && sourcePalette.Entries.Length > 1 && !sourcePalette.d();
            // When exactly two distinct colours remain, FindNearestIndex can test them before the
            // dictionary. Duplicates count once, so a larger palette with only two colours also
            // qualifies. The pairs are cached in enumeration order.
            if (lookup != null && lookup.Count == 2)
            {
                hasTwoColors = true;
                var position = 0;
                foreach (var entry in lookup)
                {
                    if (position == 0)
                    {
                        firstKey = entry.Key;
                        firstIndex = entry.Value;
                    }

                    if (position == 1)
                    {
                        secondKey = entry.Key;
                        secondIndex = entry.Value;
                    }

                    position++;
                }
            }

            // Entries 0 and 1 are cached for GetArgb; with fewer than two entries both stay 0.
            if (palette != null && palette.Entries.Length > 1)
            {
                firstArgb = palette.Entries[0].ToArgb();
                secondArgb = palette.Entries[1].ToArgb();
            }
        }

        public bool RequiresRemap() => requiresRemap;

        /// <summary>
        /// Tries, in order: the transparent slot for the exact value 0, the two-colour shortcut,
        /// the exact RGB lookup, then the closest entry by squared RGB distance. Alpha is ignored
        /// after the first test, so 0x00FFFFFF is matched like opaque white.
        /// </summary>
        public int FindNearestIndex(int argb)
        {
            if (argb == 0 && transparentIndex >= 0)
            {
                return transparentIndex;
            }

            int i;
            int rgb = argb & 0x00FFFFFF;
            if (hasTwoColors)
            {
                if (rgb == firstKey)
                {
                    return firstIndex;
                }

                if (rgb == secondKey)
                {
                    return secondIndex;
                }
            }

            int bestDistance, bestIndex, deltaGreen, deltaBlue, distance, red, green, blue, known;
            if (lookup.TryGetValue(rgb, out known))
            {
                return known;
            }

            // 195076 is one more than the largest possible distance, 3 × 255² = 195075, so the
            // first entry examined always becomes the best. For 0xFF102030, entry (0,0,0) scores
            // 256 + 1024 + 2304 = 3584 and entry (16,32,64) scores 256, so the second wins. Ties
            // keep the earlier index.
            bestDistance = 195076;
            bestIndex = -1;
            red = (argb >> 16) & 0x0000ff;
            green = (argb >> 8) & 0x0000ff;
            blue = argb & 0x0000ff;
            for (i = 0; i < palette.Entries.Length; i++)
            {
                if (i == transparentIndex)
                {
                    continue;
                }

                var entry = palette.Entries[i];
                var deltaRed = red - entry.R;
                deltaGreen = green - entry.G;
                deltaBlue = blue - entry.B;
                distance = deltaRed * deltaRed + deltaGreen * deltaGreen + deltaBlue * deltaBlue;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    if (bestDistance == 0)
                    {
                        return i;
                    }

                    bestIndex = i;
                }
            }

            // Stays -1 only when the palette has no entry besides the transparent one.
            return bestIndex;
        }

        /// <summary>
        /// Indices 0 and 1, the only ones the 1 bpp reader produces, come from the cached values;
        /// other indices must lie within the palette.
        /// </summary>
        public int GetArgb(int index)
        {
            if (index == 0)
            {
                return firstArgb;
            }

            if (index == 1)
            {
                return secondArgb;
            }

            return palette.Entries[index].ToArgb();
        }

        /// <summary>
        /// On repeated colours the lowest index wins. The skipped transparent slot keeps an opaque
        /// black pixel from mapping to it.
        /// </summary>
        private static Dictionary<int, int> BuildLookup(ColorPalette palette, int skipIndex)
        {
            var result = new Dictionary<int, int>();
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                if (i != skipIndex)
                {
                    var rgb = palette.Entries[i].ToArgb() & 0x00FFFFFF;
                    if (!result.ContainsKey(rgb))
                    {
                        result.Add(rgb, i);
                    }
                }
            }

            return result;
        }

        private static int FindTransparentIndex(ColorPalette palette)
        {
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                if (palette.Entries[i].ToArgb() == 0)
                {
                    return i;
                }
            }

            return -1;
        }
    }

    /// <summary>
    /// Both tables are indexed by PixelFormatHelper.GetFormatId and fill the same slots. A null
    /// slot marks a format with no converter.
    /// </summary>
    private static readonly ReadConverter[] Readers =
    {
        null, new ReadConverter(Read1Bpp), new ReadConverter(Read4Bpp), new ReadConverter(Read8Bpp), null, null, null, null, new ReadConverter(ReadRgb24), new ReadConverter(ReadRgb32),
        new ReadConverter(ReadArgb32), new ReadConverter(ReadColorRecord), null, null, null, new ReadConverter(ReadMapped)
    };

    private static readonly WriteConverter[] Writers =
    {
        null, new WriteConverter(Write1Bpp), new WriteConverter(Write4Bpp), new WriteConverter(Write8Bpp), null, null, null, null, new WriteConverter(WriteRgb24), new WriteConverter(WriteRgb32), new WriteConverter(WriteArgb32),
        new WriteConverter(WriteColorRecord), null, null, null, new WriteConverter(WriteMapped)
    };

    /// <summary>
    /// Eight pixels per byte, most significant bit first. For 10 pixels two bytes are read, and a
    /// second byte of 0b10100000 gives pixel 8 GetArgb(1) and pixel 9 GetArgb(0).
    /// </summary>
    private static void Read1Bpp(IntPtr source, int[] pixels, int count, PaletteMapper mapper)
    {
        byte bits;
        int i;
        int offset = 0;
        var index = 0;
        while (count > 0)
        {
            var chunk = count >= 8 ? 8 : count;
            bits = Marshal.ReadByte(source, offset++);
            for (i = 0; i < chunk; i++)
            {
                pixels[index++] = mapper.GetArgb((bits & 0x80) >> 7);
                bits <<= 1;
            }

            count -= chunk;
        }
    }

    /// <summary>
    /// A bit is set only when FindNearestIndex returns exactly 1; every other index writes 0, as do
    /// the unused low bits of the last byte.
    /// </summary>
    private static void Write1Bpp(int[] pixels, IntPtr target, int count, PaletteMapper mapper)
    {
        byte bits, mask;
        int i;
        var index = 0;
        var offset = 0;
        while (count > 0)
        {
            var chunk = count >= 8 ? 8 : count;
            bits = 0;
            mask = 0x80;
            for (i = 0; i < chunk; i++)
            {
                var pixel = pixels[index++];
                if (mapper.FindNearestIndex(pixel) == 1)
                {
                    bits |= mask;
                }

                mask >>= 1;
            }

            Marshal.WriteByte(target, offset++, bits);
            count -= chunk;
        }
    }

    /// <summary>
    /// High nibble first. With an odd count, the last byte's high nibble gives the final pixel and
    /// its low nibble is ignored.
    /// </summary>
    private static void Read4Bpp(IntPtr source, int[] pixels, int count, PaletteMapper mapper)
    {
        int offset = 0, pairs, index = 0;
        for (pairs = count >> 1; pairs > 0; pairs--)
        {
            var value = Marshal.ReadByte(source, offset++);
            pixels[index++] = mapper.GetArgb((value >> 4) & 0x0f);
            pixels[index++] = mapper.GetArgb(value & 0x0f);
        }

        if ((count & 1) == 1)
        {
            var last = Marshal.ReadByte(source, offset);
            pixels[index] = mapper.GetArgb((last >> 4) & 0x0f);
        }
    }

    /// <summary>
    /// Indices 3 and 10 pack into 0x3A. An odd last pixel takes the high nibble, with 0 in the low
    /// nibble.
    /// </summary>
    private static void Write4Bpp(int[] pixels, IntPtr target, int count, PaletteMapper mapper)
    {
        int index = 0, pairs, offset = 0;
        for (pairs = count >> 1; pairs > 0; pairs--)
        {
            int high = pixels[index++],
                low = pixels[index++];
            var value = (byte) ((mapper.FindNearestIndex(high) << 4) | mapper.FindNearestIndex(low));
            Marshal.WriteByte(target, offset++, value);
        }

        if ((count & 1) == 1)
        {
            int last = pixels[index];
            var value = (byte) (mapper.FindNearestIndex(last) << 4);
            Marshal.WriteByte(target, offset, value);
        }
    }

    private static void Read8Bpp(IntPtr source, int[] pixels, int count, PaletteMapper mapper)
    {
        for (int i = 0; i < count; i++)
        {
            pixels[i] = mapper.GetArgb(Marshal.ReadByte(source, i));
        }
    }

    private static void Write8Bpp(int[] pixels, IntPtr target, int count, PaletteMapper mapper)
    {
        for (int i = 0; i < count; i++)
        {
            Marshal.WriteByte(target, i, (byte) mapper.FindNearestIndex(pixels[i]));
        }
    }

    /// <summary>
    /// Reads one native-order int per pixel and forces the top byte to 0xFF, discarding whatever it
    /// held.
    /// </summary>
    private static void ReadRgb32(IntPtr source, int[] pixels, int count, PaletteMapper mapper)
    {
        int offset = 0, index = 0;
        while (index < count)
        {
            var value = Marshal.ReadInt32(source, offset);
            pixels[index] = (int) ((uint) value | 0xff000000);
            index++;
            offset += 4;
        }
    }

    /// <summary>
    /// Alpha is forced to 0xFF on output as well, so transparency in the buffer is lost.
    /// </summary>
    private static void WriteRgb32(int[] pixels, IntPtr target, int count, PaletteMapper mapper)
    {
        int index = 0, offset = 0;
        while (index < count)
        {
            var value = pixels[index];
            Marshal.WriteInt32(target, offset, (int) ((uint) value | 0xff000000));
            index++;
            offset += 4;
        }
    }

    /// <summary>
    /// Bytes arrive as blue, green, red and get opaque alpha: 0x30, 0x20, 0x10 become 0xFF102030.
    /// </summary>
    private static void ReadRgb24(IntPtr source, int[] pixels, int count, PaletteMapper mapper)
    {
        int offset = 0, index = 0;
        while (index < count)
        {
            var blue = Marshal.ReadByte(source, offset);
            var green = Marshal.ReadByte(source, offset + 1);
            var red = Marshal.ReadByte(source, offset + 2);
            pixels[index] = (int) (blue | (green << 8) | (red << 16) | 0xff000000);
            index++;
            offset += 3;
        }
    }

    /// <summary>
    /// Writes the low three bytes as blue, green, red, dropping alpha, packed three bytes per pixel
    /// with no row padding.
    /// </summary>
    private static void WriteRgb24(int[] pixels, IntPtr target, int count, PaletteMapper mapper)
    {
        int index = 0, offset = 0;
        while (index < count)
        {
            var value = pixels[index];
            Marshal.WriteByte(target, offset, (byte) value);
            Marshal.WriteByte(target, offset + 1, (byte) (value >> 8));
            Marshal.WriteByte(target, offset + 2, (byte) (value >> 16));
            index++;
            offset += 3;
        }
    }

    private static void ReadArgb32(IntPtr source, int[] pixels, int count, PaletteMapper mapper)
    {
        Marshal.Copy(source, pixels, 0, count);
    }

    private static void WriteArgb32(int[] pixels, IntPtr target, int count, PaletteMapper mapper)
    {
        Marshal.Copy(pixels, 0, target, count);
    }

    /// <summary>
    /// When RequiresRemap is true the ints are copied unchanged; otherwise each one goes through
    /// ColorRecord3.v, and the writer uses ColorRecord3.d.
    /// </summary>
    private static void ReadColorRecord(IntPtr source, int[] pixels, int count, PaletteMapper mapper)
    {
        if (mapper.RequiresRemap())
        {
            Marshal.Copy(source, pixels, 0, count);
            return;
        }

        int offset = 0;
        for (int index = 0; index < count; index++)
        {
            pixels[index] = ColorRecord3.v(Marshal.ReadInt32(source, offset));
            offset += 4;
        }
    }

    private static void WriteColorRecord(int[] pixels, IntPtr target, int count, PaletteMapper mapper)
    {
        if (mapper.RequiresRemap())
        {
            Marshal.Copy(pixels, 0, target, count);
            return;
        }

        int index = 0, offset = 0;
        while (index < count)
        {
            Marshal.WriteInt32(target, offset, ColorRecord3.d(pixels[index]));
            index++;
            offset += 4;
        }
    }

    /// <summary>
    /// Each 4-byte value is passed to uu.d and the result's nog() is stored; WriteMapped uses uu.v
    /// and nof() instead.
    /// </summary>
    private static void ReadMapped(IntPtr source, int[] pixels, int count, PaletteMapper mapper)
    {
        int offset = 0;
        for (int index = 0; index < count; index++)
        {
            int value = Marshal.ReadInt32(source, offset);
            pixels[index] = uu.d(value).nog();
            offset += 4;
        }
    }

    private static void WriteMapped(int[] pixels, IntPtr target, int count, PaletteMapper mapper)
    {
        int index = 0, offset = 0;
        while (index < count)
        {
            Marshal.WriteInt32(target, offset, uu.v(pixels[index]).nof());
            index++;
            offset += 4;
        }
    }
}
