/*
 * Holds an object identifier paired with any encodable value, built directly or from a sequence
 * through FromObject, and re-encodes the pair as a two-element DER sequence in the same order.
 */
using System;

internal sealed class NodePair : AsnEncodable
{
    private readonly ObjectIdentifier first;
    private readonly AsnEncodable second;

    /// <summary>
    /// Reads element 0 as the identifier and element 1 as the value; a first element that is not an
    /// ObjectIdentifier throws InvalidCastException, and later elements are not read.
    /// </summary>
    private NodePair(EncodableSequence sequence)
    {
        first = (ObjectIdentifier)sequence[0];
        second = sequence[1];
    }

    public NodePair(ObjectIdentifier first, AsnEncodable second)
    {
        this.first = first;
        this.second = second;
    }

    /// <summary>
    /// An existing pair is returned as is, not copied; a null obj reaches obj.GetType() and throws
    /// NullReferenceException instead of the ArgumentException.
    /// </summary>
    public static NodePair FromObject(object obj)
    {
        if (obj is NodePair)
        {
            return (NodePair)obj;
        }
        if (obj is EncodableSequence)
        {
            return new NodePair((EncodableSequence)obj);
        }
        throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    public ObjectIdentifier GetFirst()
    {
        return first;
    }

    public AsnEncodable GetSecond()
    {
        return second;
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] items = new AsnEncodable[2];
        items[0] = first;
        items[1] = second;
        return new DerSequence(items);
    }
}
