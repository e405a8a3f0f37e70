/// <summary>
/// Reads the gamma chunk.
/// </summary>
internal sealed class ModelFactory : PngChunk
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ModelFactory" /> class.
    /// </summary>
    public ModelFactory()
    {
    }

    /// <summary>
    /// Gets the type of the chunk.
    /// </summary>
    /// <returns>
    /// The type of the chunk.
    /// </returns>
    public override ChunkKind GetChunkType()
    {
        // The chunk kind must match the chunk reader below so that the reader is picked for this
        // chunk.
        return ChunkKind.gAMA;
    }

    /// <summary>
    /// Reads the chunk from the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="length">The length.</param>
    /// <returns>
    /// The chunk.
    /// </returns>
    protected override ChunkBase ReadChunk(BigEndianStream stream, int length)
    {
        ResourceHeaderRecord result = new ResourceHeaderRecord();
        // The chunk body is read as one big-endian 32-bit integer.
        result.SetLayerIndex(stream.ReadInt32());
        return result;
    }
}
