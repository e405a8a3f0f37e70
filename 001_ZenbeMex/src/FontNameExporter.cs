/*
 * Writes a font's alternate name as an attribute, cut off before the first occurrence of a
 * looked-up marker. Nothing is written when StringHelper.IsValid rejects the name.
 */
using System;

internal static class FontNameExporter
{
    internal static void ExportAltName(ZenbeMex.Fonts.FontInfo font, ElementWriter3 writer, ZenbeMex.SaveFormat format)
    {
        if (StringHelper.IsValid(font.AltName))
        {
            string altName = font.AltName;

            // Both Contains and IndexOf compare ordinally. If the marker comes first, the written
            // name is empty.
            if (altName.Contains(StringTable2.Lookup(-2076746645)))
                altName = altName.Substring(0, altName.IndexOf(StringTable2.Lookup(-2076746645), StringComparison.Ordinal));

            writer.WriteAttribute(StringTable2.Lookup(-2076265350), altName);
        }
    }
}
