/*
 * Reads and writes a red-eye correction effect as an Int32 area count followed by that many
 * rectangles through RectangleIO.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class RedEyeCorrectionSerializer
{
    public static EmfPlusRedEyeCorrectionEffect ReadRedEyeCorrection(BinaryReader reader)
    {
        EmfPlusRedEyeCorrectionEffect currentEffect = new EmfPlusRedEyeCorrectionEffect();
        currentEffect.NumberOfAreas = reader.ReadInt32();
        if (currentEffect.NumberOfAreas < 0)
        {
            throw new InvalidDataException("The number of red-eye correction areas is negative.");
        }

        Stream stream = reader.BaseStream;
        // On seekable streams this rejects a count larger than the bytes left. It compares areas
        // with bytes, so it is only a coarse bound: 10 areas with 8 bytes left throws, but with 50
        // bytes left it passes. Non-seekable streams skip the check.
        if (stream.CanSeek && currentEffect.NumberOfAreas > stream.Length - stream.Position)
        {
            throw new EndOfStreamException("The number of red-eye correction areas exceeds the remaining data.");
        }

        currentEffect.Areas = RectangleIO.ReadRectangles(currentEffect.NumberOfAreas, reader);
        return currentEffect;
    }

    public static void WriteRedEyeCorrection(EmfPlusRedEyeCorrectionEffect currentEffect, BinaryWriter writer)
    {
        // The count comes from Areas.Length, not NumberOfAreas, so it always matches the
        // rectangles that follow.
        writer.Write(currentEffect.Areas.Length);
        RectangleIO.WriteRectangles(writer, currentEffect.Areas);
    }
}
