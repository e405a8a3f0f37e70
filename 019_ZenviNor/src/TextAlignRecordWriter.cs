/// <summary>
/// Writes the common header, then the HandleRecord2 offset value; the registry uses it for
/// EmfSetTextAlign.
/// </summary>
internal sealed class TextAlignRecordWriter : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer) {
        BinaryPayloadWriter.WriteHeader(record, writer);
        HandleRecord2 handleRecord = (HandleRecord2)record;
        writer.Write(handleRecord.GetOffset());
        return true;
    }
}
