using System.IO;

/// <summary>
/// Reads a style record from a stream.
/// </summary>
internal sealed class TypedObjectReader : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        // The incoming record is wrapped, and the ref parameter is replaced by the container.
        StyleContainer container = new StyleContainer(record);
        BinaryReader reader = new BinaryReader(stream);
        // The stream is read through a new BinaryReader that is not disposed, so the stream stays
        // open.
        container.SetStyle((PackedColor5)new RecordReader4().ReadEntity(reader));
        record = container;
        return true;
    }
}
