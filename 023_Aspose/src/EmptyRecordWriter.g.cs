internal sealed class EmptyRecordWriter : StreamSerializerBase
{
    public EmptyRecordWriter()
    {
    }

    internal override void WriteEmpty(DirectoryEntry entry, System.IO.Stream stream)
    {
    }
}
