/*
 * Accessor pair: Palette() returns an IColorPalette, and Palette(palette) takes one.
 */
using Aspose.PSD;

internal interface IPaletteHolder
{
    IColorPalette Palette();

    void Palette(IColorPalette palette);
}
