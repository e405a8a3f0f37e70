/// <summary>
/// Writes the shared header through the base class, then the four fields of the entry cast to
/// MetaEntry, in order, and always returns true.
/// </summary>
internal sealed class MetaRecordWriter : MetaWriterBase
{
    public MetaRecordWriter()
    {
    }

    internal override bool WriteEntry(FileHeader3 header, System.IO.BinaryWriter writer)
    {
        MetaWriterBase.WriteHeader(header, writer);
        var entry = (MetaEntry)header;
        writer.Write(entry.GetField1());
        writer.Write(entry.GetField2());
        writer.Write(entry.GetField3());
        writer.Write(entry.GetField4());
        return true;
    }
}
