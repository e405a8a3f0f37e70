/// <summary>
/// Writes a PixelRecord field by field: one value through its PixelHeader2 view, three more values,
/// then one narrowed to ushort.
/// </summary>
internal sealed class RecordWriter6 : PacketWriterBase {
    public RecordWriter6() {
    }
    internal override void WriteRecord(System.IO.BinaryWriter d, ShallowCopyable v) {
        PixelRecord record = (PixelRecord)v;
        d.Write(((PixelHeader2)record).d());
        d.Write(record.d());
        d.Write(record.v());
        d.Write(record.lhe());
        d.Write((ushort)record.lhf());
    }
}
