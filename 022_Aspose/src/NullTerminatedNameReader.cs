using System.Text;

/// <summary>
/// Provides PNG tEXt chunk loading services.
/// </summary>
internal sealed class NullTerminatedNameReader : PngChunk
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NullTerminatedNameReader"/> class.
    /// </summary>
    public NullTerminatedNameReader()
    {
    }

    /// <summary>
    /// Gets the type of the supported chunk.
    /// </summary>
    /// <returns>The type of the supported chunk.</returns>
    public override ChunkKind GetChunkType()
    {
        return ChunkKind.tEXt;
    }

    /// <summary>
    /// Reads the chunk from the input stream.
    /// </summary>
    /// <param name="stream">The inpt stream to load raw chunk data from.</param>
    /// <param name="length">The expected chunk length.</param>
    /// <returns>Loaded abstract chunk.</returns>
    protected override ChunkBase ReadChunk(BigEndianStream stream, int length)
    {
        StringChunk chunk = new StringChunk();

        byte[] chunkData = new byte[length > 0 ? length : 0];
        int dataLength = chunkData.Length > 0 ? stream.Read(chunkData, 0, chunkData.Length) : 0;
        if (dataLength < 0 || dataLength > chunkData.Length)
        {
            dataLength = 0;
        }

        int sepPosition = 0;
        for (sepPosition = 0; sepPosition < dataLength; sepPosition++)
        {
            if (chunkData[sepPosition] == 0x00)
                break;
        }

        chunk.Key = Encoding.UTF8.GetString(chunkData, 0, sepPosition);
        chunk.Value = sepPosition < dataLength
            ? Encoding.UTF8.GetString(chunkData, sepPosition + 1, dataLength - sepPosition - 1)
            : string.Empty;

        return chunk;
    }
}
