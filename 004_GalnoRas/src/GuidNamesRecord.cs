/*
 * Stores a GUID and a string array behind a file header, either taken as arguments or read from a
 * stream.
 */
using System;
using System.IO;

internal sealed class GuidNamesRecord : ContentSerializer
{
    private Guid recordId;
    private string[] names;

    /// <summary>
    /// This constructor builds its header from the four integers with
    /// RecordKind2.WordBasedVolumeType.
    /// </summary>
    public GuidNamesRecord(int value1, int value2, int value3, int value4, Guid recordId, string[] names)
        : base(new FileHeader(value1, value2, value3, value4, RecordKind2.WordBasedVolumeType))
    {
        SetRecordId(recordId);
        SetNames(names);
    } // .ctor

    public GuidNamesRecord(FileHeader header, Stream stream)
        : base(header)
    {
        SetRecordId(BinarySerializer.ReadGuid(stream));
        SetNames(BinarySerializer.ReadStrings(stream));
    } // .ctor

    public Guid GetRecordId() => this.recordId;

    private void SetRecordId(Guid value) => recordId = value;

    public string[] GetNames() => names;

    private void SetNames(string[] value) => names = value;

    /// <summary>
    /// Writes the header, then the GUID, then the names, matching the order in which the stream
    /// constructor reads the GUID and names after its header.
    /// </summary>
    public override void Save(Stream stream)
    {
        GetHeader().Save(stream);
        BinarySerializer.Write(GetRecordId(), stream);
        BinarySerializer.Write(GetNames(), stream);
    } // Save
}
