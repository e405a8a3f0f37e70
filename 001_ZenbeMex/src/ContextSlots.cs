/// <summary>
/// Holds four unrelated references for a shared context, each behind a plain getter and setter
/// pair. Every slot starts null, the setters accept null and check nothing, and no slot depends on
/// another, so they can be filled in any order.
/// </summary>
internal sealed class ContextSlots
{
    private FormatSettings5 _primary;

    private ShapeProperties _secondary;

    private ParagraphFormat2 _tertiary;

    private ServiceContainer _quaternary;

    public ContextSlots()
    {
    }

    internal FormatSettings5 GetPrimary()
    {
        return _primary;
    }

    internal void SetPrimary(FormatSettings5 value)
    {
        _primary = value;
    }

    internal ShapeProperties GetSecondary()
    {
        return _secondary;
    }

    internal void SetSecondary(ShapeProperties value)
    {
        _secondary = value;
    }

    internal ParagraphFormat2 GetTertiary()
    {
        return _tertiary;
    }

    internal void SetTertiary(ParagraphFormat2 value)
    {
        _tertiary = value;
    }

    internal ServiceContainer GetQuaternary()
    {
        return _quaternary;
    }

    internal void SetQuaternary(ServiceContainer value)
    {
        _quaternary = value;
    }
}
