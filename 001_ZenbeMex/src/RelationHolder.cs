/*
 * Holds an optional MergeResult, given directly or read from one property-bag entry; it stays null
 * when that entry is absent.
 */
using ZenbeMex.Markup;

internal sealed class RelationHolder
{
    readonly MergeResult mapping;

    internal RelationHolder(PropertyBag2 properties)
    {
        PropertyValue value = properties[StringTable.cgza(1247612037)];
        if (value != null)
        {
            mapping = value.bmlt();
        }
    }

    internal RelationHolder(MergeResult mapping)
    {
        this.mapping = mapping;
    }

    internal MergeResult GetMapping()
    {
        return mapping;
    }
}
