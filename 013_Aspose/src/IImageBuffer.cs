/// <summary>
/// Image buffer that takes tags, loads and stores indexed strided byte ranges, then flushes.
/// </summary>
internal interface IImageBuffer
{
    void SetTags(Tag[] tags);
    void Load(int index, byte[] buffer, int offset, int count, int stride);
    void Store(int index, byte[] buffer, int offset, int count, int stride);
    void Flush();
}
