using System.Drawing;

/// <summary>
/// Provides the color and width of one border side.
/// </summary>
internal sealed partial class BorderSideStyle : StyleSourceBase
{
    private readonly BorderSide side;

    /// <summary>
    /// The side is fixed at construction, and instances are made only through Create.
    /// </summary>
    private BorderSideStyle(ColorResolverBase resolver, BorderSide side) : base(resolver)
    {
        this.side = side;
    }

    /// <summary>
    /// Creates the style for the given border side.
    /// </summary>
    internal static BorderSideStyle Create(ColorResolverBase resolver, BorderSide side)
    {
        return new BorderSideStyle(resolver, side);
    }

    /// <summary>
    /// Gets the border color of the side.
    /// </summary>
    public Color GetColor()
    {
        // Each side reads its own color property.
        switch (side)
        {
            case BorderSide.Left:
                return GetColor(CssProperty.BorderLeftColor);
            case BorderSide.Right:
                return GetColor(CssProperty.BorderRightColor);
            case BorderSide.Top:
                return GetColor(CssProperty.BorderTopColor);
            case BorderSide.Bottom:
                return GetColor(CssProperty.BorderBottomColor);
        }
        // A side outside the four named cases falls back to black instead of throwing.
        return Color.Black;
    }

    /// <summary>
    /// Gets the border width of the side.
    /// </summary>
    public ExecutionState GetWidth()
    {
        switch (side)
        {
            case BorderSide.Left:
                return ExecutionState.Create(GetValue(CssProperty.BorderLeftWidth));
            case BorderSide.Right:
                return ExecutionState.Create(GetValue(CssProperty.BorderRightWidth));
            case BorderSide.Top:
                return ExecutionState.Create(GetValue(CssProperty.BorderTopWidth));
            case BorderSide.Bottom:
                return ExecutionState.Create(GetValue(CssProperty.BorderBottomWidth));
        }
        // Unlike GetColor, an unmatched side yields null here. Callers must handle a null width.
        return null;
    }
}
