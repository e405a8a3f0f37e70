/*
 * Holds two required big-integer values and an optional third as an ASN.1 structure. It is built
 * either from numbers or from a decoded sequence, and it encodes as a DER sequence of two or three
 * elements.
 */
using System.Collections;

internal sealed class CompositeGroup : AsnEncodable
{

    internal OctetStringWrapper firstItem;

    internal OctetStringWrapper secondItem;

    internal OctetStringWrapper thirdItem;

    public CompositeGroup(BigNumber first, BigNumber second, int third)
    {
        firstItem = new OctetStringWrapper(first);
        secondItem = new OctetStringWrapper(second);
        // A third value of 0 is not stored, so GetThird returns null and GetContent emits only two
        // elements.
        if (third != 0)
        {
            thirdItem = new OctetStringWrapper(third);
        }
    }

    public CompositeGroup(EncodableSequence sequence)
    {
        IEnumerator enumerator = sequence.GetEnumerator();
        enumerator.MoveNext();
        firstItem = (OctetStringWrapper)enumerator.Current;
        enumerator.MoveNext();
        secondItem = (OctetStringWrapper)enumerator.Current;
        // Items are taken by position; the third element is optional and any elements past it are
        // ignored.
        if (enumerator.MoveNext())
        {
            thirdItem = (OctetStringWrapper)enumerator.Current;
        }
    }

    public BigNumber GetFirst()
    {
        return firstItem.ToPositiveBigInteger();
    }

    public BigNumber GetSecond()
    {
        return secondItem.ToPositiveBigInteger();
    }

    public BigNumber GetThird()
    {
        if (thirdItem == null)
        {
            return null;
        }
        return thirdItem.ToPositiveBigInteger();
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] items = new AsnEncodable[2];
        items[0] = firstItem;
        items[1] = secondItem;
        ItemList list = new ItemList(items);
        if (thirdItem != null)
        {
            list.AddRange(new AsnEncodable[] { thirdItem });
        }
        return new DerSequence(list);
    }
}
