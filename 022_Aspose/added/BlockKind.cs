/// <summary>
/// The settings a loader or writer works with: the buffer size hint of the options it came from,
/// set on a clone of Default.
/// </summary>
internal class BlockKind
{
    public static readonly BlockKind Default = new BlockKind();

    public static readonly BlockKind qvg = new BlockKind();

    public static readonly BlockKind Core = new BlockKind();

    public static readonly BlockKind Tile = new BlockKind();

    private int bufferSizeHint;

    public BlockKind Clone()
    {
        return (BlockKind)this.MemberwiseClone();
    }

    public void SetBufferSizeHint(int value)
    {
        this.bufferSizeHint = value;
    }

    public int GetBufferSizeHint()
    {
        return this.bufferSizeHint;
    }
}
