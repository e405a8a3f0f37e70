/*
 * Holds a fixed tag-class value, a byte contents value built from a big number, and optional tag
 * info and flags. The constructors check the number against the declared bit count and size the
 * bytes to whole octets; GetDataHandle emits the four parts in a fixed order as an ItemList2. The
 * static From methods return null for null, pass an existing instance through, or build one from
 * ValueList2 results.
 */
using System;

internal sealed partial class DerBitString : DocumentHandleBase
{
    private readonly IntegerValue tagClass;

    private readonly Asn1Factory contents;

    private readonly DocumentHandleBase tagInfo;

    private readonly CategoryFilter bitFlags;

    public DerBitString(int bitString, BigNumber2 innerBitString)
        : this(bitString, innerBitString, null)
    {
    }

    public DerBitString(int bitString, BigNumber2 innerBitString, DocumentHandleBase tagInfo)
        : this(bitString, innerBitString, null, tagInfo)
    {
    }

    public DerBitString(int bitString, BigNumber2 innerBitString, CategoryFilter flags, DocumentHandleBase tagInfo)
    {
        if (innerBitString == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1245978969));
        }

        // The declared bit count may not be smaller than what innerBitString.eugp() reports; a
        // smaller one throws ArgumentException.
        if (bitString < innerBitString.eugp())
        {
            throw new ArgumentException(StringTable.cgza(1245978966), StringTable.cgza(1245978935));
        }

        // Rounds the bit count up to whole bytes: 12 bits gives (12 + 7) / 8 = 2, 16 gives 2, 17
        // gives 3.
        byte[] bytes = BigMath.cqiz((bitString + 7) / 8, innerBitString);
        tagClass = IntegerValue.dbxb;
        contents = new BinaryValue(bytes);
        this.tagInfo = tagInfo;
        bitFlags = flags;
    }

    public static DerBitString FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        if (obj is DerBitString result)
        {
            return result;
        }

        return new DerBitString(ValueList2.brye(obj));
    }

    public static DerBitString FromTagged(ValueSource2 taggedObject, bool declaredExplicit)
    {
        return new DerBitString(ValueList2.brye(taggedObject, declaredExplicit));
    }

    public static DerBitString FromTaggedImplicit(ValueSource2 taggedObject, bool declaredExplicit)
    {
        return new DerBitString(ValueList2.bryf(taggedObject, declaredExplicit));
    }

    public IntegerValue GetTagClass()
    {
        return tagClass;
    }

    public Asn1Factory GetContents()
    {
        return contents;
    }

    public DocumentHandleBase GetTagInfo()
    {
        return tagInfo;
    }

    public CategoryFilter GetBitFlags()
    {
        return bitFlags;
    }

    public BigNumber2 GetEncodedValue()
    {
        return BigMath.cqiz(contents.egcf());
    }

    public CategoryFilter GetFlagsRaw()
    {
        return bitFlags;
    }

    public Asn1Object GetEncodedTagInfo()
    {
        return tagInfo?.GetDataHandle();
    }

    public override Asn1Object GetDataHandle()
    {
        // Order matters: tagClass and contents first, then tagInfo and bitFlags through the acer
        // overload with indexes 0 and 1.
        ItemList items = new ItemList(4);
        items.acer(tagClass, contents);
        items.acer(true, 0, tagInfo);
        items.acer(true, 1, bitFlags);
        return new ItemList2(items);
    }
}
