/// <summary>
/// An Fqa entry that dispatches itself to an XT visitor and reads a flag through its base.
/// </summary>
internal sealed class TaggedEntry : Fqa
{
    public TaggedEntry(gla tag)
        : base(tag)
    {
    }

    internal override void sqa1RIg(XT visitor)
    {
        visitor.XT1RID(this);
    }

    internal bool IsFlagSet()
    {
        return ((Yoa)((sqa)this).b).b;
    }
}
