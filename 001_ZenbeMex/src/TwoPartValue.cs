/*
 * Holds a pair made of a CertificateChain2 and a HeaderBlock, convertible to and from a two-item
 * sequence. It can be built from an ArgumentList, from the parts directly, or from an
 * IPositionHolder. ToCompound writes the pair as a ValueCollection2 in the same first-then-second
 * order that the sequence constructor reads.
 */
using System;

internal sealed class TwoPartValue : NodeBase2
{
    private readonly CertificateChain2 bitCount;

    private readonly HeaderBlock membership;

    private TwoPartValue(ArgumentList theSeq)
    {
        int count = theSeq.Count;
        // Any count other than exactly two throws, with the count appended to the message; a
        // three-item list, for example, gives a message ending in 3.
        if (count != 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077925407));
        }
        bitCount = CertificateChain2.ehfp((object)theSeq[0]);
        membership = HeaderBlock.ewhj((object)theSeq[1]);
    }

    public TwoPartValue(CertificateChain2 numOfBits, BigNumber fullSetMembership)
    {
        bitCount = numOfBits ?? throw new ArgumentNullException(StringTable2.Lookup(-2077925858));
        // The BigNumber is wrapped in a new HeaderBlock.
        membership = new HeaderBlock(fullSetMembership);
    }

    public TwoPartValue(CertificateChain2 numOfBits, HeaderBlock setMembership)
    {
        bitCount = numOfBits ?? throw new ArgumentNullException(StringTable2.Lookup(-2077925877));
        membership = setMembership ?? throw new ArgumentNullException(StringTable2.Lookup(-2077925888));
    }

    public TwoPartValue(IPositionHolder holder)
    {
        bitCount = holder.epdz();
        membership = holder.epdy();
    }

    /// <summary>
    /// Null yields null and an existing instance is returned as it is. Anything else goes through
    /// ArgumentList.amml, and the resulting list must have exactly two items.
    /// </summary>
    public static TwoPartValue FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        if (obj is TwoPartValue result)
        {
            return result;
        }
        return new TwoPartValue(ArgumentList.amml(obj));
    }

    public static TwoPartValue FromSource(SourceStream taggedObject, bool declaredExplicit)
    {
        return new TwoPartValue(ArgumentList.amml(taggedObject, declaredExplicit));
    }

    /// <summary>
    /// Unlike FromObject, null input throws. A null result from amml yields null instead of
    /// reaching the constructor.
    /// </summary>
    public static TwoPartValue FromFug(NodeBase2 obj)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077925827));
        }
        if (obj is TwoPartValue result)
        {
            return result;
        }
        ArgumentList list = ArgumentList.amml(obj);
        if (list != null)
        {
            return new TwoPartValue(list);
        }
        return null;
    }

    public static TwoPartValue FromSourceAlt(SourceStream taggedObject, bool declaredExplicit)
    {
        return new TwoPartValue(ArgumentList.ammm(taggedObject, declaredExplicit));
    }

    public CertificateChain2 GetFirst()
    {
        return bitCount;
    }

    /// <summary>
    /// Returns the same field as GetFirst.
    /// </summary>
    public CertificateChain2 GetPrimary()
    {
        return bitCount;
    }

    public HeaderBlock GetSecond()
    {
        return membership;
    }

    public override AsnObject ToCompound()
    {
        return new ValueCollection2(bitCount, membership);
    }
}
