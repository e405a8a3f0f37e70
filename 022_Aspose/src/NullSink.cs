/// <summary>
/// A short buffer writer that discards everything.
/// </summary>
internal sealed class NullSink : IShortBufferWriter
{
    /// <summary>
    /// Every argument is ignored and nothing is validated.
    /// </summary>
    public void WriteShorts(short[] buffer, int offset, int count, int channel)
    {
    }
}
