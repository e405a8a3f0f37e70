/// <summary>
/// Matches options whose margins' dphg value is at most GetTypeCode().
/// </summary>
internal sealed class SizeLimitFilter : TypedObjectBase
{
    public override bool Matches(RenderOptions4 options)
    {
        return options.GetMargins().dphg() <= GetTypeCode();
    }
}
