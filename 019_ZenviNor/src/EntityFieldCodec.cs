/*
 * Reads and writes the fixed fields of a DrawingEntityData record: a layer, two points and two
 * 16-bit version values. The record also holds either a 16-bit handle count or an attached style
 * block. The reader picks the variant from the record's offset and block, while the writer picks
 * it from whether the entity has a style, so both must keep the same field order.
 */
using System;

internal sealed class EntityFieldCodec : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        var entity = element as DrawingEntityData;
        if (entity == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);

        // There is no style when the offset equals the block's high byte plus 3; for example,
        // block 0x0500 gives 5 + 3 = 8.
        bool hasStyle = !(record.GetOffset() == ((short)record.GetBlock() >> 8) + 3);
        entity.SetLayer((ColorIndex)reader.ReadInt32());
        entity.SetStartPoint(reader.ReadPoint());
        if (!hasStyle)
            entity.SetHandleCount(reader.ReadInt16());
        entity.SetMajorVersion(reader.ReadInt16());
        entity.SetMinorVersion(reader.ReadInt16());
        entity.SetEndPoint(reader.ReadPoint());
        if (hasStyle)
        {
            entity.SetStyle(new StreamBundle());
            CommonSerializer.ReadBitmapInfo(entity.GetStyle(), reader, (ChunkFlags)2, record.GetOffset());
        }
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        var entity = element as DrawingEntityData;
        if (entity == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);

        writer.WriteInt32((int)entity.GetLayer());
        writer.WritePointYX(entity.GetStartPoint());
        if (entity.GetStyle() == null)
            writer.WriteInt16((short)entity.GetHandleCount());
        writer.WriteInt16(entity.GetMajorVersion());
        writer.WriteInt16(entity.GetMinorVersion());
        writer.WritePointYX(entity.GetEndPoint());
        if (entity.GetStyle() != null)
            CommonSerializer.WriteBitmapInfo(entity.GetStyle(), writer);
    }
}
