using ZenviNor;

internal sealed partial class StreamCopier3
{
    /// <summary>
    /// Copies from each stream's current position, using the bytes left in the source as the length
    /// argument.
    /// </summary>
    public static void CopyStream(StreamContainer source, StreamContainer destination)
    {
        CopyStream(source, source.Position, source.Length - source.Position, destination, destination.Position);
    }
}
