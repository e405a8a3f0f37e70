/// <summary>
/// Record encoder whose Serialize ignores the record and writes nothing to the stream.
/// </summary>
internal sealed class NoOpRecordSerializer : RecordEncoder {
    public NoOpRecordSerializer() {
    }

    internal override void Serialize(BoxRecord record, System.IO.Stream stream) {
    }
}
