/// <summary>
/// Pairs a CodecOwner fixed at construction with a BlockCodec context that starts as null and can
/// be replaced at any time through SetContext.
/// </summary>
internal sealed class ContextHolder2
{
    private readonly CodecOwner owner;
    private BlockCodec context;

    public ContextHolder2(CodecOwner owner)
    {
        this.owner = owner;
        context = null;
    }

    public CodecOwner GetOwner()
    {
        return owner;
    }

    public BlockCodec GetContext()
    {
        return context;
    }

    public void SetContext(BlockCodec value)
    {
        context = value;
    }
}
