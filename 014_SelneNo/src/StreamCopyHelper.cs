#nullable disable

internal sealed partial class StreamCopyHelper
{
    /// <summary>
    /// Copying starts at both containers' current positions and passes the source's full length.
    /// </summary>
    public static void CopyStream(SelneNo.StreamContainer source, SelneNo.StreamContainer destination)
    {
        CopyStream(source, source.Position, source.Length, destination, destination.Position);
    }
}
