/// <summary>
/// A ChunkBuffer subtype carrying a single private byte and a parameterless constructor.
/// </summary>
internal sealed class ByteFlagHolder: ChunkBuffer
{
    private byte flag;
    public ByteFlagHolder()
    {
    }
}
