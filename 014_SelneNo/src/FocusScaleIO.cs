using SelneNo.FileFormats.Emf.EmfPlus.Objects;

using System.IO;

internal static class FocusScaleIO
{
    /// <summary>
    /// Reads an <see cref="EmfPlusFocusScaleData"/> from specified stream.
    /// </summary>
    /// <param name="reader"><see cref="BinaryReader"/></param>
    /// <returns><see cref="EmfPlusFocusScaleData"/></returns>
    public static EmfPlusFocusScaleData ReadFocusScaleData(BinaryReader reader)
    {
        // Initializers run in textual order: a 4-byte count, then X and Y as 4-byte floats, 12
        // bytes in all.
        return new EmfPlusFocusScaleData
        {
            FocusScaleCount = reader.ReadInt32(),
            FocusScaleX = reader.ReadSingle(),
            FocusScaleY = reader.ReadSingle()
        };
    }

    /// <summary>
    /// Writes an <see cref="EmfPlusFocusScaleData"/> to specified stream.
    /// </summary>
    /// <param name="obj"><see cref="EmfPlusFocusScaleData"/></param>
    /// <param name="writer"><see cref="BinaryWriter"/>.</param>
    public static void WriteFocusScaleData(EmfPlusFocusScaleData obj, BinaryWriter writer)
    {
        // Same order and sizes as ReadFocusScaleData. The float casts keep each scale at 4 bytes.
        writer.Write(obj.FocusScaleCount);
        writer.Write((float)obj.FocusScaleX);
        writer.Write((float)obj.FocusScaleY);
    }
}
