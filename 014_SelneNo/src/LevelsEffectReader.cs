/*
 * Reads a levels effect as three 32-bit integers in the order highlight, mid tone, shadow, with no
 * range checks.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class LevelsEffectReader
{
    public static EmfPlusLevelsEffect ReadLevelsEffect(BinaryReader reader)
    {
        EmfPlusLevelsEffect levelsEffect = new EmfPlusLevelsEffect();

        levelsEffect.Highlight = reader.ReadInt32();
        levelsEffect.MidTone = reader.ReadInt32();
        levelsEffect.Shadow = reader.ReadInt32();

        return levelsEffect;
    }
}
