/// <summary>
/// Buffers bytes in memory and copies all of them, whatever Position is, to an IByteBuffer2 or a
/// Stream.
/// </summary>
internal sealed class SourceStream2 : System.IO.MemoryStream
{
    public SourceStream2()
    {
    }
    internal void WriteSource(IByteBuffer2 target)
    {
        WriteTo(new ByteSinkStream3(target));
    }
    internal void WriteStream(System.IO.Stream target)
    {
        WriteTo(target);
    }
}
