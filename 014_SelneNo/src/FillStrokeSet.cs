/// <summary>
/// Holds a fill color, a stroke color and a BorderStyle effect behind plain get and set methods.
/// The three constructors set the first one, two or three of these, in that order.
/// </summary>
internal sealed class FillStrokeSet
{
    private ArgbColor fill;
    private ArgbColor stroke;
    private BorderStyle effect;

    public FillStrokeSet(ArgbColor color, ArgbColor currentColor, BorderStyle unit)
    {
        SetFill(color);
        SetStroke(currentColor);
        SetEffect(unit);
    }

    public FillStrokeSet(ArgbColor color, ArgbColor currentColor)
    {
        SetFill(color);
        SetStroke(currentColor);
    }

    /// <summary>
    /// Stroke and effect keep their type defaults here.
    /// </summary>
    public FillStrokeSet(ArgbColor color)
    {
        SetFill(color);
    }

    public ArgbColor GetFill()
    {
        return fill;
    }

    public void SetFill(ArgbColor color)
    {
        fill = color;
    }

    public ArgbColor GetStroke()
    {
        return stroke;
    }

    public void SetStroke(ArgbColor color)
    {
        stroke = color;
    }

    public BorderStyle GetEffect()
    {
        return effect;
    }

    public void SetEffect(BorderStyle unit)
    {
        effect = unit;
    }
}
