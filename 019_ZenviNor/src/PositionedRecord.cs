/// <summary>
/// Holds a long offset and a SymbolKind value behind plain getters and setters; WriteChunk handlers
/// receive it as their third argument.
/// </summary>
internal sealed class PositionedRecord : ShallowCopyable
{
    long offset;

    SymbolKind block;

    public long GetOffset()
    {
        return offset;
    }
    public void SetOffset(long value)
    {
        offset = value;
    }

    public SymbolKind GetBlock()
    {
        return block;
    }

    public void SetBlock(SymbolKind value)
    {
        block = value;
    }
}
