/// <summary>
/// Supplies ImageRecord values, either the current buffer or one read from a caller-provided byte
/// array slice given by offset and count.
/// </summary>
internal interface IBufferSource
{
    ImageRecord GetBuffer();
    ImageRecord Read(byte[] buffer, int offset, int count);
}
