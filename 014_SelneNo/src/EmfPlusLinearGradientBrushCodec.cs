/*
 * Reads and writes the fixed layout of a linear gradient brush in this order: flags, wrap mode,
 * rectangle, start and end colors, two reserved 32-bit values, and then optional data, which is
 * handed the flags. The writer mirrors the reader field for field, so a brush that is read and
 * written back keeps the same layout.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
/// Reads and writes EMF+ linear gradient brush data.
/// </summary>
internal static class EmfPlusLinearGradientBrushCodec
{
    public static EmfPlusLinearGradientBrushData ReadLinearGradientBrush(BinaryReader reader)
    {
        EmfPlusLinearGradientBrushData brush = new EmfPlusLinearGradientBrushData
        {
            BrushDataFlags = (EmfPlusBrushDataFlags)reader.ReadInt32(),
            WrapMode = (EmfPlusWrapMode)reader.ReadInt32(),
            RectF = RectangleFIo.ReadRectangleF(reader),
            StartArgb32Color = Int32IO.ReadInt(reader),
            EndArgb32Color = Int32IO.ReadInt(reader)
        };
        // The two reserved values are read and dropped so that the stream is positioned at the
        // optional data.
        reader.ReadInt32();
        reader.ReadInt32();
        brush.OptionalData = LinearGradientBrushCodec.ReadBrushOptionalData(brush.BrushDataFlags, reader);
        return brush;
    }

    public static void WriteLinearGradientBrush(EmfPlusLinearGradientBrushData brush, BinaryWriter writer)
    {
        writer.Write((int)brush.BrushDataFlags);
        writer.Write((int)brush.WrapMode);
        RectangleFIo.WriteRectangleF(brush.RectF, writer);
        Int32IO.WriteInt(brush.StartArgb32Color, writer);
        Int32IO.WriteInt(brush.EndArgb32Color, writer);
        // Zeros fill the two reserved slots that the reader skips, so both sides stay the same
        // length.
        writer.Write(0);
        writer.Write(0);
        LinearGradientBrushCodec.WriteBrushOptionalData(brush.OptionalData, brush.BrushDataFlags, writer);
    }
}
