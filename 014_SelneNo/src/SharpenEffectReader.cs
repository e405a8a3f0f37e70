/*
 * Reads a sharpen effect as two consecutive singles, Radius then Amount, which is eight bytes.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal sealed class SharpenEffectReader
{
    public SharpenEffectReader()
    {
    }

    public static EmfPlusSharpenEffect ReadSharpenEffect(BinaryReader reader)
    {
        return new EmfPlusSharpenEffect()
        {
            Radius = reader.ReadSingle(),
            Amount = reader.ReadSingle()
        };
    }
}
