/*
 * A list of document items whose ContainsType compares exact runtime types, so subclass instances
 * do not match.
 */
using System;
using System.Collections.Generic;

internal sealed class TypedItemList : System.Collections.Generic.List<IDocumentItem>
{
    public TypedItemList()
    {
    }

    public bool ContainsType(Type type)
    {
        foreach (var item in this)
        {
            if (item.GetType() == type)
            {
                return true;
            }
        }

        return false;
    }
}
