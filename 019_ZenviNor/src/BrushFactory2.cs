/// <summary>
/// Holds a brush style, packed color and pattern, and turns them into a brush on demand. A solid
/// style gives a PathAdapter of the color. The null style returns null, so callers must allow for
/// having no brush. A hatched style gives an ArcGeometry2 built from the pattern cast to a hatch
/// style plus the color. Any other style falls back to a PathAdapter of the default color.
/// </summary>
internal sealed class BrushFactory2 : ShallowCloneable
{
    private BrushStyle style;
    private PackedColor5 color;
    private PatternData pattern;
    internal BrushStyle GetStyle()
    {
        return style;
    }
    internal void SetStyle(BrushStyle value)
    {
        style = value;
    }
    internal PackedColor5 GetColor()
    {
        return color;
    }
    internal void SetColor(PackedColor5 value)
    {
        color = value;
    }
    internal PatternData GetPattern()
    {
        return pattern;
    }
    internal void SetPattern(PatternData value)
    {
        pattern = value;
    }
    internal DisposableResource CreateBrush()
    {
        switch (style)
        {
            default:
                break;
            case BrushStyle.BS_SOLID:
                return new PathAdapter(GetColor().ToColor());
            case BrushStyle.BS_NULL:
                return null;
            case BrushStyle.BS_HATCHED:
                return new ArcGeometry2((HatchStyle2)GetPattern(), GetColor().ToColor());
        }
        return new PathAdapter(Color2.GetDefault());
    }
}
