/// <summary>
/// Returns 1 when GetTag() is exactly "dxf" (case-sensitive), otherwise 0.
/// </summary>
internal sealed class BoolOptionRule : IndexedItem5
{
    [System.Runtime.CompilerServices.SpecialName]
    public override int __n46d801726efdee855e7ad1e0()
    {
        return GetTag() == "dxf" ? 1 : 0;
    }
}
