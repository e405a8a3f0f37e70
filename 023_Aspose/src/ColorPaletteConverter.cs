/*
 * Converts palettes between System.Drawing's ColorPalette and ColorPalette2 in both directions,
 * copying each entry's ARGB components and OR-ing flag bits. GrayScale and Halftone map to bits 2
 * and 4 both ways, and HasAlpha maps to bit 1 toward ColorPalette. A null palette or null entry
 * array yields null.
 */
using System.Drawing;
using System.Drawing.Imaging;

internal static class ColorPaletteConverter

{

    public static ColorPalette ToColorPalette(ColorPalette2 palette)

    {

        if (palette == null || palette.d() == null)

        {

            return null;

        }

        // There is one entry per source channel, so a zero-length array gives an empty palette
        // rather than null.
        ColorPalette val = new ColorPalette(palette.d().Length);

        for (int i = 0; i < palette.d().Length; i++)

        {

            val.Entries[i] = Color.FromArgb(palette.d()[i].mne());

        }

        // The flag tests are independent: a palette with GrayScale and Halftone gains bits 2 and
        // 4, adding 6 to Flags.
        if ((palette.mdt() & PaletteFlags.HasAlpha) == PaletteFlags.HasAlpha)

        {

            val.d(val.Flags | 1);

        }

        if ((palette.mdt() & PaletteFlags.GrayScale) == PaletteFlags.GrayScale)

        {

            val.d(val.Flags | 2);

        }

        if ((palette.mdt() & PaletteFlags.Halftone) == PaletteFlags.Halftone)

        {

            val.d(val.Flags | 4);

        }

        return val;

    }

    public static ColorPalette2 ToPaletteData(ColorPalette palette)

    {

        if (palette == null || palette.Entries == null)

        {

            return null;

        }

        ColorPalette2 obj = new ColorPalette2();

        obj.d(new Channel[palette.Entries.Length]);

        ColorPalette2 val = obj;

        for (int i = 0; i < palette.Entries.Length; i++)

        {

            Color val2 = palette.Entries[i];

            // Channel takes alpha first, then red, green and blue.
            val.d()[i] = new Channel(val2.A, val2.R, val2.G, val2.B);

        }

        if (palette.d())

        {

            val.d(val.mdt() | PaletteFlags.HasAlpha);

        }

        if ((palette.Flags & 2) == 2)

        {

            val.d(val.mdt() | PaletteFlags.GrayScale);

        }

        if ((palette.Flags & 4) == 4)

        {

            val.d(val.mdt() | PaletteFlags.Halftone);

        }

        return val;

    }

}
