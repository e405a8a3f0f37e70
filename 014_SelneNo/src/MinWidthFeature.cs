internal sealed class MinWidthFeature : FilterByWidth
{

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MinWidthFeature"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="code">The coded value.</param>
    public MinWidthFeature(string value, ValueCodeBase code) : base(value, code) { }

    #endregion

    #region Overrides of FilterByWidth

    /// <summary>
    /// Checks the viewport width of the specified context against this feature's value.
    /// </summary>
    /// <returns>
    /// true if the viewport is at least as wide as the value; otherwise, <c>false</c>.
    /// </returns>
    /// <param name="context">The context.</param>
    public override bool Matches(MediaQueryContext context)
    {
        // The comparison is inclusive, so a viewport exactly as wide as the value matches; for
        // example, a value of 600 matches a width of 600.
        return this.GetFormatProvider().dayu() <= context.GetViewportSize().Width;
    }

    #endregion

}
