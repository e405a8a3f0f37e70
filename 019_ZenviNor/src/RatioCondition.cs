/// <summary>
/// Represents a condition on the ratio of the view width to the view height.
/// </summary>
internal sealed class RatioCondition : FormatHandler
{
    private float numerator;
    private float denominator;

    /// <summary>
    /// Initializes a new instance of the <see cref="RatioCondition" /> class.
    /// </summary>
    /// <param name="name">Name of the condition.</param>
    /// <param name="value">Value which stores the ratio parts.</param>
    public RatioCondition(string name, CodedValue value) : base(name, value)
    {
        // Only a node list fills the ratio; any other value leaves both parts at zero, so the
        // division in Matches gives NaN and never matches.
        var values = value as NodeList;
        if (values != null)
        {
            // Items 0 and 2 hold the two numbers; item 1 is skipped as the separator between them.
            this.numerator = ((KeyedPropertyBase)values[0]).GetNumber(1);
            this.denominator = ((KeyedPropertyBase)values[2]).GetNumber(1);
        }
    }

    /// <summary>
    /// Checks whether the view ratio equals the stored ratio.
    /// </summary>
    /// <param name="options">Render options.</param>
    /// <returns>True if the ratios are equal.</returns>
    public override bool Matches(RenderOptions4 options)
    {
        // Both sides are compared with exact float equality, so 16/9 against a 1920 by 1080 view
        // matches only if both divisions round to the same float.
        float ratio = this.numerator / this.denominator;
        return ratio == options.GetViewSize().GetX() / options.GetViewSize().GetY();
    }
}
