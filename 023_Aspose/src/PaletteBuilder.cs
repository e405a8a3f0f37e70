/*
 * Builds fixed palette tables for 1, 4 and 8 bits per pixel and computes padded row sizes in
 * bytes. GetPalette chooses a builder by bit depth; each builder creates a new ColorPalette2,
 * passes it a PaletteFlags value and then a Channel array, and returns it, so no two calls share a
 * palette object. Stride works for any bit depth, while GetPalette accepts only these three. The
 * 16-entry table equals the first sixteen entries of the 256-entry table, so indices 0 to 15 hold
 * the same values at either depth.
 */
using System;



/// <summary>
/// Every member is static and no field exists, so results depend only on the arguments and calls
/// need no ordering.
/// </summary>
internal static class PaletteBuilder
{
    /// <summary>
    /// Returns the byte length of one row of width pixels: the bit count is rounded up to whole
    /// bytes, then the byte count is rounded up to a multiple of four. By C# precedence, + binds
    /// tighter than &gt;&gt; and &amp;, so the expression reads ((bitsPerPixel * width + 7)
    /// &gt;&gt; 3) + 3, masked with -4, which clears the two low bits.
    /// </summary>
    public static int Stride(int width, int bitsPerPixel)
    {
        // Width 10 at 4 bits: 40 + 7 = 47, 47 >> 3 = 5 bytes, (5 + 3) & -4 = 8. Width 3 at 24
        // bits: 79 >> 3 = 9, then 12 & -4 = 12. Width 1 at 1 bit gives 4, and width 0 gives 0,
        // since 7 >> 3 is 0 and 3 & -4 is 0.
        return (bitsPerPixel * width + 7 >> 3) + 3 & -4;
    }

    /// <summary>
    /// Chooses a table whose size is 2 to the power of bitsPerPixel: 2, 16 or 256 entries. Only 1,
    /// 4 and 8 are handled; depths such as 2, 16, 24 or 32 reach the exception.
    /// </summary>
    public static ColorPalette2 GetPalette(int bitsPerPixel)
    {
        switch (bitsPerPixel)
        {
            // Two entries cover the indices 0 and 1 that one bit can hold.
            case 1:
                return MonochromePalette();
            // Sixteen entries cover every 4-bit index, 0 to 15.
            case 4:
                return Palette16();
            // 256 entries cover every 8-bit index.
            case 8:
                return Palette256();
            // Zero, negative and all other depths land here.
            default:
                // The message is a resource string formatted with the rejected bitsPerPixel, so
                // the caller sees which depth failed; the exception type is NotSupportedException,
                // not an argument exception.
                throw new System.NotSupportedException(string.Format(ResourceStrings.GetString(-1405787616), bitsPerPixel));
        }
    }

    /// <summary>
    /// Two entries: index 0 has 0 in its last three arguments and index 1 has byte.MaxValue in all
    /// four, the same values as entries 0 and 15 of the larger tables.
    /// </summary>
    public static ColorPalette2 MonochromePalette()
    {
        // Each call returns a new object, so changing it cannot affect later calls.
        ColorPalette2 palette = new ColorPalette2();
        // GrayScale is passed only here; Palette16 passes None and Palette256 passes Halftone.
        palette.d(PaletteFlags.GrayScale);
        // Every entry in all three tables has byte.MaxValue as its first argument, except entries
        // 16 to 39 of Palette256, which are zero throughout.
        palette.d(new Channel[] {
                new Channel(byte.MaxValue, 0, 0, 0),
                new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue)
        });
        return palette;
    }

    /// <summary>
    /// Sixteen entries. For entries 0 to 7 the index bits set the last three arguments to 0 or 128:
    /// bit 0 drives the second argument, bit 1 the third and bit 2 the fourth. Entry 8 breaks the
    /// pattern with 192 in all three. Entries 9 to 15 apply the same bit rule to the index minus 8,
    /// using byte.MaxValue instead of 128.
    /// </summary>
    public static ColorPalette2 Palette16()
    {
        ColorPalette2 palette = new ColorPalette2();
        palette.d(PaletteFlags.None);
        // Entry 5 is binary 101, so the second and fourth arguments are 128 and the third is 0:
        // (byte.MaxValue, 128, 0, 128). Entry 13 is 8 + 5, giving (byte.MaxValue, byte.MaxValue,
        // 0, byte.MaxValue).
        palette.d(new Channel[] {
                new Channel(byte.MaxValue, 0, 0, 0),
                new Channel(byte.MaxValue, 128, 0, 0),
                new Channel(byte.MaxValue, 0, 128, 0),
                new Channel(byte.MaxValue, 128, 128, 0),
                new Channel(byte.MaxValue, 0, 0, 128),
                new Channel(byte.MaxValue, 128, 0, 128),
                new Channel(byte.MaxValue, 0, 128, 128),
                new Channel(byte.MaxValue, 128, 128, 128),
                new Channel(byte.MaxValue, 192, 192, 192),
                new Channel(byte.MaxValue, byte.MaxValue, 0, 0),
                new Channel(byte.MaxValue, 0, byte.MaxValue, 0),
                new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0),
                new Channel(byte.MaxValue, 0, 0, byte.MaxValue),
                new Channel(byte.MaxValue, byte.MaxValue, 0, byte.MaxValue),
                new Channel(byte.MaxValue, 0, byte.MaxValue, byte.MaxValue),
                new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue)
        });
        return palette;
    }

    /// <summary>
    /// Three blocks: entries 0 to 15 repeat Palette16 entry for entry, entries 16 to 39 are 24
    /// entries with zero in all four arguments, and entries 40 to 255 form a grid of 6 × 6 × 6 =
    /// 216 entries in which each of the last three arguments takes one of 0, 51, 102, 153, 204 and
    /// byte.MaxValue, in steps of 51.
    /// </summary>
    public static ColorPalette2 Palette256()
    {
        ColorPalette2 palette = new ColorPalette2();
        palette.d(PaletteFlags.Halftone);
        palette.d(new Channel[256]
                              {
                /* 0 */ new Channel(byte.MaxValue, 0, 0, 0),          new Channel(byte.MaxValue, 128, 0, 0),          new Channel(byte.MaxValue, 0, 128, 0),          new Channel(byte.MaxValue, 128, 128, 0),
                /* 4 */ new Channel(byte.MaxValue, 0, 0, 128),          new Channel(byte.MaxValue, 128, 0, 128),          new Channel(byte.MaxValue, 0, 128, 128),          new Channel(byte.MaxValue, 128, 128, 128),
                /* 8 */ new Channel(byte.MaxValue, 192, 192, 192),          new Channel(byte.MaxValue, byte.MaxValue, 0, 0),          new Channel(byte.MaxValue, 0, byte.MaxValue, 0),          new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0),
                /* 12 */ new Channel(byte.MaxValue, 0, 0, byte.MaxValue),          new Channel(byte.MaxValue, byte.MaxValue, 0, byte.MaxValue),          new Channel(byte.MaxValue, 0, byte.MaxValue, byte.MaxValue),          new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),

                /* 16 */ new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),
                /* 20 */ new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),
                /* 24 */ new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),
                /* 28 */ new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),
                /* 32 */ new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),
                /* 36 */ new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),                 new Channel(0, 0, 0, 0),

                /* 40 */ new Channel(byte.MaxValue, 0, 0, 0),          new Channel(byte.MaxValue, 0, 0, 51),          new Channel(byte.MaxValue, 0, 0, 102),          new Channel(byte.MaxValue, 0, 0, 153),
                /* 44 */ new Channel(byte.MaxValue, 0, 0, 204),          new Channel(byte.MaxValue, 0, 0, byte.MaxValue),          new Channel(byte.MaxValue, 0, 51, 0),          new Channel(byte.MaxValue, 0, 51, 51),
                /* 48 */ new Channel(byte.MaxValue, 0, 51, 102),          new Channel(byte.MaxValue, 0, 51, 153),          new Channel(byte.MaxValue, 0, 51, 204),          new Channel(byte.MaxValue, 0, 51, byte.MaxValue),
                /* 52 */ new Channel(byte.MaxValue, 0, 102, 0),          new Channel(byte.MaxValue, 0, 102, 51),          new Channel(byte.MaxValue, 0, 102, 102),          new Channel(byte.MaxValue, 0, 102, 153),
                /* 56 */ new Channel(byte.MaxValue, 0, 102, 204),          new Channel(byte.MaxValue, 0, 102, byte.MaxValue),          new Channel(byte.MaxValue, 0, 153, 0),          new Channel(byte.MaxValue, 0, 153, 51),
                /* 60 */ new Channel(byte.MaxValue, 0, 153, 102),          new Channel(byte.MaxValue, 0, 153, 153),          new Channel(byte.MaxValue, 0, 153, 204),          new Channel(byte.MaxValue, 0, 153, byte.MaxValue),
                /* 64 */ new Channel(byte.MaxValue, 0, 204, 0),          new Channel(byte.MaxValue, 0, 204, 51),          new Channel(byte.MaxValue, 0, 204, 102),          new Channel(byte.MaxValue, 0, 204, 153),
                /* 68 */ new Channel(byte.MaxValue, 0, 204, 204),          new Channel(byte.MaxValue, 0, 204, byte.MaxValue),          new Channel(byte.MaxValue, 0, byte.MaxValue, 0),          new Channel(byte.MaxValue, 0, byte.MaxValue, 51),
                /* 72 */ new Channel(byte.MaxValue, 0, byte.MaxValue, 102),          new Channel(byte.MaxValue, 0, byte.MaxValue, 153),          new Channel(byte.MaxValue, 0, byte.MaxValue, 204),          new Channel(byte.MaxValue, 0, byte.MaxValue, byte.MaxValue),

                /* 76 */ new Channel(byte.MaxValue, 51, 0, 0),          new Channel(byte.MaxValue, 51, 0, 51),          new Channel(byte.MaxValue, 51, 0, 102),          new Channel(byte.MaxValue, 51, 0, 153),
                /* 80 */ new Channel(byte.MaxValue, 51, 0, 204),          new Channel(byte.MaxValue, 51, 0, byte.MaxValue),          new Channel(byte.MaxValue, 51, 51, 0),          new Channel(byte.MaxValue, 51, 51, 51),
                /* 84 */ new Channel(byte.MaxValue, 51, 51, 102),          new Channel(byte.MaxValue, 51, 51, 153),          new Channel(byte.MaxValue, 51, 51, 204),          new Channel(byte.MaxValue, 51, 51, byte.MaxValue),
                /* 88 */ new Channel(byte.MaxValue, 51, 102, 0),          new Channel(byte.MaxValue, 51, 102, 51),          new Channel(byte.MaxValue, 51, 102, 102),          new Channel(byte.MaxValue, 51, 102, 153),
                /* 92 */ new Channel(byte.MaxValue, 51, 102, 204),          new Channel(byte.MaxValue, 51, 102, byte.MaxValue),          new Channel(byte.MaxValue, 51, 153, 0),          new Channel(byte.MaxValue, 51, 153, 51),
                /* 96 */ new Channel(byte.MaxValue, 51, 153, 102),          new Channel(byte.MaxValue, 51, 153, 153),          new Channel(byte.MaxValue, 51, 153, 204),          new Channel(byte.MaxValue, 51, 153, byte.MaxValue),
                /* 100 */ new Channel(byte.MaxValue, 51, 204, 0),          new Channel(byte.MaxValue, 51, 204, 51),          new Channel(byte.MaxValue, 51, 204, 102),          new Channel(byte.MaxValue, 51, 204, 153),
                /* 104 */ new Channel(byte.MaxValue, 51, 204, 204),          new Channel(byte.MaxValue, 51, 204, byte.MaxValue),          new Channel(byte.MaxValue, 51, byte.MaxValue, 0),          new Channel(byte.MaxValue, 51, byte.MaxValue, 51),
                /* 108 */ new Channel(byte.MaxValue, 51, byte.MaxValue, 102),          new Channel(byte.MaxValue, 51, byte.MaxValue, 153),          new Channel(byte.MaxValue, 51, byte.MaxValue, 204),          new Channel(byte.MaxValue, 51, byte.MaxValue, byte.MaxValue),

                /* 112 */ new Channel(byte.MaxValue, 102, 0, 0),          new Channel(byte.MaxValue, 102, 0, 51),          new Channel(byte.MaxValue, 102, 0, 102),          new Channel(byte.MaxValue, 102, 0, 153),
                /* 116 */ new Channel(byte.MaxValue, 102, 0, 204),          new Channel(byte.MaxValue, 102, 0, byte.MaxValue),          new Channel(byte.MaxValue, 102, 51, 0),          new Channel(byte.MaxValue, 102, 51, 51),
                /* 120 */ new Channel(byte.MaxValue, 102, 51, 102),          new Channel(byte.MaxValue, 102, 51, 153),          new Channel(byte.MaxValue, 102, 51, 204),          new Channel(byte.MaxValue, 102, 51, byte.MaxValue),
                /* 124 */ new Channel(byte.MaxValue, 102, 102, 0),          new Channel(byte.MaxValue, 102, 102, 51),          new Channel(byte.MaxValue, 102, 102, 102),          new Channel(byte.MaxValue, 102, 102, 153),
                /* 128 */ new Channel(byte.MaxValue, 102, 102, 204),          new Channel(byte.MaxValue, 102, 102, byte.MaxValue),          new Channel(byte.MaxValue, 102, 153, 0),          new Channel(byte.MaxValue, 102, 153, 51),
                /* 132 */ new Channel(byte.MaxValue, 102, 153, 102),          new Channel(byte.MaxValue, 102, 153, 153),          new Channel(byte.MaxValue, 102, 153, 204),          new Channel(byte.MaxValue, 102, 153, byte.MaxValue),
                /* 136 */ new Channel(byte.MaxValue, 102, 204, 0),          new Channel(byte.MaxValue, 102, 204, 51),          new Channel(byte.MaxValue, 102, 204, 102),          new Channel(byte.MaxValue, 102, 204, 153),
                /* 140 */ new Channel(byte.MaxValue, 102, 204, 204),          new Channel(byte.MaxValue, 102, 204, byte.MaxValue),          new Channel(byte.MaxValue, 102, byte.MaxValue, 0),          new Channel(byte.MaxValue, 102, byte.MaxValue, 51),
                /* 144 */ new Channel(byte.MaxValue, 102, byte.MaxValue, 102),          new Channel(byte.MaxValue, 102, byte.MaxValue, 153),          new Channel(byte.MaxValue, 102, byte.MaxValue, 204),          new Channel(byte.MaxValue, 102, byte.MaxValue, byte.MaxValue),

                /* 148 */ new Channel(byte.MaxValue, 153, 0, 0),          new Channel(byte.MaxValue, 153, 0, 51),          new Channel(byte.MaxValue, 153, 0, 102),          new Channel(byte.MaxValue, 153, 0, 153),
                /* 152 */ new Channel(byte.MaxValue, 153, 0, 204),          new Channel(byte.MaxValue, 153, 0, byte.MaxValue),          new Channel(byte.MaxValue, 153, 51, 0),          new Channel(byte.MaxValue, 153, 51, 51),
                /* 156 */ new Channel(byte.MaxValue, 153, 51, 102),          new Channel(byte.MaxValue, 153, 51, 153),          new Channel(byte.MaxValue, 153, 51, 204),          new Channel(byte.MaxValue, 153, 51, byte.MaxValue),
                /* 160 */ new Channel(byte.MaxValue, 153, 102, 0),          new Channel(byte.MaxValue, 153, 102, 51),          new Channel(byte.MaxValue, 153, 102, 102),          new Channel(byte.MaxValue, 153, 102, 153),
                /* 164 */ new Channel(byte.MaxValue, 153, 102, 204),          new Channel(byte.MaxValue, 153, 102, byte.MaxValue),          new Channel(byte.MaxValue, 153, 153, 0),          new Channel(byte.MaxValue, 153, 153, 51),
                /* 168 */ new Channel(byte.MaxValue, 153, 153, 102),          new Channel(byte.MaxValue, 153, 153, 153),          new Channel(byte.MaxValue, 153, 153, 204),          new Channel(byte.MaxValue, 153, 153, byte.MaxValue),
                /* 172 */ new Channel(byte.MaxValue, 153, 204, 0),          new Channel(byte.MaxValue, 153, 204, 51),          new Channel(byte.MaxValue, 153, 204, 102),          new Channel(byte.MaxValue, 153, 204, 153),
                /* 176 */ new Channel(byte.MaxValue, 153, 204, 204),          new Channel(byte.MaxValue, 153, 204, byte.MaxValue),          new Channel(byte.MaxValue, 153, byte.MaxValue, 0),          new Channel(byte.MaxValue, 153, byte.MaxValue, 51),
                /* 180 */ new Channel(byte.MaxValue, 153, byte.MaxValue, 102),          new Channel(byte.MaxValue, 153, byte.MaxValue, 153),          new Channel(byte.MaxValue, 153, byte.MaxValue, 204),          new Channel(byte.MaxValue, 153, byte.MaxValue, byte.MaxValue),

                /* 184 */ new Channel(byte.MaxValue, 204, 0, 0),          new Channel(byte.MaxValue, 204, 0, 51),          new Channel(byte.MaxValue, 204, 0, 102),          new Channel(byte.MaxValue, 204, 0, 153),
                /* 188 */ new Channel(byte.MaxValue, 204, 0, 204),          new Channel(byte.MaxValue, 204, 0, byte.MaxValue),          new Channel(byte.MaxValue, 204, 51, 0),          new Channel(byte.MaxValue, 204, 51, 51),
                /* 192 */ new Channel(byte.MaxValue, 204, 51, 102),          new Channel(byte.MaxValue, 204, 51, 153),          new Channel(byte.MaxValue, 204, 51, 204),          new Channel(byte.MaxValue, 204, 51, byte.MaxValue),
                /* 196 */ new Channel(byte.MaxValue, 204, 102, 0),          new Channel(byte.MaxValue, 204, 102, 51),          new Channel(byte.MaxValue, 204, 102, 102),          new Channel(byte.MaxValue, 204, 102, 153),
                /* 200 */ new Channel(byte.MaxValue, 204, 102, 204),          new Channel(byte.MaxValue, 204, 102, byte.MaxValue),          new Channel(byte.MaxValue, 204, 153, 0),          new Channel(byte.MaxValue, 204, 153, 51),
                /* 204 */ new Channel(byte.MaxValue, 204, 153, 102),          new Channel(byte.MaxValue, 204, 153, 153),          new Channel(byte.MaxValue, 204, 153, 204),          new Channel(byte.MaxValue, 204, 153, byte.MaxValue),
                /* 208 */ new Channel(byte.MaxValue, 204, 204, 0),          new Channel(byte.MaxValue, 204, 204, 51),          new Channel(byte.MaxValue, 204, 204, 102),          new Channel(byte.MaxValue, 204, 204, 153),
                /* 212 */ new Channel(byte.MaxValue, 204, 204, 204),          new Channel(byte.MaxValue, 204, 204, byte.MaxValue),          new Channel(byte.MaxValue, 204, byte.MaxValue, 0),          new Channel(byte.MaxValue, 204, byte.MaxValue, 51),
                /* 216 */ new Channel(byte.MaxValue, 204, byte.MaxValue, 102),          new Channel(byte.MaxValue, 204, byte.MaxValue, 153),          new Channel(byte.MaxValue, 204, byte.MaxValue, 204),          new Channel(byte.MaxValue, 204, byte.MaxValue, byte.MaxValue),

                /* 220 */ new Channel(byte.MaxValue, byte.MaxValue, 0, 0),          new Channel(byte.MaxValue, byte.MaxValue, 0, 51),          new Channel(byte.MaxValue, byte.MaxValue, 0, 102),          new Channel(byte.MaxValue, byte.MaxValue, 0, 153),
                /* 224 */ new Channel(byte.MaxValue, byte.MaxValue, 0, 204),          new Channel(byte.MaxValue, byte.MaxValue, 0, byte.MaxValue),          new Channel(byte.MaxValue, byte.MaxValue, 51, 0),          new Channel(byte.MaxValue, byte.MaxValue, 51, 51),
                /* 228 */ new Channel(byte.MaxValue, byte.MaxValue, 51, 102),          new Channel(byte.MaxValue, byte.MaxValue, 51, 153),          new Channel(byte.MaxValue, byte.MaxValue, 51, 204),          new Channel(byte.MaxValue, byte.MaxValue, 51, byte.MaxValue),
                /* 232 */ new Channel(byte.MaxValue, byte.MaxValue, 102, 0),          new Channel(byte.MaxValue, byte.MaxValue, 102, 51),          new Channel(byte.MaxValue, byte.MaxValue, 102, 102),          new Channel(byte.MaxValue, byte.MaxValue, 102, 153),
                /* 236 */ new Channel(byte.MaxValue, byte.MaxValue, 102, 204),          new Channel(byte.MaxValue, byte.MaxValue, 102, byte.MaxValue),          new Channel(byte.MaxValue, byte.MaxValue, 153, 0),          new Channel(byte.MaxValue, byte.MaxValue, 153, 51),
                /* 240 */ new Channel(byte.MaxValue, byte.MaxValue, 153, 102),          new Channel(byte.MaxValue, byte.MaxValue, 153, 153),          new Channel(byte.MaxValue, byte.MaxValue, 153, 204),          new Channel(byte.MaxValue, byte.MaxValue, 153, byte.MaxValue),
                /* 244 */ new Channel(byte.MaxValue, byte.MaxValue, 204, 0),          new Channel(byte.MaxValue, byte.MaxValue, 204, 51),          new Channel(byte.MaxValue, byte.MaxValue, 204, 102),          new Channel(byte.MaxValue, byte.MaxValue, 204, 153),
                /* 248 */ new Channel(byte.MaxValue, byte.MaxValue, 204, 204),          new Channel(byte.MaxValue, byte.MaxValue, 204, byte.MaxValue),          new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0),          new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, 51),
                /* 252 */ new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, 102),          new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, 153),          new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, 204),          new Channel(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
                                  });
        // Entry 40 repeats entry 0 and entry 255 repeats entry 15, so those values sit at two
        // indices each; the whole table is built again on every call.
        return palette;
    }
}
