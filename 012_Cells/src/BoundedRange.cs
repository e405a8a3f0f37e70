/*
 * Holds a domain value with lower and upper bounds and converts them to and from a three-element
 * DER sequence. The private constructor parses an ElementSet in the order domain, lower, upper,
 * and GetIdentity writes them back in that same order. The public constructor builds the bounds
 * from plain integers instead.
 */
using System;

internal sealed class BoundedRange : SerializableBase
{
    internal ScalarValue domain;
    internal Header lower;
    internal Header upper;

    private BoundedRange(ElementSet elements)
    {
        if (elements.Count() != 3)
        {
            int count = elements.Count();
            throw new ArgumentException(StringPool.Lookup(-188232360) + count.ToString(), StringPool.Lookup(-188307779));
        }
        domain = ScalarValue.FromObject(elements[0]);
        lower = Header.GetInstance(elements[1]);
        upper = Header.GetInstance(elements[2]);
    }

    public BoundedRange(ScalarValue domain, int lowerBound, int upperBound)
    {
        this.domain = domain;
        lower = new Header(lowerBound);
        upper = new Header(upperBound);
    }

    public static BoundedRange FromObject(object obj)
    {
        // Null and existing instances pass through unchanged; an ElementSet is parsed, and any
        // other type is rejected with its type name in the message.
        if (obj == null || obj is BoundedRange)
            return (BoundedRange)obj;
        if (obj is ElementSet)
            return new BoundedRange(ElementSet.FromObject(obj));
        throw new ArgumentException(StringPool.Lookup(-188308791) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188307834));
    }

    public ScalarValue Domain()
    {
        return domain;
    }

    public BigNumber2 Lower()
    {
        return lower.ToBigInteger();
    }

    public BigNumber2 Upper()
    {
        return upper.ToBigInteger();
    }

    public override Asn1Object GetIdentity()
    {
        SerializableBase[] items = new SerializableBase[3];
        items[0] = domain;
        items[1] = lower;
        items[2] = upper;
        return new DerSequence(items);
    }
}
