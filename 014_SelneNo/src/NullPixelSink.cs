/// <summary>
/// Accepts int blocks and discards them, writing nothing to the buffer.
/// </summary>
[TagAttribute]
internal sealed class NullPixelSink : IIntBlockWriter
{
    public void WriteIntBlock(int index, int[] values, int offset, int count, byte[] buffer, int bufferOffset, int bufferCount)
    {
    }
}
