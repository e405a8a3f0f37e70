/*
 * Wraps a byte content source as an AsnObject. An instance comes from raw bytes or from an
 * ArgumentList holding exactly one item, and the static factories route null, existing instances
 * and other inputs toward that second constructor. Element, slice, reader, range, equality and
 * hash requests are all answered by the ValueCollection2 that ToPrimitive builds from the content.
 */
using System;

internal sealed class BerSequence : AsnObject
{
    private readonly ByteSource2 content;

    public BerSequence(byte[] data)
    {
        this.content = ByteSequence.FromBytes(data);
    }
    
    [Obsolete("Use 'GetInstance' instead")]
    public BerSequence(ArgumentList arguments)
    {
        int count = arguments.Count;
        // Any count other than one, such as 0 or 2, throws ArgumentException with the actual count
        // appended to the message.
        if (count != 1)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(),
                StringTable2.Lookup(-2077793473));
        }
        this.content = ByteSource2.cqyu(arguments[0]);
    }

    public static BerSequence FromObject(object value)
    {
        // Null maps to null and an existing BerSequence comes back unchanged; anything else goes
        // through ArgumentList.amml and the one-item constructor.
        if (value == null)
        {
            return null;
        }
        if (value is BerSequence)
        {
            return (BerSequence)value;
        }
        return new BerSequence(ArgumentList.amml(value));
    }

    public static BerSequence FromEncodable(SourceStream source, bool isExplicit)
    {
        return new BerSequence(ArgumentList.amml(source, isExplicit));
    }

    public static BerSequence FromPrimitive(NodeBase2 node)
    {
        // Unlike FromObject, a null node throws here, while a node that amml cannot turn into an
        // ArgumentList yields null.
        if (node == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077793484));
        }
        BerSequence sequence = (object)node as BerSequence;
        if (sequence != null)
        {
            return sequence;
        }
        ArgumentList arguments = ArgumentList.amml(node);
        if (arguments != null)
        {
            return new BerSequence(arguments);
        }
        return null;
    }

    public static BerSequence FromBer(SourceStream source, bool isExplicit)
    {
        // Differs from FromEncodable only in reading the stream through ammm instead of amml.
        return new BerSequence(ArgumentList.ammm(source, isExplicit));
    }

    public byte[] GetEncoded()
    {
        return ByteArrayHelper.achy(content.cqyw());
    }

    public AsnObject ToPrimitive()
    {
        // A new ValueCollection2 is built on every call, so each override below builds one per
        // call.
        return new ValueCollection2((NodeBase2)content);
    }

    internal override IFrameSink GetElement(int index)
    {
        return this.ToPrimitive().GetElement(index);
    }

    internal override IFrameSink GetSlice(int index, int offset, int length)
    {
        return this.ToPrimitive().GetSlice(index, offset, length);
    }

    internal override OrderedItem GetReader()
    {
        return this.ToPrimitive().GetReader();
    }

    internal override OrderedItem GetRange(int start, int end)
    {
        return this.ToPrimitive().GetRange(start, end);
    }

    protected override bool IsEqualTo(AsnObject other)
    {
        return this.ToPrimitive().aszd(other);
    }

    protected override int ComputeHash()
    {
        return this.ToPrimitive().aszd();
    }
}
