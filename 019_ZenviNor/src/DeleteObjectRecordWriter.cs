/// <summary>
/// Writes the common record header, then the handle of an EmfObjectRecord; any other record type
/// fails the cast.
/// </summary>
internal sealed class DeleteObjectRecordWriter : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer) {
        BinaryPayloadWriter.WriteHeader(record, writer);
        EmfObjectRecord objectRecord = (EmfObjectRecord)record;
        writer.Write(objectRecord.GetHandle());
        return true;
    }
}
