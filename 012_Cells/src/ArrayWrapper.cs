/*
 * Adapts an ElementSet into a SerializableBase whose identity is that set, and converts the set's
 * elements into a Converter3 array.
 */
using System;

internal sealed class ArrayWrapper : SerializableBase
{
    private readonly ElementSet owner;

    private ArrayWrapper(ElementSet owner)
    {
        this.owner = owner;
    }

    public static ArrayWrapper FromObject(object owner)
    {
        // An existing wrapper is returned as is and an ElementSet is wrapped; any other object,
        // including null, throws ArgumentException naming its type.
        if (owner is ArrayWrapper)
        {
            return (ArrayWrapper)owner;
        }
        if (owner is ElementSet)
        {
            return new ArrayWrapper((ElementSet)owner);
        }
        throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(owner), StringPool.Lookup(-188233670));
    }

    public Converter3[] ToArray()
    {
        // The array length comes from the set's count, and each element is converted by
        // Converter3.GetInstance in index order.
        Converter3[] array = new Converter3[owner.Count()];
        for (int i = 0; i != array.Length; i++)
        {
            array[i] = Converter3.GetInstance(owner[i]);
        }
        return array;
    }

    public override Asn1Object GetIdentity()
    {
        return owner;
    }
}
