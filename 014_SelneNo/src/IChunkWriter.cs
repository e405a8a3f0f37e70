/// <summary>
/// Generic writer that places a slice of a T array, given by offset and count, at a long position.
/// It has two methods of identical shape, block and range, on top of IChunkWriterBase.
/// </summary>
internal interface IChunkWriter<T> : IChunkWriterBase
{
    void WriteBlock(long position, T[] buffer, int offset, int count);
    void WriteRange(long position, T[] buffer, int offset, int count);
}
