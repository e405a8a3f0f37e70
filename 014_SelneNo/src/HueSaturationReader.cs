using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
/// Reads the EMF+ hue, saturation and lightness effect.
/// </summary>
internal sealed class HueSaturationReader
{
    /// <summary>
    /// Reads the three levels as 32-bit integers in the fixed order hue, saturation, lightness.
    /// </summary>
    public static EmfPlusHueSaturationLightnessEffect Read(BinaryReader reader)
    {
        EmfPlusHueSaturationLightnessEffect effect = new EmfPlusHueSaturationLightnessEffect();
        effect.HueLevel = reader.ReadInt32();
        effect.SaturationLevel = reader.ReadInt32();
        effect.LightnessLevel = reader.ReadInt32();
        return effect;
    }
}
