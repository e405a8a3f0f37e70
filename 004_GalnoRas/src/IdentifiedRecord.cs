/*
 * Holds a record made of a header, a GUID and an array of names, built either from values or from
 * a stream whose header has already been read. Save writes the header, then the GUID, then the
 * names. The stream constructor reads the GUID and names in that same order, so the two must stay
 * in step.
 */
using System;
using System.IO;

internal sealed class IdentifiedRecord : ContentSerializer
{
    private Guid id;
    private string[] names;

    public IdentifiedRecord(int first, int second, int third, int fourth, Guid id, string[] names)
        : base(new FileHeader(first, second, third, fourth, RecordKind2.Identified))
    {
        SetId(id);
        SetNames(names);
    }

    public IdentifiedRecord(FileHeader header, Stream stream)
        : base(header)
    {
        SetId(BinarySerializer.ReadGuid(stream));
        SetNames(BinarySerializer.ReadStrings(stream));
    }

    public Guid GetId()
    {
        return id;
    }

    private void SetId(Guid value)
    {
        id = value;
    }

    public string[] GetNames()
    {
        return names;
    }

    private void SetNames(string[] value)
    {
        names = value;
    }

    public override void Save(Stream stream)
    {
        GetHeader().Save(stream);
        BinarySerializer.Write(GetId(), stream);
        BinarySerializer.Write(GetNames(), stream);
    }
}
