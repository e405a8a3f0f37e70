/// <summary>
/// Casts the value to ExtraRecord and writes its d() and v() values in that order.
/// </summary>
internal sealed class SizeWriter : PacketWriterBase
{
    public SizeWriter() { }

    internal override void WriteSize(System.IO.BinaryWriter writer, ShallowCopyable value)
    {
        ExtraRecord record = (ExtraRecord)value;
        writer.Write(record.d());
        writer.Write(record.v());
    }
}
