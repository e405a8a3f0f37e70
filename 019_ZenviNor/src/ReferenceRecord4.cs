/// <summary>
/// A shape record carrying a brush style, a parameter mode and a shallow-cloneable object, each
/// behind a plain get/set pair that stores the given value without checks or copying.
/// </summary>
internal sealed class ReferenceRecord4 : ShapeRecord5
{
    private BrushStyle primary;

    private ParameterMode secondary;

    private ShallowCloneable tertiary;

    internal BrushStyle GetPrimary()
    {
        return primary;
    }

    internal void SetPrimary(BrushStyle value)
    {
        primary = value;
    }

    internal ParameterMode GetSecondary()
    {
        return secondary;
    }

    internal void SetSecondary(ParameterMode value)
    {
        secondary = value;
    }

    internal ShallowCloneable GetTertiary()
    {
        return tertiary;
    }

    internal void SetTertiary(ShallowCloneable value)
    {
        tertiary = value;
    }
}
