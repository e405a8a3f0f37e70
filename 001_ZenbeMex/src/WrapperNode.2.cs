/// <summary>
/// Wraps one block of content and passes it on, either to a binary writer as a block or to a
/// clipboard loader through the block's own WriteTo.
/// </summary>
sealed class WrapperNode
    : SerializableNode
{
    private readonly BlockContent inner;

    public WrapperNode(BlockContent content)
    {
        inner = content;
    }

    public BlockContent GetInner()
    {
        return this.inner;
    }

    public override void AcceptWriter(IBinaryWriter writer)
    {
        writer.WriteBlock(this.GetInner());
    }

    public override void AcceptVisitor(IClipboardLoader loader)
    {
        this.inner.WriteTo(loader);
    }
}
