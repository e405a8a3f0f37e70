/*
 * List of IRange2 items whose ContainsExactType compares runtime types exactly, so subclasses of
 * the given type do not count.
 */
using System;
using System.Collections.Generic;

internal sealed class TypedItemList : List<IRange2>
{
    public TypedItemList()
    {
    }

    public bool ContainsExactType(Type type)
    {
        foreach (IRange2 item in this)
        {
            if (item.GetType() == type)
            {
                return true;
            }
        }
        return false;
    }
}
