/// <summary>
/// Reads an Int32 and then a nested value through ValueDeserializer, storing both into a new
/// DataHeader it returns.
/// </summary>
internal sealed class ObjectDeserializer : BlobReaderBase {
    public ObjectDeserializer() {
    }
    internal override Record3 Deserialize(System.IO.BinaryReader reader) {
        DataHeader header = new DataHeader();
        header.d(reader.ReadInt32());
        header.d((PathWrapper)(object)new ValueDeserializer().Deserialize(reader));
        return header;
    }
}
