using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

/// <summary>
/// Contains methods to work with <see cref="EmfPlusBrightnessContrastEffect"/>.
/// </summary>
internal sealed class BrightnessContrastReader
{
    /// <summary>
    /// Reads raw structure data from stream and creates new instance of <see cref="EmfPlusBrightnessContrastEffect"/>.
    /// </summary>
    /// <param name="reader">Stream to read data from.</param>
    /// <returns>New instance containing data from stream. Note,
    /// that after execution stream position will be changed.</returns>
    public static EmfPlusBrightnessContrastEffect ReadBrightnessContrast(System.IO.BinaryReader reader)
    {
        return new EmfPlusBrightnessContrastEffect
        {
            BrightnessLevel = reader.ReadInt32(),
            ContrastLevel = reader.ReadInt32()
        };
    }
}
