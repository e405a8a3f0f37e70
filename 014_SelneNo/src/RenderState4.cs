/// <summary>
/// Mutable holder for a Jpeg2000Marker, a SecondaryState and a ReadBlockHandler, each exposed
/// through a plain getter and setter; nothing is validated, and each field stays null until set.
/// </summary>
internal sealed class RenderState4
{
    private Jpeg2000Marker primary;
    private SecondaryState secondary;
    private ReadBlockHandler tertiary;

    public Jpeg2000Marker GetPrimary()
    {
        return primary;
    }

    public void SetPrimary(Jpeg2000Marker value)
    {
        primary = value;
    }

    public SecondaryState GetSecondary()
    {
        return secondary;
    }

    public void SetSecondary(SecondaryState value)
    {
        secondary = value;
    }

    public ReadBlockHandler GetTertiary()
    {
        return tertiary;
    }

    public void SetTertiary(ReadBlockHandler value)
    {
        tertiary = value;
    }
}
