using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
///     Reads the EMF+ color balance effect.
/// </summary>
internal sealed class ColorBalanceReader
{
    /// <summary>
    ///     Creates the effect object
    /// </summary>
    /// <param name="reader">binary reader with effect parameters</param>
    /// <returns>Returns the effect instance</returns>
    public static EmfPlusColorBalanceEffect ReadColorBalance(BinaryReader reader)
    {
        // Reads three little-endian 32-bit integers in this order, 12 bytes in all.
        // EndOfStreamException is thrown if fewer remain.
        var effect = new EmfPlusColorBalanceEffect();
        effect.CyanRed = reader.ReadInt32();
        effect.MagentaGreen = reader.ReadInt32();
        effect.YellowBlue = reader.ReadInt32();
        return effect;
    }
}
