/// <summary>
/// Holds a tag and a chunk reader.
/// </summary>
internal sealed class ReferencePair
{
    private ItemTag firstRef;

    private ChunkReader2 secondRef;

    /// <summary>
    /// Both references start null and are set independently of each other.
    /// </summary>
    public ReferencePair()
    {
    }

    public ItemTag GetFirstRef()
    {
        return this.firstRef;
    }

    public void SetFirstRef(ItemTag value)
    {
        this.firstRef = value;
    }

    public ChunkReader2 GetSecondRef()
    {
        return this.secondRef;
    }

    public void SetSecondRef(ChunkReader2 value)
    {
        this.secondRef = value;
    }
}
