/*
 * ASN.1 value that pairs an AlgorithmIdentifier2 with an Asn1Encodable. It is built directly or
 * from a two-element sequence, and is written back as a DerSequence of name then value.
 */
using System;

internal sealed class TaggedValue : Asn1Encodable
{
    private readonly AlgorithmIdentifier2 name;
    private readonly Asn1Encodable value;

    public TaggedValue(AlgorithmIdentifier2 name, Asn1Encodable value)
    {
        if (name == null)
        {
            throw new ArgumentNullException("algorithmOId");
        }
        if (value == null)
        {
            throw new ArgumentNullException("parameters");
        }
        this.name = name;
        this.value = value;
    }

    public static TaggedValue FromObject(object obj)
    {
        // Null gives null, and an existing TaggedValue is returned as it is. Anything else goes
        // through Asn1Sequence.brye.
        if (obj == null)
        {
            return null;
        }
        TaggedValue tagged = obj as TaggedValue;
        if (tagged != null)
        {
            return tagged;
        }
        return new TaggedValue(Asn1Sequence.brye(obj));
    }

    public static TaggedValue FromHandle(Source2 source, bool explicitly)
    {
        return new TaggedValue(Asn1Sequence.brye(source, explicitly));
    }

    public static TaggedValue FromHandleLenient(Source2 source, bool explicitly)
    {
        return new TaggedValue(Asn1Sequence.bryf(source, explicitly));
    }

    public AlgorithmIdentifier2 GetName()
    {
        return this.name;
    }

    public Asn1Encodable GetValue()
    {
        return this.value;
    }

    private TaggedValue(Asn1Sequence sequence)
    {
        // Exactly two elements are required: the first is converted with
        // AlgorithmIdentifier2.czgd, and the second is kept as it is.
        int count = sequence.Count;
        if (count != 2)
        {
            throw new ArgumentException("Bad sequence size: " + count.ToString(), "seq");
        }
        this.name = AlgorithmIdentifier2.czgd(sequence[0]);
        this.value = sequence[1];
    }

    public override Asn1Object ToAsn1Object()
    {
        // Writes name then value, the order the sequence constructor reads them.
        return new DerSequence(this.name, this.value);
    }
}
