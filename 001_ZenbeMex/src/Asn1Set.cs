/*
 * Holds an immutable list of items that must each be an Asn1Factory. The list is built from byte
 * arrays, an arbitrary object or a value source, and the class answers count and octet-membership
 * queries. GetDataHandle exposes the list itself as the object's data.
 */
using System;

internal sealed class Asn1Set : DocumentHandleBase
{
    private readonly ValueList2 items;

    /// <summary>
    /// Rejects the whole list with an ArgumentException naming the type of the first item that is
    /// not an Asn1Factory.
    /// </summary>
    private Asn1Set(ValueList2 values)
    {
        for (int i = 0; i != values.Count; i++)
        {
            if (!(values[i] is Asn1Factory))
            {
                throw new ArgumentException(StringTable.Get(1246091279) + StringUtil.GetTypeName((object)values[i]));
            }
        }

        this.items = values;
    }

    public Asn1Set(params byte[][] values)
    {
        this.items = ItemList2.CreateFromArray<byte[]>(values, BinaryValue.FromBytesChecked);
    }

    /// <summary>
    /// Null gives null, and an existing Asn1Set is returned unchanged rather than wrapped again.
    /// </summary>
    public static Asn1Set FromObject(object obj)
    {
        if (obj == null)
            return null;

        Asn1Set answer = obj as Asn1Set;
        if (answer != null)
        {
            return answer;
        }

        return new Asn1Set(ValueList2.GetInstance(obj));
    }

    public static Asn1Set FromSource(ValueSource2 obj, bool explicitly)
    {
        return new Asn1Set(ValueList2.GetInstance(obj, explicitly));
    }

    public static Asn1Set FromSourceRaw(ValueSource2 obj, bool explicitly)
    {
        return new Asn1Set(ValueList2.GetInstanceRaw(obj, explicitly));
    }

    public int GetCount()
    {
        return items.Count;
    }

    /// <summary>
    /// Scans every item in order and compares its octets with v; an empty set returns false.
    /// </summary>
    public bool ContainsBytes(byte[] v)
    {
        foreach (DocumentHandleBase o in items)
        {
            byte[] value = ((Asn1Factory)o).GetOctets();
            if (ByteUtil.AreEqual(v, value))
            {
                return true;
            }
        }

        return false;
    }

    public override Asn1Object GetDataHandle()
    {
        return this.items;
    }
}
