/// <summary>
/// Matches a key whose margin count equals a nonzero type code, or is above zero when the code is
/// 0.
/// </summary>
internal sealed class CountFilter : TypedObjectBase
{
    public override bool Matches(RenderOptions4 key)
    {
        if (GetTypeCode() != 0)
        {
            return key.GetMargins().GetCount() == GetTypeCode();
        }
        return key.GetMargins().GetCount() > GetTypeCode();
    }
}
