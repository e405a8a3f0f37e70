/// <summary>
/// A named element whose GetTables always reports the Point content category.
/// </summary>
internal sealed class PointObject : NamedElement2
{
    public override ContentCategory GetTables()
    {
        return ContentCategory.Point;
    }
}
