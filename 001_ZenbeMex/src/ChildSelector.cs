/// <summary>
/// Picks one of exactly three children: a BooleanValue first argument yields the second child when
/// enabled, else the third; any other first argument yields the second.
/// </summary>
internal sealed class ChildSelector : BinaryOperatorBase2
{
    public ChildSelector()
    {
    }

    protected override FieldResult PickChild(ArgumentList2 arguments)
    {
        if (arguments[0] is BooleanValue condition)
        {
            return condition.IsEnabled() ? arguments[1] : arguments[2];
        }
        return arguments[1];
    }

    protected override int MinChildCount() { return 3; }

    protected override int MaxChildCount() { return 3; }

    protected override bool CanPick(ModeFlag2 mode) { return true; }
}
