/// <summary>
/// Accepts byte buffers, transforms byte arrays, and reports a written count.
/// </summary>
internal interface IBufferWriter {
    void WriteBuffer(byte[] data);
    byte[] Transform(byte[] data);
    int GetWrittenCount();
}
