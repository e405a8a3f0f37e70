/// <summary>
/// NamedRangeBase is an abstract style token that stores a target slice and a name. Subclasses
/// supply the token type.
/// </summary>
internal abstract class NamedRangeBase : IStyleToken, IHasTarget
{
    private readonly StringSlice span;

    private readonly string name;

    public abstract CssTokenType GetTokenType();

    protected NamedRangeBase(StringSlice target, string itemName)
    {
        span = target;
        name = itemName;
    }

    public StringSlice GetTarget()
    {
        return span;
    }

    public string GetName()
    {
        return name;
    }
}
