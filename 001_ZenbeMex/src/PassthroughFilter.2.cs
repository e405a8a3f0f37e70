/// <summary>
/// An operator that reports 0 for both MinWidth and MaxWidth, matches only the WriteProtected kind,
/// and always creates a BooleanValue of false.
/// </summary>
internal sealed class PassthroughFilter : BinaryOperatorBase2
{
    public PassthroughFilter()
    {
    }

    protected override FieldResult CreateNode(ArgumentList2 arguments)
    {
        return new BooleanValue(false);
    }

    protected override int MinWidth()
    {
        return 0;
    }

    protected override int MaxWidth()
    {
        return 0;
    }

    protected override bool MatchesKind(ModeFlag2 kind)
    {
        return kind == ModeFlag2.WriteProtected;
    }
}
