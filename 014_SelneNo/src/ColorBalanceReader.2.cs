/// <summary>
/// Builds an EMF+ color balance effect from three little-endian 32-bit integers, read in cyan-red,
/// magenta-green, yellow-blue order.
/// </summary>
internal sealed class ColorBalanceReader
{
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusColorBalanceEffect ReadColorBalance(System.IO.BinaryReader reader)
    {
        return new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusColorBalanceEffect()
        {
            CyanRed = reader.ReadInt32(),
            MagentaGreen = reader.ReadInt32(),
            YellowBlue = reader.ReadInt32(),
        };
    }
}
