/*
 * Holds an ASN.1 pair of an object identifier and a collection, built from two parts or from a
 * two-element sequence. FromObject returns an existing NodePair3 unchanged, parses sequences and
 * throws on other types. GetContent writes both parts back as a DER sequence in the same order.
 */
using System;

internal sealed class NodePair3 : AsnEncodable
{
    private ObjectIdentifier left;
    private Asn1Collection right;

    /// <summary>
    /// Element 0 must be an ObjectIdentifier and element 1 an Asn1Collection, or the casts throw
    /// InvalidCastException.
    /// </summary>
    public NodePair3(EncodableSequence array)
    {
        left = (ObjectIdentifier)array[0];
        right = (Asn1Collection)array[1];
    }

    public NodePair3(ObjectIdentifier value, Asn1Collection flag)
    {
        left = value;
        right = flag;
    }

    public static NodePair3 FromObject(object obj)
    {
        if (obj == null)
        {
            // Null input yields null rather than an exception.
            return default!;
        }

        if (obj is NodePair3 result)
        {
            return result;
        }

        if (obj is EncodableSequence array)
        {
            return new(array);
        }

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public ObjectIdentifier Left()
    {
        return left;
    }

    public Asn1Collection Right()
    {
        return right;
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[2]
        {
            left,
            right,
        });
    }
}
