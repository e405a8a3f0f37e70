/// <summary>
/// Accepts render options whose margin depth is at least this object's GetTypeCode value.
/// </summary>
internal sealed class DepthFilter : TypedObjectBase
{
    public override bool Matches(RenderOptions4 options)
    {
        return (options.GetMargins().GetDepth() >= GetTypeCode());
    }
}
