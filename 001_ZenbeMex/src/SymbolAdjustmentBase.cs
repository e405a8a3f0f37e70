/// <summary>
/// Operation of layout kind 11 that converts item values into a color through its color map. aegp
/// passes the color, then the map itself, to dsvs on cqft().elmg() when secondary was set, or to
/// dsvp otherwise. The base constructor reads path.cuik, so path must not be null.
/// </summary>
internal abstract class SymbolAdjustmentBase : OperationBase
{
    private readonly bool useSecondaryTarget;
    private ColorMapBase innerPath;

    protected SymbolAdjustmentBase(bool secondary, BlockSource source, ColorMapBase path) : base((LayoutKind)11, source, path.cuik)
    {
        useSecondaryTarget = secondary;
        SetInnerPath(path);
    }

    protected ColorMapBase GetInnerPath()
    {
        return innerPath;
    }

    protected void SetInnerPath(ColorMapBase value)
    {
        innerPath = value;
    }

    protected override void aegp(ItemList<float> items)
    {
        ColorValue2 color = GetInnerPath().ToRgb((SpanView<float>)items.bfca());
        if (useSecondaryTarget)
        {
            cqft().elmg().dsvs(color);
            cqft().elmg().dsvs(GetInnerPath());
        }
        else
        {
            cqft().elmg().dsvp(color);
            cqft().elmg().dsvp(GetInnerPath());
        }
    }
}
