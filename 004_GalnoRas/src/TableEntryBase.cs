/// <summary>
/// Abstract IShapeStyle whose subclasses supply a readable and writable TableType string.
/// </summary>
internal abstract class TableEntryBase : IShapeStyle
{
    internal abstract string TableType
    {
        get;
        set;
    }

}
