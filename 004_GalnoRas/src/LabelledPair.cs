/*
 * Holds an ASN.1 pair of an object identifier and a collection. It is built either from a
 * two-element sequence or directly, and its content is a DER sequence of label then value. The
 * factory returns existing instances unchanged and parses sequences.
 */
using System;

internal class LabelledPair : AsnEncodable
{
    private readonly ObjectIdentifier _label;
    private readonly Asn1Collection _value;

    /// <summary>
    /// The sequence must hold exactly two elements; three throws "Bad sequence size: 3".
    /// </summary>
    private LabelledPair(EncodableSequence sequence)
    {
        if (sequence.GetCount() != 2)
        {
            throw new ArgumentException("Bad sequence size: " + sequence.GetCount());
        }

        _label = ObjectIdentifier.GetInstance(sequence[0]);
        _value = Asn1Collection.GetInstance((object)sequence[1]);
    }

    public LabelledPair(ObjectIdentifier label, Asn1Collection value)
    {
        _label = label;
        _value = value;
    }

    /// <summary>
    /// Null comes back as null and an existing instance unchanged; any type other than a sequence
    /// throws ArgumentException naming the type.
    /// </summary>
    public static LabelledPair FromObject(object obj)
    {
        if (obj == null || obj is LabelledPair)
        {
            return (LabelledPair)obj;
        }

        if (obj is EncodableSequence)
        {
            return new LabelledPair((EncodableSequence)obj);
        }

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public ObjectIdentifier GetLabel()
    {
        return _label;
    }

    public Asn1Collection GetValue()
    {
        return _value;
    }

    /// <summary>
    /// Writes label then value, the same order the sequence constructor reads, so content parsed
    /// back gives the same pair.
    /// </summary>
    public override PdfObject GetContent()
    {
        AsnEncodable[] elements = new AsnEncodable[2];
        elements[0] = _label;
        elements[1] = _value;
        return new DerSequence(elements);
    }
}
