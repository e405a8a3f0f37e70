/*
 * Holds a key and a value and turns them into an ItemList2 of the two in GetDataHandle. It can be
 * built directly, from a string paired with NullKey.ddua, or from a ValueList2 that must hold
 * exactly two items, key first.
 */
using System;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable 1591

internal sealed class NamedValue : DocumentHandleBase
{
    private readonly ItemKey2 key;
    private readonly DocumentHandleBase value;
    private NamedValue(ValueList2 list)
    {
        int count = list.Count;
        // Any other count, including zero, throws ArgumentException with the count appended to the
        // message.
        if (count != 2)
        {
            throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1246087172));
        }
        key = ItemKey2.FromObject(list[0]);
        value = list[1];
    }
    public NamedValue(ItemKey2 d, DocumentHandleBase e)
    {
        // Both parts are required here; only the string constructor supplies a key itself.
        key = d ?? throw new ArgumentNullException(StringTable.cgza(1246089201));
        value = e ?? throw new ArgumentNullException(StringTable.cgza(1246089198));
    }
    public NamedValue(string d)
    {
        key = NullKey.ddua;
        value = new DerIA5String(d);
    }
    /// <summary>
    /// Null yields null, an existing NamedValue is returned as is, and anything else goes through
    /// ValueList2.brye and the two-item check.
    /// </summary>
    public static NamedValue FromObject(object source)
    {
        if (source == null)
        {
            return null;
        }
        if (source is NamedValue namedValue)
        {
            return namedValue;
        }
        return new NamedValue(ValueList2.brye(source));
    }
    public static NamedValue FromSource(ValueSource2 source, bool explicitTagging)
    {
        return new NamedValue(ValueList2.brye(source, explicitTagging));
    }
    public static NamedValue FromSourceAlternate(ValueSource2 source, bool explicitTagging)
    {
        return new NamedValue(ValueList2.bryf(source, explicitTagging));
    }
    public ItemKey2 GetKey()
    {
        return key;
    }
    public DocumentHandleBase GetValue()
    {
        return value;
    }
    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(key, value);
    }
}
#pragma warning restore 1591
