/*
 * Reads and writes a blend-colors record: a 32-bit count, then count float positions, then count
 * 32-bit ARGB colors.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;


    internal static class EmfPlusBlendColorsSerializer
{
    public static EmfPlusBlendColors Read(BinaryReader reader)
    {
        EmfPlusBlendColors result = new EmfPlusBlendColors();
        int count = reader.ReadInt32();
        // Each entry takes 8 bytes, 4 for the position and 4 for the color, so 40 remaining bytes
        // allow at most 5 entries. On non-seekable streams only a negative count is rejected.
        if (count < 0 || (reader.BaseStream.CanSeek && count > (reader.BaseStream.Length - reader.BaseStream.Position) / 8))
            throw new InvalidDataException("Blend color count exceeds the available data.");
        result.BlendPositions = BinaryHelpers.ReadFloatArray(count, reader);
        result.BlendArgb32Colors = Int32IO.ReadIntArray(count, reader);
        return result;
    }

    public static void Write(EmfPlusBlendColors blendColors, BinaryWriter writer)
    {
        writer.Write(blendColors.BlendPositions.Length);
        BinaryHelpers.WriteFloatArray(blendColors.BlendPositions, writer);
        Int32IO.WriteIntArray(blendColors.BlendArgb32Colors, writer);
    }
}
