/// <summary>
/// Decodes embedded object data either into a read stream or into a byte buffer.
/// </summary>
internal interface IImageDecoder {
    IReadStream Decode(EmbeddedObjectData data);
    bool DecodeInto(EmbeddedObjectData data, byte[] buffer);
}
