/// <summary>
/// Only passes one fixed string-table entry to the StringIDType base.
/// </summary>
internal sealed class ResourceStyle : StringIDType
{
    internal ResourceStyle()
        : base(StringTable.Get(1247618563))
    {
    }
}
