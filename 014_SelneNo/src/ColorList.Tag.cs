/*
 * Builds a new ColorList and adds each item of this list to it, in enumeration order.
 */
using System;

[Tag]
internal sealed class ColorList
    : SelneNo.NonGenericList, ICloneable
{
    public object Clone()
    {
        ObjectContainer current;
        ColorList clone = new ColorList();
        foreach (ObjectContainer item in this)
        {
            current = item;
            clone.Add(current);
        }

        return clone;
    }
}
