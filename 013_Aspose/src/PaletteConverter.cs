/*
 * Translates palettes both ways between an ElementGroup of ColorRecord3 items and an
 * Aspose.Drawing ColorPalette, copying entries index by index and mapping the HasAlpha, GrayScale
 * and Halftone owner bits to flag values 1, 2 and 4. Each direction returns null when its input or
 * the input's entry array is null.
 */
using Aspose.Drawing;
using Aspose.Drawing.Imaging;

internal static class PaletteConverter
{
    public static ColorPalette ConvertToColorPalette(ElementGroup inputColorPalette)
    {
        if (inputColorPalette == null || inputColorPalette.GetItems() == null)
        {
            return null;
        }
        // The palette is sized to the item count up front, so entry i lines up with item i in the
        // loop below.
        ColorPalette apiColorPalette = new ColorPalette(inputColorPalette.GetItems().Length);

        for (int i = 0; i < inputColorPalette.GetItems().Length; i++)
        {
            apiColorPalette.Entries[i] = Color.FromArgb(inputColorPalette.GetItems()[i].lak());
        }

        // Each owner bit is tested on its own and ORed into the current Flags, so several can be
        // set together; HasAlpha plus GrayScale yields 3.
        if ((inputColorPalette.GetOwner() & ElementOwner.HasAlpha) == ElementOwner.HasAlpha)
        {
            apiColorPalette.d(apiColorPalette.Flags | 1);
        }

        if ((inputColorPalette.GetOwner() & ElementOwner.GrayScale) == ElementOwner.GrayScale)
        {
            apiColorPalette.d(apiColorPalette.Flags | 2);
        }

        if ((inputColorPalette.GetOwner() & ElementOwner.Halftone) == ElementOwner.Halftone)
        {
            apiColorPalette.d(apiColorPalette.Flags | 4);
        }

        return apiColorPalette;
    }

    public static ElementGroup ConvertToPaletteData(ColorPalette inputColorPalette)
    {
        if (inputColorPalette == null || inputColorPalette.Entries == null)
        {
            return null;
        }
        ElementGroup compoundColorPalette = new ElementGroup();
        compoundColorPalette.SetItems(new ColorRecord3[inputColorPalette.Entries.Length]);

        for (int i = 0; i < inputColorPalette.Entries.Length; i++)
        {
            Color convertedColor = inputColorPalette.Entries[i];
            compoundColorPalette.GetItems()[i] = new ColorRecord3(convertedColor.A, convertedColor.R, convertedColor.G, convertedColor.B);
        }

        // The alpha bit comes from d() rather than from Flags bit 1, while grayscale and halftone
        // read bits 2 and 4 directly.
        if (inputColorPalette.d())
        {
            compoundColorPalette.SetOwner(compoundColorPalette.GetOwner() | ElementOwner.HasAlpha);
        }

        if ((inputColorPalette.Flags & 2) == 2)
        {
            compoundColorPalette.SetOwner(compoundColorPalette.GetOwner() | ElementOwner.GrayScale);
        }

        if ((inputColorPalette.Flags & 4) == 4)
        {
            compoundColorPalette.SetOwner(compoundColorPalette.GetOwner() | ElementOwner.Halftone);
        }
        return compoundColorPalette;
    }
}
