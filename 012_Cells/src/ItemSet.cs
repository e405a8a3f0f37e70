/*
 * Wraps an ElementSet and presents it as Credentials; built from Credentials the set is a
 * DerSequence, and GetIdentity returns the wrapped set itself.
 */
using System;

internal sealed class ItemSet : SerializableBase
{
    private ElementSet elements;
    private ItemSet(ElementSet source)
    {
        elements = source;
    }
    public ItemSet(params Credentials[] items)
    {
        this.elements = new DerSequence(items);
    }
    public static ItemSet FromObject(object value)
    {
        // An existing ItemSet is returned as is, a bare ElementSet is wrapped, and anything else
        // throws ArgumentException naming its type.
        if (value is ItemSet) return (ItemSet)value;
        if (value is ElementSet) return new ItemSet((ElementSet)value);
        throw new System.ArgumentException("不受支持的类型-associated hieObj type is not supported" + StreamUtil.GetTypeName(value), "pExcelObj");
    }
    public Credentials[] ToArray()
    {
        // Builds a new array on each call, converting every element through Credentials.avsw in
        // order.
        Credentials[] result = new Credentials[elements.Count()];
        for (int index = 0; index != result.Length; index++)
            result[index] = Credentials.avsw(elements[index]);
        return result;
    }
    public override Asn1Object GetIdentity()
    {
        return elements;
    }
}
