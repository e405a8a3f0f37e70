/// <summary>
/// Passes its frame owner to ValueHolderBase2 and declares no state of its own.
/// </summary>
internal sealed class ExtraTiffTag : ValueHolderBase2
{
    public ExtraTiffTag(FrameOwner owner)
        : base(owner)
    {
    }
}
