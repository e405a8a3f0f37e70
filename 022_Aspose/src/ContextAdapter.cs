/// <summary>
/// Value holder that passes its FrameOwner straight to the base constructor.
/// </summary>
internal sealed class ContextAdapter : ValueHolderBase2
{
    public ContextAdapter(FrameOwner owner) : base(owner)
    {
    }
}
