/// <summary>
/// Reads a frame payload from a stream.
/// </summary>
internal sealed class SectionReader3 : FrameReader
{
    /// <summary>
    /// Reads the payload and wraps the key in a payload node.
    /// </summary>
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        var reader = new System.IO.BinaryReader(stream);
        var node = new PayloadNode(key);
        node.SetPayload((GridBox)new QuadIntReader().ReadEntity(reader));
        key = node;
        return true;
    }
}
