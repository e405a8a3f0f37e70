/// <summary>
/// Writes a path record in order: its header, version, flags and point count, then the points, then
/// one byte per point type, then any padding bytes, but only when padding is present and non-empty.
/// Flag bit 11 selects relative points and run-based point types. Otherwise, bit 14 selects
/// compressed points, and with neither bit set the points are written as PenRecord entries. The
/// points and point types are cast to the array types these bits imply, so a mismatch throws.
/// </summary>
internal sealed class TableRecordWriter : ComponentSerializer
{
    public TableRecordWriter()
    {
    }

    internal override void WriteBody(RecordBase record, System.IO.BinaryWriter writer)
    {
        var path = (PathHandle)record;
        HeaderWriter2.Write(((Descriptor)path).GetHeader(), writer);
        writer.Write(path.GetVersion());
        writer.Write((short)path.GetFlags());
        writer.Write(path.GetPointCount());
        if (EmfPlusConverter.IsBitSet((short)path.GetFlags(), 11))
        {
            HeaderWriter2.Write((RelativePointRecord[])path.GetPoints(), writer);
        }
        else if (EmfPlusConverter.IsBitSet((short)path.GetFlags(), 14))
        {
            HeaderWriter2.Write((CompressedPointRecord[])path.GetPoints(), writer);
        }
        else
        {
            HeaderWriter2.Write((PenRecord[])path.GetPoints(), writer);
        }

        if (EmfPlusConverter.IsBitSet((short)path.GetFlags(), 11))
        {
            for (int i = 0; i < path.GetPointTypes().Length; i++)
            {
                var pointType = (PointTypeRunRecord)path.GetPointTypes()[i];
                writer.Write((byte)pointType.GetValue());
            }
        }
        else
        {
            for (int i = 0; i < path.GetPointTypes().Length; i++)
            {
                var pointType = (PathPointTypeRecord)path.GetPointTypes()[i];
                writer.Write((byte)pointType.GetValue());
            }
        }

        if (path.GetPadding() != null && path.GetPadding().Length != 0)
        {
            writer.Write(path.GetPadding());
        }
    }
}
