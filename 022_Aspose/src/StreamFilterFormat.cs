using System.IO;

/// <summary>
/// Stream filter that wraps the output in a stream writer.
/// </summary>
internal sealed class StreamFilterFormat : StreamFilter
{
    internal override Stream Apply(Stream stream)
    {
        // Every call wraps the given stream in a new writer.
        return new StreamWriterBase(stream);
    }

    internal override void Apply(ImageResourceWriter writer)
    {
        // The filter registers one fixed name and value entry with the resource writer.
        writer.AddEntry(StringTable.DecodeString(2109724260), StringTable.DecodeString(2109724128));
    }
}
