/*
 * Builds a colour lookup table effect by reading four 256-byte tables in blue, green, red, alpha
 * order from the reader's current position.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class ColorLookupTableReader
{
    public static EmfPlusColorLookupTableEffect ReadColorLookupTable(BinaryReader reader)
    {
        var effect = new EmfPlusColorLookupTableEffect();
        effect.BlueLookupTable = reader.ReadBytes(256);
        effect.GreenLookupTable = reader.ReadBytes(256);
        effect.RedLookupTable = reader.ReadBytes(256);
        effect.AlphaLookupTable = reader.ReadBytes(256);

        return effect;
    }
}
