/// <summary>
/// Resolve converts the value holder's result to a string and throws if it is null or empty. The
/// label falls back to that value only when no label holder is given; a label holder returning null
/// yields a null label. Both are passed to the serializer with the pair's key, and the method
/// returns 0.
/// </summary>
internal sealed class ListItemBuilder : ScopeBinder
{
    private readonly IObjectHolder itemValueCalculator;
    private readonly IObjectHolder labelCalculator;

    internal ListItemBuilder(ObjectPair contentSnippet, IObjectHolder itemValueCalculator, IObjectHolder labelCalculator) : base(contentSnippet)
    {
        this.itemValueCalculator = itemValueCalculator;
        this.labelCalculator = labelCalculator;
    }

    protected override ScopeBinder.ResolveResult Resolve(ISerializer serializer, ObjectPair pair, System.Collections.IDictionary map, TraversalState state)
    {
        var value = itemValueCalculator.Object()?.ToString();
        if (string.IsNullOrEmpty(value))
        {
            throw new System.InvalidOperationException("An expression providing combobox or dropdown list item's value should " +
                    "return a non-empty value.");
        }
        var label = labelCalculator == null ? value : labelCalculator.Object()?.ToString();
        serializer.ReadPair(pair.__nedb75def63eff59aa5c86c28(), value, label);
        return 0;
    }
}
