/// <summary>
/// BeginScope pushes a fresh PropertyDictionary onto the text-style stack and EndScope pops it, so
/// the two calls must be paired.
/// </summary>
internal sealed class ScopeTracker : ElementBase2
{
    public ScopeTracker()
    {
    }

    public void BeginScope()
    {
        GetTextStyles().EnsureCapacity(2);
        GetTextStyles().Push(new PropertyDictionary());
    }

    public void EndScope()
    {
        GetTextStyles().Pop();
    }
}
