///  <summary>
/// Represents the state of a decoded chunk.
///  </summary>
internal sealed class DecodeState3
{
    /// <summary>
    /// Holds the chunk payload and whether it is the final chunk.
    /// </summary>
    public FilterType Payload;
    public bool IsLastChunk;

    public DecodeState3()
    {
    }
}
