/*
 * Holds a list of StringProperty items, starting empty, and dispatches itself to a RecordVisitor
 * through VisitRecord64.
 */
using System.Collections.Generic;
[Tag]
internal sealed partial class ItemList4 : EntityWithChildren
{
    public ItemList4()
    {
        SetStyleRef(ObjectType.IDBUFFER);
        items = new List<StringProperty>();
    }
    public List<StringProperty> GetItems()
    {
        return items;
    }
    /// <summary>
    /// Replaces the list reference itself, so later GetItems calls return the caller's list,
    /// including null.
    /// </summary>
    public void SetItems(List<StringProperty> value)
    {
        items = value;
    }
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord64(this);
    }
}
