using ZenviNor;

internal sealed partial class StreamCopier3
{
    /// <summary>
    /// Copies from each stream's current position, using the source's full Length as the length
    /// argument.
    /// </summary>
    public static void CopyStream(StreamContainer source, StreamContainer destination)
    {
        CopyStream(source, source.Position, source.Length, destination, destination.Position);
    }
}
