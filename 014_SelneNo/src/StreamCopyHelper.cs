#nullable disable

internal sealed partial class StreamCopyHelper
{
    /// <summary>
    /// Copying starts at both containers' current positions and passes the length left in the source.
    /// </summary>
    public static void CopyStream(SelneNo.StreamContainer source, SelneNo.StreamContainer destination)
    {
        CopyStream(source, source.Position, source.Length - source.Position, destination, destination.Position);
    }
}
