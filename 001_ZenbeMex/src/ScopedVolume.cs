/// <summary>
/// EffectBase3 built on a RenderContext2 that also keeps the AttributeSet passed as its owner.
/// </summary>
internal sealed class ScopedVolume : EffectBase3
{
    public ScopedVolume(AttributeSet owner, RenderContext2 context) : base(context)
    {
        this.owner = owner;
    }

    internal AttributeSet GetOwner()
    {
        return this.owner;
    }

    private readonly AttributeSet owner;
}
