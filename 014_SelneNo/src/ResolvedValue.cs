/// <summary>
/// Wraps a value node. A list node marks it empty and leaves the resolved value unset; any other
/// node is cast and converted by CssLength.FromCssValue.
/// </summary>
internal sealed class ResolvedValue : ValueNodeBase
{
    private SizedStyleKey resolvedValue;

    private bool isEmpty;

    private ResolvedValue(ValueBase value) : base(value)
    {
        if (IsListNode())
        {
            isEmpty = true;
            return;
        }
        // A node that is not an UnsupportedDataReader makes this cast throw InvalidCastException.
        resolvedValue = CssLength.FromCssValue((UnsupportedDataReader)GetNode());
    }

    internal static ResolvedValue FromSource(ValueBase value)
    {
        return new ResolvedValue(value);
    }
    
    /// <summary>
    /// Gets the resolved value.
    /// </summary>
    /// <value>The resolved value.</value>
    public SizedStyleKey GetResolvedValue()
    {
        return resolvedValue;
    }

    public bool IsEmpty() 
    {
        return isEmpty;
    }
}
