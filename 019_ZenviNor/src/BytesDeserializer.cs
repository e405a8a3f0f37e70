/// <summary>
/// Replaces the record with a BinaryPayload2 built from it, whose data is the next GetFlags5()
/// bytes read; always reports success.
/// </summary>
internal sealed class BytesDeserializer : RecordReader11 {
    protected override bool ReadBody(ref RecordBase3 record, System.IO.BinaryReader reader) {
        BinaryPayload2 payload = new BinaryPayload2(record);
        payload.SetData(reader.ReadBytes((int)payload.GetFlags5()));
        record = payload;
        return true;
    }
}
