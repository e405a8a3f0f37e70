/*
 * Reads and writes one drawing-state header as a fixed sequence of binary fields. Fields follow
 * this order: target handle, transform, fill brush, fill pen, outline pen, font, border brush,
 * line width, text format, opacity, scale Y, scale X, mask, z-order, layer index and clip region.
 * ReadHeader and WriteHeader must keep exactly the same order and field widths, or every later
 * field is misread.
 */
using System.IO;

internal static class BinaryRecordSerializer2
{
    public static DrawingState4 ReadHeader(BinaryReader reader)
    {
        DrawingState4 result = new DrawingState4();

        result.SetTarget(PackedHandleSerializer.ReadPackedHandle(reader));

        result.SetTransform((RecordFlag)reader.ReadInt32());

        result.SetFillBrush(ValueConverter2.ToFormat(reader.ReadInt32()));

        result.SetFillPen((PenKind)reader.ReadInt32());

        result.SetOutlinePen((PenKind)reader.ReadInt32());

        result.SetFont((FontKind)reader.ReadInt32());

        result.SetBorderBrush(ValueConverter2.ToFormat(reader.ReadInt32()));

        result.SetLineWidth(reader.ReadSingle());

        result.SetTextFormat((TextFormatKind)reader.ReadInt32());

        result.SetOpacity(reader.ReadSingle());

        result.SetScaleY(reader.ReadSingle());

        result.SetScaleX(reader.ReadSingle());

        result.SetMask((MaskKind)reader.ReadInt32());

        result.SetZOrder(reader.ReadInt32());

        result.SetLayerIndex(reader.ReadInt32());

        // The clip region is read last because the block reader is given the state with every
        // earlier field already set.
        result.SetClipRegion(BlockSerializer7.ReadBlock(result, reader));

        return result;
    }

    public static void WriteHeader(DrawingState4 value, BinaryWriter writer)
    {
        PackedHandleSerializer.WritePackedHandle(value.GetTarget(), writer);

        writer.Write((int)value.GetTransform());

        // The brush value is narrowed to short before it is widened to int, so only its low 16
        // bits are kept, sign-extended; 0xFFFF is written as -1.
        writer.Write((int)(short)value.GetFillBrush());

        writer.Write((int)value.GetFillPen());

        writer.Write((int)value.GetOutlinePen());

        writer.Write((int)value.GetFont());

        writer.Write((int)(short)value.GetBorderBrush());

        writer.Write((float)value.GetLineWidth());

        writer.Write((int)value.GetTextFormat());

        writer.Write((float)value.GetOpacity());

        writer.Write((float)value.GetScaleY());

        writer.Write((float)value.GetScaleX());

        writer.Write((int)value.GetMask());

        writer.Write(value.GetZOrder());

        writer.Write(value.GetLayerIndex());

        // The clip region block goes last, matching ReadHeader, and the writer also receives the
        // whole state.
        BlockSerializer7.WriteBlock(value.GetClipRegion(), value, writer);
    }
}
