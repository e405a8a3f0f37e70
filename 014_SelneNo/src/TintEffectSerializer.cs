/*
 * Reads and writes a tint effect as two 32-bit integers, hue first and then amount. Both methods
 * must keep this order for the data to round-trip.
 */
using System.IO;

using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class TintEffectSerializer
{
    public static EmfPlusTintEffect ReadTintEffect(BinaryReader reader)
    {
        EmfPlusTintEffect effect = new EmfPlusTintEffect();
        effect.Hue = reader.ReadInt32();
        effect.Amount = reader.ReadInt32();
        return effect;
    }

    public static void WriteTintEffect(EmfPlusTintEffect effect, BinaryWriter bw)
    {
        bw.Write(effect.Hue);
        bw.Write(effect.Amount);
    }
}
