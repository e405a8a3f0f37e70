/*
 * Base for records with a 24-byte header, checked against the subclass's format Guid on
 * construction. Read lets the subclass parse its content, then skips unread bytes up to the stored
 * total length; Save recomputes that length and appends header and content at the stream's end.
 */
using System;
using GalnoRas.Metadata.Exceptions;

internal abstract partial class BinaryRecord2
{
    private long m_size;
    private ulong m_offset;

    public abstract Guid GetFormatGuid();

    protected abstract void ReadContent(BinaryStreamReader reader);

    protected BinaryRecord2(Guid chunkGuid, ulong size)
    {
        if (chunkGuid != GetFormatGuid())
            throw new GalnoRasMetadataException(string.Format("Expected Guid {0} instead of {1}", GetFormatGuid(), chunkGuid));

        SetOffset(size);
    }

    public long GetSize()
    {
        return m_size;
    }

    public void SetSize(long value)
    {
        m_size = value;
    }

    public ulong GetOffset()
    {
        return m_offset;
    }

    private void SetOffset(ulong value)
    {
        m_offset = value;
    }

    public void Read(BinaryStreamReader reader)
    {
        // The reader must sit just past the 24-byte header, so position 124 gives record start
        // 100.
        SetSize(reader.GetPosition() - 24);
        ReadContent(reader);

        var bytesRead = reader.GetPosition() - GetSize();
        if (GetOffset() < (ulong) bytesRead)
            throw new InvalidFormatException("Corrupted file");

        // E.g. start 100, total length 60 and position 150 after content: 50 bytes read, 10
        // skipped to reach 160.
        var rest = GetOffset() - (ulong) bytesRead;
        // seek rest
        reader.SeekRelative((long) rest);
    }

    public void Save(BinaryStreamReader writer)
    {
        UpdateSize();

        // Save only appends, so SetSize must first hold the stream's current length.
        if (writer.GetLength() != GetSize())
            throw new InvalidOperationException("The end of the stream must be reached");

        writer.SetPosition(GetSize());
        RecordWriter2.WriteHeader(writer, this);
        WriteContent(writer);
    }

    protected virtual void UpdateSize()
    {
        SetOffset(GetContentLength() + 24ul);
    }
}
