/// <summary>
/// Reports a total length through a try pattern and reads byte blocks by offset and count.
/// </summary>
internal interface IDecoder
{
    bool TryReadLength(out long length);

    int ReadBlock(int offset, int count, out byte[] data);
}
