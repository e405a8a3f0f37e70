/*
 * Holds a GUID and a string array as a record whose header is a FileHeader of kind
 * RecordKind2.LLTO. It is either built from values or read from a stream positioned just after its
 * header, and it writes header, GUID and tags in the same order the stream constructor reads them
 * back.
 */
using System;
using System.IO;

internal sealed class ArchiveMetadata : ContentSerializer
{
    private Guid _identifier;

    private string[] _tags;

    public ArchiveMetadata(int index, int start, int content, int capacity, Guid collectionGuid, string[] paths)
        : base(new FileHeader(index, start, content, capacity, RecordKind2.LLTO))
    {
        SetIdentifier(collectionGuid);
        SetTags(paths);
    }

    /// <summary>
    /// The caller must already have read the header into info, because this constructor reads only
    /// the GUID and then the string array.
    /// </summary>
    public ArchiveMetadata(FileHeader info, Stream stream)
        : base(info)
    {
        SetIdentifier(BinarySerializer.ReadGuid(stream));
        SetTags(BinarySerializer.ReadStrings(stream));
    }

    public Guid GetIdentifier()
    {
        return _identifier;
    }

    private void SetIdentifier(Guid value)
    {
        _identifier = value;
    }

    public string[] GetTags()
    {
        return _tags;
    }

    private void SetTags(string[] value)
    {
        _tags = value;
    }

    /// <summary>
    /// The order here, header then GUID then tags, must match the stream constructor, or a written
    /// record cannot be read back.
    /// </summary>
    public override void Write(Stream stream)
    {
        GetInfo().Save(stream);
        BinarySerializer.Write(GetIdentifier(), stream);
        BinarySerializer.Write(GetTags(), stream);
    }
}
