/*
 * Walks the entries of an archive opened over a stream and exposes the current entry's name and
 * contents. MoveNext must return true before the other members are used, because each of them
 * reads the enumerator's Current and casts it to DataValue.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class EntityStreamReader
{
    private readonly ArchiveWriter3 archive;
    private readonly IEnumerator entries;

    public EntityStreamReader(Stream stream)
    {
        this.archive = ArchiveWriter3.Open(stream);
        this.entries = ((IEnumerable)this.archive).GetEnumerator();
    }
    public bool MoveNext()
    {
        return this.entries.MoveNext();
    }
    public string ReadCurrentName()
    {
        return this.GetCurrent().GetName();
    }
    public MemoryStream ToMemoryStream()
    {
        MemoryStream ms = new MemoryStream();
        this.CopyTo(ms);
        // Rewinds so the caller reads the copied entry from its first byte.
        ms.Position = 0;
        return ms;
    }
    public void CopyTo(Stream destination)
    {
        this.GetCurrent().WriteTo(destination);
    }
    private DataValue GetCurrent()
    {
        return (DataValue)this.entries.Current;
    }
}
