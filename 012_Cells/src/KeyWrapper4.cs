/*
 * Pairs an object identifier with an ASN.1 value. It is built either from the two parts or from a
 * two-element sequence, whose second element is unwrapped through Source.Cast and GetInner. It
 * encodes back as a DER sequence with the value inside context tag 0.
 */
using System;

internal sealed class KeyWrapper4 : SerializableBase
{
    private readonly ObjectIdentifier identifier;
    private readonly Asn1Object parameters;

    [Obsolete("Use 'GetInstance' instead")]
    public KeyWrapper4(ElementSet seq)
    {
        if (seq.Count() != 2)
            throw new ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188349083));

        this.identifier = ObjectIdentifier.FromObject(seq[0]);
        this.parameters = Source.Cast(seq[1]).GetInner();
    }

    public KeyWrapper4(
		ObjectIdentifier identifier,
		Asn1Object parameters)
    {
        this.identifier = identifier;
        this.parameters = parameters;
    }

    public static KeyWrapper4 FromObject(
        object obj)
    {
        if (obj is KeyWrapper4)
        {
            return (KeyWrapper4)obj;
        }

        // Null input gives null, and an existing instance is returned as is.
        return obj == null ? null : new KeyWrapper4(ElementSet.FromObject(obj));
    }

    public ObjectIdentifier GetKeyInfo()
    {
        return identifier;
    }

    public Asn1Object GetParameters()
    {
        return parameters;
    }

    public override Asn1Object GetIdentity()
    {
        return new DerSequence(new SerializableBase[]{ identifier, new AsnContextTag(0, parameters)});
    }
}
