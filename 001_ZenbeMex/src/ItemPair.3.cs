/*
 * Holds an immutable pair of a CertificateChain2 and a HeaderBlock, and returns it as a
 * two-element composite. A pair is built from two parts, from a chain plus a BigNumber wrapped in
 * a new HeaderBlock, from an IPositionHolder, or from an ArgumentList read from an object or a
 * SourceStream. That list must hold exactly two items.
 */
using System;

internal sealed class ItemPair : NodeBase2
{
    private readonly CertificateChain2 first;

    private readonly HeaderBlock second;

    /// <summary>
    /// Any count other than two throws ArgumentException, with the actual count in the message.
    /// Item 0 becomes the chain and item 1 the header.
    /// </summary>
    private ItemPair(ArgumentList items)
    {
        int count = items.Count;
        if (count != 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077944832));
        }

        this.first = CertificateChain2.GetInstance(items[0]);
        this.second = HeaderBlock.GetInstance(items[1]);
    }

    public ItemPair(CertificateChain2 first, BigNumber value)
    {
        this.first = first ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944771));
        this.second = new HeaderBlock(value);
    }

    public ItemPair(CertificateChain2 first, HeaderBlock second)
    {
        this.first = first ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944790));
        this.second = second ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944793));
    }

    /// <summary>
    /// Unlike the other public constructors, this one does not check the holder's values for null.
    /// </summary>
    public ItemPair(IPositionHolder holder)
    {
        this.first = holder.GetChain();
        this.second = holder.GetHeader();
    }

    /// <summary>
    /// Returns null for null and the same instance for an ItemPair; anything else is parsed as a
    /// two-item list.
    /// </summary>
    public static ItemPair FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        ItemPair pair = value as ItemPair;
        if (pair != null)
        {
            return pair;
        }

        return new ItemPair(ArgumentList.GetInstance(value));
    }

    public static ItemPair FromValue(SourceStream source, bool explicitTag)
    {
        return new ItemPair(ArgumentList.GetInstance(source, explicitTag));
    }

    public static ItemPair FromAlternateSource(SourceStream source, bool explicitTag)
    {
        return new ItemPair(ArgumentList.GetAlternateInstance(source, explicitTag));
    }

    public CertificateChain2 GetFirst()
    {
        return first;
    }

    /// <summary>
    /// GetLeft and GetRight return the same fields as GetFirst and GetSecond.
    /// </summary>
    public CertificateChain2 GetLeft()
    {
        return first;
    }

    public HeaderBlock GetSecond()
    {
        return second;
    }

    public HeaderBlock GetRight()
    {
        return second;
    }

    public override AsnObject CreateComposite()
    {
        return new ValueCollection2(first, second);
    }
}
