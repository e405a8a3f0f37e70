/*
 * Builds a hue, saturation and lightness effect from three consecutive 32-bit integers read in
 * that order, consuming 12 bytes.
 */
using global::System.IO;
using global::SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class EmfPlusEffectReader
{
    public static EmfPlusHueSaturationLightnessEffect ReadHueSaturationLightness(BinaryReader br)
    {
        return new EmfPlusHueSaturationLightnessEffect()
        {
            HueLevel = br.ReadInt32(),
            SaturationLevel = br.ReadInt32(),
            LightnessLevel = br.ReadInt32()
        };
    }
}
