/*
 * Holds an algorithm identifier read from a sequence of one or two elements: a required first
 * element and an optional second parameters element. The factory methods turn an object or a
 * stream into an ArgumentList and pass it to the private constructor, which checks the element
 * count. ToAsn1Object rebuilds the sequence and leaves out the second element when it is absent.
 */
#pragma warning disable SA1308
using System;

/// <summary>
/// The DigestAlgorithmIdentifier object.
/// </summary>
internal sealed class CompositeSpec2 : NodeBase2
{
    private readonly HeaderBlock algorithm;
    private readonly GeneralName parameters;

    private CompositeSpec2(ArgumentList seq)
    {
        int count = seq.Count;
        // Only one or two elements are accepted; a three-element sequence, for example, throws
        // here with the count 3 appended to the message.
        if (count < 1 || count > 2)
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077927525));
        int index = 0;
        this.algorithm = HeaderBlock.ewhj((object) seq[index++]);
        if (index < count)
            this.parameters = GeneralName.eids((object) seq[index++]);
        if (index != count)
            throw new ArgumentException(StringTable2.Lookup(-2077907800), StringTable2.Lookup(-2077927536));
    }

    public static CompositeSpec2 Wrap(object obj)
    {
        if (obj == null)
            return (CompositeSpec2) null;
        // An existing instance is returned as it is rather than parsed again.
        return obj is CompositeSpec2 spec ? spec : new CompositeSpec2(ArgumentList.FromObject(obj));
    }

    public static CompositeSpec2 WrapWithFlag(SourceStream obj, bool explicitTagging)
    {
        return new CompositeSpec2(ArgumentList.FromStream(obj, explicitTagging));
    }

    public static CompositeSpec2 CreateAlternate(SourceStream obj, bool isExplicit)
    {
        return new CompositeSpec2(ArgumentList.ReadFromStream(obj, isExplicit));
    }

    /// <summary>Gets algorithm parameters.</summary>
    public GeneralName GetSecond()
    {
        return this.parameters;
    }

    /// <summary>
    /// Produce an object suitable for the Asn1OutputStream.
    /// <para />
    /// Here is the structure:
    /// <code>
    /// DigestAlgorithmIdentifier :: = AlgorithmIdentifier
    /// </code>
    /// </summary>
    public override AsnObject ToAsn1Object()
    {
        if (this.parameters != null)
            return (AsnObject) new ValueCollection2((NodeBase2) this.algorithm, (NodeBase2) this.parameters);
        return (AsnObject) new ValueCollection2((NodeBase2) this.algorithm);
    }
}
