/// <summary>
/// Fills a TransformState2 from the active stream in a fixed order: X through bivk, then Y as an
/// unsigned 16-bit value divided by 100 (1250 becomes 12.5), then rotation, then the transform.
/// Write also skips two bytes before the transform. WriteWithHeader reads the same fields without
/// that gap, and only for type 1. WriteWithTag stores the state under item in the buffer's zjf
/// table.
/// </summary>
internal sealed class CdrOutlineReader : CmxRecordReader2, IRecordWriter<TransformState2>
{
    public void Write(NestedStreamContext reader, TransformState2 data)
    {
        data.SetPositionX(reader.GetActiveWriter().bivk());
        data.SetPositionY(reader.GetActiveWriter().ReadUInt16() / 100.0f);
        data.SetRotation(reader.GetActiveWriter().bivi());
        reader.GetActiveStream().Seek(2, System.IO.SeekOrigin.Current);
        data.SetTransform(reader.GetActiveWriter().bivm());
    }

    public void WriteWithHeader(NestedStreamContext reader, TransformState2 data, byte type, int size)
    {
        if (type == 1)
        {
            data.SetPositionX(reader.GetActiveWriter().bivk());
            data.SetPositionY(reader.GetActiveWriter().ReadUInt16() / 100.0f);
            data.SetRotation(reader.GetActiveWriter().bivi());
            data.SetTransform(reader.GetActiveWriter().bivm());
        }
    }

    public void WriteWithTag(NestedStreamContext reader, TransformState2 data, ushort item)
    {
        reader.GetBuffer().zjf()[item] = data;
    }
}
