/*
 * Colour palette exposed as getter and setter overloads of Palette.
 */
using Aspose.PSD;

internal interface IPaletteHolder {
    IColorPalette Palette();
    void Palette(IColorPalette palette);
}
