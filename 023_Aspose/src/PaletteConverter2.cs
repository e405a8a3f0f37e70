/*
 * Converts palettes between System.Drawing ColorPalette and PaletteData, copying each entry's
 * colour and carrying gray-scale and halftone as flag bits 2 and 4 both ways, with alpha taken
 * from bmpPalette.d() one way and written as bit 1 the other.
 */
using System;

#nullable disable

internal static class PaletteConverter2
{
    public static PaletteData FromColorPalette(System.Drawing.Imaging.ColorPalette bmpPalette)
    {
        // A null palette or entry array yields null rather than an empty palette.
        if (bmpPalette == null || bmpPalette.Entries == null)
        {
            return null;
        }
        PaletteData palette = new PaletteData();
        palette.d(new ArgbColor2[bmpPalette.Entries.Length]);

        PaletteData p = palette;
        for (int i = 0; i < bmpPalette.Entries.Length; i++)
        {
            var color = bmpPalette.Entries[i];
            p.d()[i] = new ArgbColor2(color.A, color.R, color.G, color.B);
        }
        if (bmpPalette.d())
        {
            p.d(p.igw() | PaletteFlags.HasAlpha);
        }
        // Each flag is tested on its own and ORed in, so a palette marked both gray-scale and
        // halftone keeps both.
        if ((bmpPalette.Flags & 2) == 2)
        {
            p.d(p.igw() | PaletteFlags.GrayScale);
        }
        if ((bmpPalette.Flags & 4) == 4)
        {
            p.d(p.igw() | PaletteFlags.Halftone);
        }
        return p;
    }

    public static System.Drawing.Imaging.ColorPalette ToColorPalette(PaletteData palette)
    {
        if (palette == null || palette.d() == null)
        {
            return null;
        }
        // The new palette has the same entry count, so indexes match one to one.
        System.Drawing.Imaging.ColorPalette bmpPalette = new System.Drawing.Imaging.ColorPalette(palette.d().Length);

        for (int i = 0; i < palette.d().Length; i++)
        {
            bmpPalette.Entries[i] = System.Drawing.Color.FromArgb(palette.d()[i].lqq());
        }
        if ((palette.igw() & PaletteFlags.HasAlpha) == PaletteFlags.HasAlpha)
        {
            bmpPalette.d(bmpPalette.Flags | 1);
        }
        if ((palette.igw() & PaletteFlags.GrayScale) == PaletteFlags.GrayScale)
        {
            bmpPalette.d(bmpPalette.Flags | 2);
        }
        if ((palette.igw() & PaletteFlags.Halftone) == PaletteFlags.Halftone)
        {
            bmpPalette.d(bmpPalette.Flags | 4);
        }
        return bmpPalette;
    }
}
