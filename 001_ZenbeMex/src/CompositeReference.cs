/*
 * Pairs a primary ItemKey2 with an optional GeneralName array and encodes both, primary first, as
 * an ItemList2. Construction needs at least one of the two parts. The static factories either
 * reuse an existing instance or build a new one from a ValueList2 result.
 */
using System;

internal sealed class CompositeReference : DocumentHandleBase
{
    public CompositeReference(ItemKey2 d) : this(d, null)
    {
    }

    public CompositeReference(GeneralName[] d) : this(null, d)
    {
    }

    public CompositeReference(ItemKey2 d, GeneralName[] e)
    {
        // Either part may be null, but not both; with both null the constructor throws
        // ArgumentException.
        if (d == null && e == null)
        {
            throw new ArgumentException(StringTable.Get(1246088919));
        }
        this.contentType = d;
        this.contentTypeExtensions = e;
    }

    public static CompositeReference FromObject(object d)
    {
        if (d == null)
        {
            return null;
        }
        // An existing instance is returned as is, not copied. Any other non-null object is
        // converted through ValueList2.GetInstance.
        CompositeReference reference = d as CompositeReference;
        if (reference != null)
        {
            return reference;
        }
        return new CompositeReference(ValueList2.GetInstance(d));
    }

    public static CompositeReference FromSource(ValueSource2 d, bool e)
    {
        return new CompositeReference(ValueList2.GetInstance(d, e));
    }

    public static CompositeReference FromSourceAlt(ValueSource2 d, bool e)
    {
        return new CompositeReference(ValueList2.GetTaggedInstance(d, e));
    }

    public ItemKey2 GetPrimary()
    {
        return this.contentType;
    }

    public GeneralName[] GetSecondary()
    {
        return this.contentTypeExtensions;
    }

    public override Asn1Object GetDataHandle()
    {
        ItemList items = new ItemList(2);
        items.Add(this.contentType);
        // The list always gets exactly two entries, primary then secondary, and the secondary
        // array passes through CreateOrNull, which receives it even when it is null.
        items.Add(ItemList2.CreateOrNull(this.contentTypeExtensions));
        return new ItemList2(items);
    }

    private readonly ItemKey2 contentType;

    private readonly GeneralName[] contentTypeExtensions;
}
