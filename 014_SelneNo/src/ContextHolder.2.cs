/// <summary>
/// Mutable holder that pairs a ChunkTag source with a ChunkReader2 target; both start null and are
/// set independently without checks.
/// </summary>
internal sealed class ContextHolder
{
    private ChunkTag source;

    private ChunkReader2 target;

    public ContextHolder()
    {
    }

    public ChunkTag GetSource()
    {
        return this.source;
    }

    public void SetSource(ChunkTag value)
    {
        this.source = value;
    }

    public ChunkReader2 GetTarget()
    {
        return this.target;
    }

    public void SetTarget(ChunkReader2 value)
    {
        this.target = value;
    }
}
