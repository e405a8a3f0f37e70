/// <summary>
/// Writes a dual-index key as two indexes followed by four channels, in fixed order. A record of
/// any other type fails the cast.
/// </summary>
internal sealed class PlotStyleWriter : CollectionWriterBase
{
    internal override void WriteBinary(System.IO.BinaryWriter writer, RecordBase7 record)
    {
        DualIndexKey key = (DualIndexKey)record;
        writer.Write(key.GetIndexA());
        writer.Write(key.GetIndexB());
        writer.Write(key.GetChannelA());
        writer.Write(key.GetChannelB());
        writer.Write(key.GetChannelC());
        writer.Write(key.GetChannelD());
    }
}
