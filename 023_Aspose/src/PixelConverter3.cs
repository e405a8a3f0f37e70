/*
 * Converts a run of pixels between two pixel formats in unmanaged memory by going through 32-bit
 * ARGB values in a managed buffer. Convert picks a reader and a writer from two static tables
 * indexed by OUt.v of each format, reads pixelCount pixels into the buffer, then writes them out
 * in the target layout. Indexed layouts turn palette indices into colours on read and colours into
 * the nearest palette index on write, both through one PaletteMap built at construction. A null
 * table slot marks a format with no converter; IsSupported reports whether both ends have one, and
 * Convert invokes the slot without checking.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class PixelConverter3
{
    private readonly PixelFormat sourceFormat;
    private readonly PixelFormat targetFormat;
    private PixelConverter3.PaletteMap paletteMap;
    private readonly int pixelCount;
    /// <summary>
    /// Scratch ARGB buffer sized once to pixelCount and reused by every Convert call, so an
    /// instance always converts exactly that many pixels and concurrent calls on one instance share
    /// it.
    /// </summary>
    private readonly int[] buffer;

    /// <summary>
    /// Turns the palette into a ColorPalette with TUt.d and hands everything to the other
    /// constructor.
    /// </summary>
    public PixelConverter3(PixelFormat sourceFormat, PixelFormat targetFormat, DUz palette, int pixelCount)
        : this(sourceFormat, targetFormat, TUt.d(palette), pixelCount)
    {
    }

    public PixelConverter3(PixelFormat sourceFormat, PixelFormat targetFormat, ColorPalette palette, int pixelCount)
    {
        this.sourceFormat = sourceFormat;
        this.targetFormat = targetFormat;
        paletteMap = new PixelConverter3.PaletteMap(sourceFormat, targetFormat, palette);
        this.pixelCount = pixelCount;
        buffer = new int[this.pixelCount];
    }

    /// <summary>
    /// Readers fill the int array with ARGB values from unmanaged memory and writers do the
    /// reverse; both receive the shared PaletteMap whether or not they use it.
    /// </summary>
    private delegate void ReadConverter(nint source, int[] pixels, int count, PixelConverter3.PaletteMap map);

    private delegate void WriteConverter(int[] pixels, nint target, int count, PixelConverter3.PaletteMap map);

    /// <summary>
    /// Slots are indexed by OUt.v(format), so positions here must stay in step with that mapping; a
    /// null slot means no converter for that value.
    /// </summary>
    private static readonly PixelConverter3.ReadConverter[] readers = new PixelConverter3.ReadConverter[] {
            null,
            new PixelConverter3.ReadConverter(Read1Bpp),  Read4Bpp,   Read8Bpp, null, null, null, null,
            new PixelConverter3.ReadConverter(Read24Bpp), Read32BppRgb,  CopyRead32,   ReadArgb, null, null, null,
            new PixelConverter3.ReadConverter(ReadPacked)
    };

    private static readonly PixelConverter3.WriteConverter[] writers = new PixelConverter3.WriteConverter[] {
            null,
            new PixelConverter3.WriteConverter(Write1Bpp),  Write4Bpp,   Write8Bpp, null, null, null, null,
            new PixelConverter3.WriteConverter(Write24Bpp), Write32BppRgb,  CopyWrite32,   WriteArgb, null, null, null,
            new PixelConverter3.WriteConverter(WritePacked)
    };

    /// <summary>
    /// True only when both formats land on non-null slots; an OUt.v result outside the table throws
    /// IndexOutOfRangeException instead of returning false.
    /// </summary>
    public static bool IsSupported(PixelFormat source, PixelFormat target)
    {
        return readers[OUt.v(source)] != null && writers[OUt.v(target)] != null;
    }

    /// <summary>
    /// The whole run lands in buffer before the writer starts, which is what lets any reader pair
    /// with any writer.
    /// </summary>
    public void Convert(nint source, nint target)
    {
        readers[OUt.v(sourceFormat)].Invoke(source, buffer, pixelCount, paletteMap);
        writers[OUt.v(targetFormat)].Invoke(buffer, target, pixelCount, paletteMap);
    }

    /// <summary>
    /// Eight pixels per byte, most significant bit first; a final partial byte uses only its top
    /// bits. Example: byte 0xA0 with count 3 gives indices 1, 0, 1.
    /// </summary>
    private static void Read1Bpp(nint source, int[] pixels, int count, PixelConverter3.PaletteMap map)
    {
        byte bits;
        int bit;
        int offset = 0;
        int index = 0;
        while (count > 0)
        {
            int chunk = count >= 8 ? 8 : count;
            bits = Marshal.ReadByte(source, offset++);
            for (bit = 0; bit < chunk; bit++)
            {
                pixels[index++] = map.GetArgb(((bits & 0x80) >> 7));
                bits <<= 1;
            }
            count -= chunk;
        }
    }

    /// <summary>
    /// Only palette index 1 sets a bit; every other result, 0 or -1 alike, leaves it clear. Unused
    /// low bits of a partial last byte stay zero, so indices 1, 0, 1 with count 3 write 0xA0.
    /// </summary>
    private static void Write1Bpp(int[] pixels, nint target, int count, PixelConverter3.PaletteMap map)
    {
        byte bits, mask;
        int bit;
        int index = 0;
        int offset = 0;
        while (count > 0)
        {
            int chunk = count >= 8 ? 8 : count;
            bits = 0x00;
            mask = 0x80;
            for (bit = 0; bit < chunk; bit++)
            {
                int argb = pixels[index++];
                if (map.FindNearestIndex(argb) == 1)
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
    /// Two pixels per byte, high nibble first, so 0x3C yields indices 3 then 12. An odd count reads
    /// one more byte and uses only its high nibble.
    /// </summary>
    private static void Read4Bpp(nint source, int[] pixels, int count, PixelConverter3.PaletteMap map)
    {
        int offset = 0;
        int index = 0;
        for (int pairs = count / 2; pairs > 0; pairs--)
        {
            byte value = Marshal.ReadByte(source, offset++);
            pixels[index++] = map.GetArgb(value >> 4);
            pixels[index++] = map.GetArgb((value & 15));
        }
        if ((count & 1) == 1)
        {
            byte last = Marshal.ReadByte(source, offset);
            pixels[index] = map.GetArgb(last >> 4);
        }
    }

    /// <summary>
    /// Packs each pair high nibble first; with an odd count the last pixel takes the high nibble
    /// and the low nibble is written as zero.
    /// </summary>
    private static void Write4Bpp(int[] pixels, nint target, int count, PixelConverter3.PaletteMap map)
    {
        int index = 0;
        int offset = 0;
        for (int pairs = count / 2; pairs > 0; pairs--)
        {
            int high = pixels[index++];
            int low = pixels[index++];
            byte value = (byte)(map.FindNearestIndex(high) << 4 | map.FindNearestIndex(low));
            Marshal.WriteByte(target, offset++, value);
        }
        if ((count & 1) == 1)
        {
            int last = pixels[index];
            byte value = (byte)(map.FindNearestIndex(last) << 4);
            Marshal.WriteByte(target, offset, value);
        }
    }

    /// <summary>
    /// Each byte is used directly as a palette index, so the palette needs an entry for every byte
    /// value present.
    /// </summary>
    private static void Read8Bpp(nint source, int[] pixels, int count, PixelConverter3.PaletteMap map)
    {
        for (int i = 0; i < count; i++)
        {
            pixels[i] = map.GetArgb(Marshal.ReadByte(source, i));
        }
    }

    /// <summary>
    /// The nearest index is cast to a byte, so only indices up to 255 are kept intact.
    /// </summary>
    private static void Write8Bpp(int[] pixels, nint target, int count, PixelConverter3.PaletteMap map)
    {
        for (int i = 0; i < count; i++)
        {
            Marshal.WriteByte(target, i, (byte)map.FindNearestIndex(pixels[i]));
        }
    }

    /// <summary>
    /// Keeps the low 24 bits and forces alpha to 0xFF, so 0x00123456 reads as 0xFF123456.
    /// </summary>
    private static void Read32BppRgb(nint source, int[] pixels, int count, PixelConverter3.PaletteMap map)
    {
        int offset = 0;
        int index = 0;
        while (index < count)
        {
            int value = Marshal.ReadInt32(source, offset);
            pixels[index] = (int)(value | 0xFF000000);
            index++;
            offset += 4;
        }
    }

    /// <summary>
    /// Alpha is forced to 0xFF on write as well, discarding whatever alpha the buffer held.
    /// </summary>
    private static void Write32BppRgb(int[] pixels, nint target, int count, PixelConverter3.PaletteMap map)
    {
        int index = 0;
        int offset = 0;
        while (index < count)
        {
            int value = pixels[index];
            Marshal.WriteInt32(target, offset, (int)(value | 0xFF000000));
            index++;
            offset += 4;
        }
    }

    /// <summary>
    /// Three bytes per pixel, the first going into the lowest 8 bits; bytes 0x10, 0x20, 0x30 become
    /// 0xFF302010, always opaque.
    /// </summary>
    private static void Read24Bpp(nint source, int[] pixels, int count, PixelConverter3.PaletteMap map)
    {
        int offset = 0;
        int index = 0;
        while (index < count)
        {
            byte low = Marshal.ReadByte(source, offset);
            byte middle = Marshal.ReadByte(source, offset + 1);
            byte high = Marshal.ReadByte(source, offset + 2);
            pixels[index] = (int)(low | (middle << 8) | (high << 16) | 0xFF000000);
            index++;
            offset += 3;
        }
    }

    /// <summary>
    /// Writes the low three bytes of each value in the order Read24Bpp reads them; alpha is
    /// dropped.
    /// </summary>
    private static void Write24Bpp(int[] pixels, nint target, int count, PixelConverter3.PaletteMap map)
    {
        int index = 0;
        int offset = 0;
        while (index < count)
        {
            int value = pixels[index];
            Marshal.WriteByte(target, offset, (byte)value);
            Marshal.WriteByte(target, offset + 1, (byte)(value >> 8));
            Marshal.WriteByte(target, offset + 2, (byte)(value >> 16));
            index++;
            offset += 3;
        }
    }

    /// <summary>
    /// Copies count 32-bit values unchanged, with no palette or alpha handling.
    /// </summary>
    private static void CopyRead32(nint source, int[] pixels, int count, PixelConverter3.PaletteMap map)
    {
        Marshal.Copy(source, pixels, 0, count);
    }

    private static void CopyWrite32(int[] pixels, nint target, int count, PixelConverter3.PaletteMap map)
    {
        Marshal.Copy(pixels, 0, target, count);
    }

    /// <summary>
    /// With a binary palette the values are copied as they are; otherwise each passes through
    /// ArgbColor2.v. The choice rests on the caller's palette even though this layout has no
    /// indices.
    /// </summary>
    private static void ReadArgb(nint source, int[] pixels, int count, PixelConverter3.PaletteMap map)
    {
        if (map.IsBinaryPalette())
        {
            Marshal.Copy(source, pixels, 0, count);
        }
        else
        {
            int offset = 0;
            for (int index = 0; index < count; index++)
            {
                pixels[index] = ArgbColor2.v(Marshal.ReadInt32(source, offset));
                offset += 4;
            }
        }
    }

    /// <summary>
    /// Mirrors ReadArgb, applying ArgbColor2.d per value when the palette is not binary.
    /// </summary>
    private static void WriteArgb(int[] pixels, nint target, int count, PixelConverter3.PaletteMap map)
    {
        if (map.IsBinaryPalette())
        {
            Marshal.Copy(pixels, 0, target, count);
        }
        else
        {
            int index = 0;
            int offset = 0;
            while (index < count)
            {
                Marshal.WriteInt32(target, offset, ArgbColor2.d(pixels[index]));
                index++;
                offset += 4;
            }
        }
    }


    /// <summary>
    /// Each 32-bit value goes through ArgbColor.FromPacked and comes back out through ToArgb.
    /// </summary>
    private static void ReadPacked(nint source, int[] pixels, int count, PixelConverter3.PaletteMap map)
    {
        int offset = 0;
        for (int index = 0; index < count; index++)
        {
            int value = Marshal.ReadInt32(source, offset);
            pixels[index] = ArgbColor.FromPacked(value).ToArgb();
            offset += 4;
        }
    }

    /// <summary>
    /// Reverse of ReadPacked: FromArgb, then Packed, per pixel.
    /// </summary>
    private static void WritePacked(int[] pixels, nint target, int count, PixelConverter3.PaletteMap map)
    {
        int index = 0;
        int offset = 0;
        while (index < count)
        {
            Marshal.WriteInt32(target, offset, ArgbColor.FromArgb(pixels[index]).Packed());
            index++;
            offset += 4;
        }
    }

    /// <summary>
    /// Two-way map between palette indices and ARGB colours, built once per converter; it caches
    /// entries 0 and 1 and, when the palette has exactly two distinct RGB values, both colour/index
    /// pairs.
    /// </summary>
    private sealed class PaletteMap
    {
        private readonly ColorPalette palette;
        /// <summary>
        /// The palette exactly as the caller passed it, before any default filling; binaryPalette
        /// is judged from this one.
        /// </summary>
        private readonly ColorPalette givenPalette;
        private readonly Dictionary<int, int> colorIndices;
        /// <summary>
        /// Index of the first entry whose ARGB is 0, or -1 when there is none or the palette was
        /// generated here for the target.
        /// </summary>
        private readonly int transparentIndex;
        private readonly bool hasTwoColors;
        private readonly int firstColor;
        private readonly int secondColor;
        private readonly int firstIndex;
        private readonly int secondIndex;
        private readonly int firstArgb;
        private readonly int secondArgb;
        private readonly bool binaryPalette;

        public PaletteMap(PixelFormat sourceFormat, PixelFormat targetFormat, ColorPalette initialPalette)
        {
            palette = initialPalette;
            givenPalette = initialPalette;
            ColorPalette defaultPalette;
            int i;
            // When the source format passes OUt.joo a default palette is built for it, and a
            // shorter caller palette overwrites only its first entries so higher indices still
            // resolve. Example: 2 given entries over a 16-entry default keep default entries 2 to
            // 15.
            if (OUt.joo(sourceFormat))
            {
                defaultPalette = TUt.d(UUz.d(OUt.d(sourceFormat)));
                if (palette == null)
                {
                    palette = defaultPalette;
                }
                else if (palette.Entries.Length < defaultPalette.Entries.Length)
                {
                    for (i = 0; i < palette.Entries.Length; i++)
                    {
                        defaultPalette.Entries[i] = palette.Entries[i];
                    }
                    palette = defaultPalette;
                }
            }
            // A palette created here for the target gets no transparent slot; generated records
            // that case.
            bool generated = false;
            if (OUt.joo(targetFormat))
            {
                if (palette == null || palette.Entries.Length == 0)
                {
                    palette = TUt.d(UUz.d(OUt.d(targetFormat)));
                    generated = true;
                }
            }
            if (palette != null)
            {
                // The transparent entry is left out of the exact-match map and of the
                // nearest-colour scan, so opaque black cannot resolve to it.
                this.transparentIndex = generated ? -1 : PixelConverter3.PaletteMap.FindTransparentIndex(palette);
                this.colorIndices = PixelConverter3.PaletteMap.BuildIndexMap(palette, this.transparentIndex);
            }
            this.binaryPalette = givenPalette != null && givenPalette.Entries.Length > 1 && !givenPalette.d();
            // Exactly two distinct RGB keys switch on the two-colour shortcut in FindNearestIndex.
            if (this.colorIndices != null && this.colorIndices.Count == 2)
            {
                this.hasTwoColors = true;
                IEnumerator<KeyValuePair<int, int>> enumerator = this.colorIndices.GetEnumerator();
                enumerator.MoveNext();
                this.firstColor = enumerator.Current.Key;
                this.firstIndex = enumerator.Current.Value;
                enumerator.MoveNext();
                this.secondColor = enumerator.Current.Key;
                this.secondIndex = enumerator.Current.Value;
            }
            // Entries 0 and 1 are cached for GetArgb; with fewer than two entries both stay 0.
            if (palette != null && palette.Entries.Length > 1)
            {
                this.firstArgb = palette.Entries[0].ToArgb();
                this.secondArgb = palette.Entries[1].ToArgb();
            }
        }

        public bool IsBinaryPalette()
        {
            return this.binaryPalette;
        }

        /// <summary>
        /// Resolves an ARGB value to a palette index: a value of 0 goes to the transparent entry if
        /// one exists, then the RGB bits are matched exactly, then by smallest squared RGB
        /// distance, ignoring alpha. Example with black and white: 0xFF808080 is 3×128²=49152 from
        /// black and 3×127²=48387 from white, so index 1 wins.
        /// </summary>
        public int FindNearestIndex(int argb)
        {
            if (argb == 0 && this.transparentIndex >= 0)
            {
                return this.transparentIndex;
            }
            int i;
            int rgb = argb & 0x00FFFFFF;
            if (this.hasTwoColors)
            {
                if (rgb == this.firstColor)
                {
                    return this.firstIndex;
                }
                else if (rgb == this.secondColor)
                {
                    return this.secondIndex;
                }
            }
            int bestDistance, bestIndex, dGreen, dBlue, distance;
            int red, green, blue, index;
            if (this.colorIndices.TryGetValue(rgb, out index))
            {
                return index;
            }
            // One more than 3 × 255² = 195075, so any entry beats it, and -1 is returned only for
            // a palette with no entry besides the transparent one.
            bestDistance = 195076;
            bestIndex = -1;
            red = (argb >> 16) & 0xFF;
            green = (argb >> 8) & 0xFF;
            blue = argb & 0xFF;
            for (i = 0; i < palette.Entries.Length; i++)
            {
                if (i == this.transparentIndex)
                {
                    continue;
                }
                Color entry = palette.Entries[i];
                int dRed = red - entry.R;
                dGreen = green - entry.G;
                dBlue = blue - entry.B;
                distance = dRed * dRed + dGreen * dGreen + dBlue * dBlue;
                // Strict less-than keeps the earlier entry on a tie, and a zero distance returns
                // at once.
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
            return bestIndex;
        }

        /// <summary>
        /// Indices 0 and 1 come from the cache; any other index reads the palette directly and must
        /// lie within its entries.
        /// </summary>
        public int GetArgb(int index)
        {
            if (index == 0)
            {
                return this.firstArgb;
            }
            else if (index == 1)
            {
                return this.secondArgb;
            }
            return palette.Entries[index].ToArgb();
        }

        /// <summary>
        /// Keys are RGB with alpha masked off; when two entries share an RGB value the lower index
        /// is kept, and skippedIndex is never added.
        /// </summary>
        private static Dictionary<int, int> BuildIndexMap(ColorPalette palette, int skippedIndex)
        {
            Dictionary<int, int> map = new Dictionary<int, int>();
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                if (i != skippedIndex)
                {
                    int rgb = palette.Entries[i].ToArgb() & 0xFFFFFF;
                    if (!map.ContainsKey(rgb))
                    {
                        map.Add(rgb, i);
                    }
                }
            }
            return map;
        }

        /// <summary>
        /// Returns the first entry whose ARGB is 0, meaning alpha, red, green and blue are all
        /// zero, or -1.
        /// </summary>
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
}
