/// <summary>
/// Gives access to the overflow-y value of a computed style.
/// </summary>
internal sealed class OverflowYAccessor : StyleResolverBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OverflowYAccessor"/> class.
    /// </summary>
    /// <param name="style">The computed style.</param>
    private OverflowYAccessor(ComputedStyle style) : base(style)
    {
    }

    /// <summary>
    /// Creates a new accessor.
    /// </summary>
    /// <param name="style">The computed style.</param>
    /// <returns>A <see cref="OverflowYAccessor"/>.</returns>
    internal static OverflowYAccessor Create(ComputedStyle style)
    {
        return new OverflowYAccessor(style);
    }

    /// <summary>
    /// Gets the overflow-y value.
    /// </summary>
    /// <returns>A <see cref="OverflowStyleList"/>.</returns>
    public OverflowStyleList GetOverflowY()
    {
        // Reads the raw overflow-y value and wraps it in an OverflowStyleList on each call;
        // nothing is cached.
        return OverflowStyleList.Create(this.GetPropertyValue(CssProperty2.OverflowY));
    }
}
