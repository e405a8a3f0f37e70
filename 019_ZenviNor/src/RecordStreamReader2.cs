/*
 * Turns an EMF comment record into an entity-list record. It first reads a 32-bit kind from the
 * stream. RecordReader8 then reads the nested records from the same stream and object store, keyed
 * by the record's comment identifier. The finished record replaces the caller's record through the
 * ref parameter.
 */
#nullable disable
using System.IO;

#nullable enable

internal sealed class RecordStreamReader2
{
    private readonly DocumentObjectStore objectStore;

    internal RecordStreamReader2(DocumentObjectStore store) => this.objectStore = store;

    internal bool ReadRecord(ref EmfCommentRecord record, Stream stream)
    {
        BinaryReader binaryReader = new BinaryReader(stream);
        EntityListRecord listRecord = new EntityListRecord(record);
        listRecord.SetKind((EmfCommentRecord.EmfCommentType) binaryReader.ReadUInt32());
        RecordReader8 recordReader = new RecordReader8(this.objectStore, stream);
        listRecord.SetItems(recordReader.ReadRecords(listRecord.GetCommentIdentifier()));
        record = listRecord;
        return true;
    }
}
