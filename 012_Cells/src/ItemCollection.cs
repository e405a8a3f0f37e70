/*
 * Wraps an ASN.1 element set whose elements must all be DerUtf8String. The set constructor checks
 * every element first, and the single-string constructor wraps one string in a DerSequence.
 * FromSource parses a source into an element set and passes it through FromObject. GetIdentity
 * hands back the wrapped set itself.
 */
using System;
using System.Collections;

internal sealed class ItemCollection : SerializableBase
{
    internal ElementSet Items;

    public ItemCollection(ElementSet items)
    {
        // Any element that is not a DerUtf8String throws ArgumentException before Items is
        // assigned; an empty set passes.
        IEnumerator enumerator = items.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current is DerUtf8String)
                    continue;
                throw new ArgumentException(StringPool.Lookup(-188232889));
            }
        }
        finally
        {
            // The enumerator is disposed in finally, so it is also released when the check throws.
            IDisposable disposable = enumerator as IDisposable;
            disposable?.Dispose();
        }
        Items = items;
    }

    public ItemCollection(DerUtf8String item)
    {
        Items = new DerSequence((SerializableBase)item);
    }

    public static ItemCollection FromSource(Source source, bool explicitTagging)
    {
        return FromObject(ElementSet.FromAsn1Object(source, explicitTagging));
    }

    public static ItemCollection FromObject(object value)
    {
        // An existing wrapper is returned as is, an ElementSet is wrapped after the element check,
        // and anything else, null included, throws ArgumentException.
        if (value is ItemCollection)
            return (ItemCollection)value;
        return value is ElementSet ? new ItemCollection((ElementSet)value) : throw new ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188232936));
    }

    public int ItemCount()
    {
        return Items.Count();
    }

    public int CountItems()
    {
        return Items.Count();
    }

    public DerUtf8String this[int index]
    {
        get
        {
            // The cast holds for sets that passed the constructor check.
            return (DerUtf8String)Items[index];
        }
    }

    public DerUtf8String GetItem(int index)
    {
        return this[index];
    }

    public override Asn1Object GetIdentity()
    {
        return Items;
    }
}
