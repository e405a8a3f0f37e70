/*
 * Reads and writes a CadFormatRecord in one fixed order: the packed target handle, the outline as
 * a 32-bit int, then a fill payload whose codec depends on the outline. Outline 0 uses RecordCodec
 * and outline 1 uses TupleSerialization. For any other outline, reading leaves the fill null and
 * writing emits nothing after the outline.
 */
using System.IO;
internal static class EntitySerializer2
{
    public static CadFormatRecord ReadEntity(BinaryReader reader)
    {
        CadFormatRecord record = new CadFormatRecord();
        record.SetTarget(PackedHandleSerializer.ReadPackedHandle(reader));
        record.SetOutline((OutlineShape)reader.ReadInt32());
        FillTransform fill = null;
        switch (record.GetOutline())
        {
            case (OutlineShape)0:
                fill = RecordCodec.ReadRecord(reader);
                break;
            case (OutlineShape)1:
                fill = TupleSerialization.ReadRecord(reader);
                break;
        }
        record.SetFill(fill);
        return record;
    }

    /// <summary>
    /// The fill is cast with as, so a fill of the wrong type for its outline reaches the codec as
    /// null.
    /// </summary>
    public static void WriteEntity(CadFormatRecord record, BinaryWriter writer)
    {
        PackedHandleSerializer.WritePackedHandle(record.GetTarget(), writer);
        writer.Write((int)record.GetOutline());
        switch (record.GetOutline())
        {
            case (OutlineShape)0:
                RecordCodec.WriteRecord((object)record.GetFill() as TextElement, writer);
                break;
            case (OutlineShape)1:
            {
                ShapeState4 state = record.GetFill() as ShapeState4;
                TupleSerialization.WriteRecord(state, writer);
                break;
            }
        }
    }
}
