/// <summary>
/// Extends IByteStream with counted chunk reads and peeks into a caller's buffer.
/// </summary>
internal interface IByteStreamReader : IByteStream {
    int ReadChunk(byte[] buffer, int offset, int count);
    int PeekChunk(byte[] buffer, int offset, int count);
}
