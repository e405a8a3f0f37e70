/*
 * Holds a three-part ASN.1 structure: an identity blob, an optional date-time value and an
 * optional payload. It can be built from its parts or parsed from an element set of one to three
 * items, where the second item's type decides which optional field it fills. GetIdentity encodes
 * the parts back, in the same order, as a DER sequence.
 */
using System;

internal sealed class AlgorithmIdentifier2 : SerializableBase
{
    private BlobValue identity;
    private IsoDateTimeValue extensions;
    private Payload value;

    public AlgorithmIdentifier2(BlobValue identity, IsoDateTimeValue extensions, Payload value)
    {
        this.identity = identity;
        this.extensions = extensions;
        this.value = value;
    }

    public AlgorithmIdentifier2(byte[] identity, IsoDateTimeValue extensions, Payload value)
    {
        this.identity = new AsnOctetString(identity);
        this.extensions = extensions;
        this.value = value;
    }

    public AlgorithmIdentifier2(ElementSet set)
    {
        this.identity = BlobValue.FromObject(set[0]);
        // Only counts of 1, 2 or 3 are accepted; any other count, including zero items beyond the
        // identity, throws an ArgumentException.
        switch (set.Count())
        {
            default:
                throw new System.ArgumentException(StringPool.Lookup(-188231975));
            case 2:
                // With two items the second is ambiguous, so its runtime type decides: a date-time
                // value becomes the extensions, anything else is converted to a payload.
                if (set[1] is IsoDateTimeValue)
                {
                    this.extensions = (IsoDateTimeValue) set[1];
                }
                else
                {
                    this.value = Payload.bifm(set[1]);
                }
                break;
            case 3:
                // With three items the order is fixed, so a second item that is not a date-time
                // value fails this cast with an InvalidCastException.
                this.extensions = (IsoDateTimeValue) set[1];
                this.value = Payload.bifm(set[2]);
                break;
            case 1:
                break;
        }
    }

    public static AlgorithmIdentifier2 FromSource(Source source, bool explicitly)
    {
        return FromObject(ElementSet.FromAsn1Object(source, explicitly));
    }

    public static AlgorithmIdentifier2 FromObject(object obj)
    {
        // A null input is passed through, so callers get null back rather than an exception.
        if ((obj == null) || (obj is AlgorithmIdentifier2))
        {
            return (AlgorithmIdentifier2) obj;
        }
        if (obj is ElementSet)
        {
            return new AlgorithmIdentifier2((ElementSet) obj);
        }
        throw new System.ArgumentException(StringPool.Lookup(-188232060) + StreamUtil.GetTypeName(obj));
    }

    public BlobValue GetIdentity3()
    {
        return this.identity;
    }

    public IsoDateTimeValue GetExtensions()
    {
        return this.extensions;
    }

    public Payload GetValue()
    {
        return this.value;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection elements = new ElementCollection(new SerializableBase[] { this.identity });
        // The optional fields are appended after the identity in the order the parsing constructor
        // reads them, so a parsed value re-encodes in the same layout.
        elements.xha(new SerializableBase[] { this.extensions, this.value });
        return new DerSequence(elements);
    }
}
