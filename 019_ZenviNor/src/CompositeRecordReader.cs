/// <summary>
/// Replaces the incoming frame with a ComponentRecord built from it, filling a GridBox key, then a
/// 32-bit version, then a pen array whose reading depends on that version.
/// </summary>
internal sealed class CompositeRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey frame, System.IO.Stream stream)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        ComponentRecord record = new ComponentRecord(frame);
        record.SetKey((GridBox)new QuadIntReader().ReadEntity(reader));
        record.SetVersion(reader.ReadUInt32());
        record.SetItems(RecordArrayReader.ReadPenArray(record.GetVersion(), reader));
        frame = record;
        return true;
    }
}
