/// <summary>
/// Wraps a style value and resolves it to a sized key unless it is the identity value.
/// </summary>
internal sealed class StyleWrapper : ValueNodeBase
{
    private readonly bool isIdentity;
    private readonly SizedStyleKey target;

    private StyleWrapper(ValueBase value) : base(value)
    {
        // Reference check: only the shared None instance counts as identity, and for it the target
        // is never resolved.
        if (ReferenceEquals(ValueCatalog.StandardProperties.None, value))
        {
            isIdentity = true;
            return;
        }

        target = CssLength.FromCssValueOrKeyword(value);
    }

    /// <summary>
    /// Creates a wrapper for the value.
    /// </summary>
    /// <param name="value">The style value.</param>
    /// <returns>The wrapper.</returns>
    internal static StyleWrapper Create(ValueBase value)
    {
        return new StyleWrapper(value);
    }

    /// <summary>
    /// Gets the resolved key.
    /// </summary>
    /// <returns>The resolved key.</returns>
    public SizedStyleKey GetTarget()
    {
        return target;
    }

    /// <summary>
    /// Gets whether the wrapped value is the identity value.
    /// </summary>
    /// <returns>Returns <c>true</c> if the value is the identity value.</returns>
    public bool IsIdentity()
    {
        return isIdentity;
    }
}
