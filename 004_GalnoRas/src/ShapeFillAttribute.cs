/// <summary>
/// Identifies a simple name-value pair that is applied to a shape's visual or formatting properties.
/// </summary>
internal sealed partial class ShapeFillAttribute : HtmlDataAttribute
{
    /// <summary>
    /// Each FromCode method returns a new attribute carrying the given value and leaves the static
    /// instance of the same name untouched; the as cast gives null if SetValue returns another
    /// type.
    /// </summary>
    internal static ShapeFillAttribute FillTypeFromCode(int value)
    {
        return new ShapeFillAttribute("fill-type").SetValue(value) as ShapeFillAttribute;
    }
    /// <summary>
    /// Shared instance with no value set here; code that needs a value uses the matching FromCode
    /// method.
    /// </summary>
    internal static readonly ShapeFillAttribute FillType = new ShapeFillAttribute("fill-type");

    internal static ShapeFillAttribute GradientShapeFromCode(int value)
    {
        return new ShapeFillAttribute("gradient-shape").SetValue(value) as ShapeFillAttribute;
    }
    internal static readonly ShapeFillAttribute GradientShape = new ShapeFillAttribute("gradient-shape");

    internal static ShapeFillAttribute GradientPatternStyleFromCode(int value)
    {
        return new ShapeFillAttribute("gradient-pattern-style").SetValue(value) as ShapeFillAttribute;
    }
    internal static readonly ShapeFillAttribute GradientPatternStyle = new ShapeFillAttribute("gradient-pattern-style");
}
