/*
 * Holds a pair of an ItemKey2 key (lowerBound) and an Asn1Object value (upperBound), read from and
 * written as a two-element list. The static From methods parse an existing two-item list, while
 * the public constructors pick a fixed key from CoreTags and build the value from a number or from
 * two to four integers. GetDataHandle rebuilds a two-item list from the stored pair, so parsed and
 * constructed instances encode the same way.
 */
using System;

internal sealed class BoundedRange2 : DocumentHandleBase
{
    private readonly ItemKey2 lowerBound;
    private readonly Asn1Object upperBound;

    /// <summary>
    /// Any element count other than two throws, with the actual count appended to the message.
    /// </summary>
    BoundedRange2(ValueList2 list)
    {
        int count = list.Count;
        if (count != 2)
        {
            throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1246075444));
        }

        lowerBound = ItemKey2.FromObject(list[0]);
        upperBound = list[1].GetDataHandle();
    }

    public BoundedRange2(BigNumber2 number)
    {
        lowerBound = CoreTags.coia;
        upperBound = new IntegerValue(number);
    }

    /// <summary>
    /// Passes 0 for third and fourth, so it always takes the coid branch of the four-argument
    /// constructor.
    /// </summary>
    public BoundedRange2(int first, int second)
        : this(first, second, 0, 0)
    {
    }

    /// <summary>
    /// first is always added. When third is 0, fourth must also be 0, and second goes in under
    /// CoreTags.coid. Otherwise second &lt; third &lt; fourth must hold strictly, and those three
    /// go in as a nested list under CoreTags.coie. For example, (1, 2, 3, 4) passes but (1, 2, 2,
    /// 4) throws.
    /// </summary>
    public BoundedRange2(int first, int second, int third, int fourth)
    {
        lowerBound = CoreTags.coib;
        ItemList items = new ItemList(3);
        items.acer(new IntegerValue(first));
        if (third == 0)
        {
            if (fourth != 0)
            {
                throw new ArgumentException(StringTable.cgza(1246075425));
            }

            items.acer(CoreTags.coid, new IntegerValue(second));
        }
        else
        {
            if (third <= second || fourth <= third)
            {
                throw new ArgumentException(StringTable.cgza(1246075425));
            }

            items.acer(CoreTags.coie, new ItemList2(new DocumentHandleBase[] { new IntegerValue(second), new IntegerValue(third), new IntegerValue(fourth) }));
        }

        upperBound = new ItemList2(items);
    }

    /// <summary>
    /// Returns null for null and the same instance when it is already a BoundedRange2; otherwise it
    /// parses through ValueList2.brye and the two-element check.
    /// </summary>
    public static BoundedRange2 FromObject(object source)
    {
        if (source == null)
        {
            return null;
        }

        BoundedRange2 range = source as BoundedRange2;
        if (range != null)
        {
            return range;
        }

        return new BoundedRange2(ValueList2.brye(source));
    }

    public static BoundedRange2 FromSource(ValueSource2 source, bool strict)
    {
        return new BoundedRange2(ValueList2.brye(source, strict));
    }

    /// <summary>
    /// Unlike FromObject, a null handle throws here, and null comes back when brye yields no list.
    /// </summary>
    public static BoundedRange2 FromValue(DocumentHandleBase handle)
    {
        if (handle == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246075405));
        }

        BoundedRange2 range = handle as BoundedRange2;
        if (range != null)
        {
            return range;
        }

        ValueList2 list = ValueList2.brye(handle);
        if (list != null)
        {
            return new BoundedRange2(list);
        }

        return null;
    }

    /// <summary>
    /// Same as FromSource except that the list is parsed through ValueList2.bryf instead of brye.
    /// </summary>
    public static BoundedRange2 FromSourceLoose(ValueSource2 source, bool strict)
    {
        return new BoundedRange2(ValueList2.bryf(source, strict));
    }

    public ItemKey2 GetLowerBound()
    {
        return lowerBound;
    }

    public ItemKey2 GetLowerBoundNode()
    {
        return lowerBound;
    }

    public Asn1Object GetUpperBound()
    {
        return upperBound;
    }

    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(lowerBound, upperBound);
    }
}
