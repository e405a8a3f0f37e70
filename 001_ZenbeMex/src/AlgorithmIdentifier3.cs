/*
 * Pairs an algorithm key with an optional parameters node, built either from a one- or two-element
 * argument list or from its two parts, and writes both back as a node collection. The second list
 * element is read through FromObjectWithTagAndClass with 128 and 0, and ToAsn1Object wraps
 * parameters in a PolyLinePath built with 0, so reading and writing must change together.
 */
using System;

internal sealed class AlgorithmIdentifier3 : NodeBase2
{
    private readonly ResourceKey2 algorithm;

    private readonly NodeBase2 parameters;

    private AlgorithmIdentifier3(ArgumentList d)
    {
        int count = d.Count;
        // An empty list, or one with three or more elements, throws, and the actual count is
        // appended to the message.
        if (count < 1 || count > 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077944479));
        }

        this.algorithm = ResourceKey2.eocj((object)d[0]);
        if (d.Count > 1)
        {
            this.parameters = SourceStream.FromObjectWithTagAndClass(d[1], 128, 0).GetConstructedContent();
        }
    }

    public AlgorithmIdentifier3(ResourceKey2 d, NodeBase2 e)
    {
        // A null key throws; null parameters are allowed and are then left out of ToAsn1Object's
        // output.
        this.algorithm = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944418));
        this.parameters = e;
    }

    /// <summary>
    /// Null gives null and an existing instance is returned unchanged; anything else must parse as
    /// an argument list.
    /// </summary>
    public static AlgorithmIdentifier3 FromObject(object d)
    {
        if (d == null)
        {
            return null;
        }
        AlgorithmIdentifier3 e = d as AlgorithmIdentifier3;
        if (e != null)
        {
            return e;
        }
        return new AlgorithmIdentifier3(ArgumentList.FromObject(d));
    }

    public static AlgorithmIdentifier3 FromTagged(SourceStream d, bool e)
    {
        return new AlgorithmIdentifier3(ArgumentList.FromStream(d, e));
    }

    public static AlgorithmIdentifier3 FromImplicit(SourceStream d, bool e)
    {
        return new AlgorithmIdentifier3(ArgumentList.ReadFromStream(d, e));
    }

    public ResourceKey2 GetAlgorithm()
    {
        return this.algorithm;
    }

    public NodeBase2 GetParameters()
    {
        return this.parameters;
    }

    public override AsnObject ToAsn1Object()
    {
        if (this.parameters != null)
        {
            return new NodeCollection2(this.algorithm, new PolyLinePath(0, this.parameters));
        }
        return new NodeCollection2(this.algorithm);
    }
}
