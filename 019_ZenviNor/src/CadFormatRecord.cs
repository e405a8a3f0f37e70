/// <summary>
/// Holds an outline shape and a fill transform as two separate fields, each read and replaced
/// through its own getter and setter.
/// </summary>
internal sealed class CadFormatRecord : ContextHolder7
{
    private OutlineShape _outline;
    private FillTransform _fill;

    public OutlineShape GetOutline()
    {
        return _outline;

    }

    public void SetOutline(OutlineShape hatchStyle)
    {
        this._outline = hatchStyle;
    }

    public FillTransform GetFill()
    {
        return _fill;
    }

    public void SetFill(FillTransform boundaryType)
    {
        this._fill = boundaryType;
    }
}
