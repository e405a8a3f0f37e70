/*
 * Serializes one named archive entry from an in-memory buffer. Callers fill the buffer through
 * GetStream or GetWriter, then pass an outer writer to WriteOnce, which emits the entry at most
 * once per instance. WriteCentralHeader emits only the name and a reference record, without the
 * data.
 */
using System.IO;

class ArchiveEntryBuffer
{
    readonly MemoryStream stream;
    readonly BinaryRecordWriter writer;
    readonly string name;
    bool written;

    internal ArchiveEntryBuffer(string nContentId)
    {
        this.stream = new MemoryStream();
        this.writer = new BinaryRecordWriter(this.stream);
        this.name = nContentId;
    }

    internal Stream GetStream()
    {
        return this.stream;
    }

    internal BinaryRecordWriter GetWriter()
    {
        return this.writer;
    }

    internal string GetName()
    {
        return this.name;
    }

    /// <summary>
    /// The record is written in this order: name, entry marker, begin code, a size equal to the
    /// buffered length plus 16, data marker, begin-data code, the buffered bytes, and end code. For
    /// example, 100 buffered bytes give a size of 116.
    /// </summary>
    internal virtual void WriteEntry(BinaryRecordWriter n)
    {
        var b = n;
        b.WriteString(this.name);
        b.WriteEnumValue(RecordMarker.Entry);
        b.WriteEnum(RecordCode.BeginEntry);
        b.WriteUInt((uint)this.stream.Length + 16u);
        b.WriteEnumValue(RecordMarker.Data);
        b.WriteEnum(RecordCode.BeginData);
        b.WriteStream(this.stream);
        b.WriteEnum(RecordCode.EndEntry);
    }

    internal void WriteOnce(BinaryRecordWriter n)
    {
        // Once set, the flag makes later calls do nothing, so a duplicate call cannot write the
        // entry twice.
        if (this.written)
        {
            return;
        }
        this.WriteEntry(n);
        this.written = true;
    }

    internal void WriteCentralHeader(BinaryRecordWriter n)
    {
        var b = n;
        b.WriteString(this.name);
        b.WriteEnumValue(RecordMarker.Entry);
        b.WriteEnum(RecordCode.EntryReference);
    }
}
