/*
 * Reads three consecutive 32-bit integers from the reader's current position as highlight,
 * mid-tone and shadow, in that order, into a new levels effect.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class LevelsEffectReader
{
    public static EmfPlusLevelsEffect ReadLevelsEffect(BinaryReader reader)
    {
        return new EmfPlusLevelsEffect
        {
            Highlight = reader.ReadInt32(),
            MidTone = reader.ReadInt32(),
            Shadow = reader.ReadInt32()
        };
    }
}
