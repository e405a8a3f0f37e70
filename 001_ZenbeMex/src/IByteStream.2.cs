/// <summary>
/// A byte stream with position, capacity, single-byte and chunk writes, reads into buffers, text
/// output and flushing.
/// </summary>
internal interface IByteStream {
    string GetText();
    int GetPosition();
    int GetCapacity();
    void WriteByte(byte value);
    void WriteChunk(byte[] buffer, int offset, int count);
    int ReadInto(byte[] buffer, int offset);
    void Flush();
}
