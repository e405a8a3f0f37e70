/*
 * Abstract node in a schema tree that exposes its items and its parent. It is populated from date
 * fields, two schema elements and a collection.
 */
using System.Collections;

internal abstract class SchemaNode
{
    public abstract IItemCollection2 GetItems();

    public abstract void Populate(IDateFieldSet fields, SchemaElement first, SchemaElement second, ICollection items);

    public abstract SchemaNode GetParent();
}
