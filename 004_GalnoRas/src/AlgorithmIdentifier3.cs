/*
 * Holds an object identifier with optional parameters and converts between that pair and an
 * encodable sequence. GetInstance and the private constructor read an existing sequence, while the
 * public constructors take the parts directly. GetContent writes them back as a DER sequence of
 * one or two elements.
 */
using System;

internal sealed class AlgorithmIdentifier3 : AsnEncodable
{
    private readonly ObjectIdentifier identifier;
    private readonly AsnEncodable parameters;

    private AlgorithmIdentifier3(EncodableSequence seq)
    {
        // Element 0 always becomes the identifier, and any elements past index 1 are ignored.
        this.identifier = ObjectIdentifier.afqf(seq[0]);
        if (seq.GetCount() > 1)
        {
            this.parameters = seq[1];
        }
    }

    public static AlgorithmIdentifier3 GetInstance(object obj)
    {
        // Null passes through as null, and an existing instance is returned unchanged.
        if (obj == null || obj is AlgorithmIdentifier3)
        {
            return (AlgorithmIdentifier3)obj;
        }
        if (obj is EncodableSequence)
        {
            return new AlgorithmIdentifier3(EncodableSequence.FromObject(obj));
        }

        throw new ArgumentException("unknown object in GetInstance: " + obj.GetType().FullName, "obj");
    }

    public AlgorithmIdentifier3(ObjectIdentifier subgroup)
        : this(subgroup, null)
    {
    }

    public AlgorithmIdentifier3(
        ObjectIdentifier subgroup,
        AsnEncodable validationParams)
    {
        this.identifier = subgroup;
        this.parameters = validationParams;
    }

    public ObjectIdentifier GetIdentifier()
    {
        return identifier;
    }

    public AsnEncodable GetParameters()
    {
        return parameters;
    }

    public override PdfObject GetContent()
    {
        var seq = new ItemList(new AsnEncodable[] { this.identifier });
        // Absent parameters are left out, so an identifier built with null encodes as a
        // one-element sequence.
        if (this.parameters != null)
        {
            seq.AddRange(new AsnEncodable[] { this.parameters });
        }
        return new DerSequence(seq);
    }
}
