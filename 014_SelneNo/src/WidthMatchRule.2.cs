/// <summary>
/// Matches when the value equals the device width.
/// </summary>
internal class WidthMatchRule : LocalizedElementBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="WidthMatchRule"/> class.
    /// </summary>
    /// <param name="name">
    /// The name.
    /// </param>
    /// <param name="value">
    /// The value.
    /// </param>
    public WidthMatchRule(string name, ValueCodeBase value)
        : base(name, value)
    {
    }

    /// <summary>
    /// Checks whether the rule matches the context.
    /// </summary>
    /// <param name="context">
    /// The media query context.
    /// </param>
    /// <returns>
    /// <c>true</c> if the value equals the device width.
    /// </returns>
    public override bool Matches(MediaQueryContext context)
    {
        // This is an exact integer match with the device width. Ranges are handled elsewhere.
        return GetFormatProvider().GetWidth() == context.GetDeviceSize().Width;
    }
}
