/*
 * Holds two required ASN.1 object identifiers for the public-key and digest parameter sets, plus
 * an optional third, and converts them to and from an encoded sequence. Instances come from the
 * checked constructor, from a parsed sequence, or through FromObject, which passes existing
 * instances and null straight through and wraps sequences. GetContent writes the identifiers back
 * as a DER sequence in the same order the sequence constructor reads them, so decoding and
 * re-encoding keep both the order and the element count.
 */
using System;
using System.Collections.Generic;
internal sealed class GostParameters : AsnEncodable
{
    private ObjectIdentifier publicKeyParamSet;
    private ObjectIdentifier digestParamSet;
    private ObjectIdentifier thirdParamSet;
    public GostParameters(ObjectIdentifier publicKeyParamSet, ObjectIdentifier digestParamSet, ObjectIdentifier thirdParamSet)
    {
        if (publicKeyParamSet == null)
        {
            throw new ArgumentNullException("publicKeyParamSet");
        }
        if (digestParamSet == null)
        {
            throw new ArgumentNullException("digestParamSet");
        }
        this.publicKeyParamSet = publicKeyParamSet;
        this.digestParamSet = digestParamSet;
        this.thirdParamSet = thirdParamSet;
    }
    public GostParameters(EncodableSequence sequence)
    {
        // Expects at least two elements, each an ObjectIdentifier; the casts throw
        // InvalidCastException for any other element type.
        publicKeyParamSet = (ObjectIdentifier)sequence[0];
        digestParamSet = (ObjectIdentifier)sequence[1];
        // A three-element sequence fills the third set, while a two-element one leaves it null.
        if (sequence.GetCount() > 2)
        {
            thirdParamSet = (ObjectIdentifier)sequence[2];
        }
    }
    public static GostParameters Create(Asn1TaggedObject taggedObject, bool explicitly)
    {
        return FromObject(EncodableSequence.FromParser(taggedObject, explicitly));
    }
    public static GostParameters FromObject(object obj)
    {
        // Null input returns null rather than throwing, so callers must handle a null result.
        if (obj == null || obj is GostParameters)
        {
            return (GostParameters)obj;
        }
        if (obj is EncodableSequence)
        {
            return new GostParameters((EncodableSequence)obj);
        }
        throw new ArgumentException("Invalid GOST3410Parameter: " + obj.GetType().Name);
    }
    public ObjectIdentifier GetPublicKeyParamSet()
    {
        return publicKeyParamSet;
    }
    public ObjectIdentifier GetDigestParamSet()
    {
        return digestParamSet;
    }
    public ObjectIdentifier GetThirdParamSet()
    {
        return thirdParamSet;
    }
    public override PdfObject GetContent()
    {
        // Order is fixed: public-key set first, digest set second, the positions the sequence
        // constructor reads.
        ItemList items = new ItemList(new AsnEncodable[2] { publicKeyParamSet, digestParamSet });
        // The third identifier is written only when present, so a two-element input re-encodes as
        // two elements.
        if (thirdParamSet != null)
        {
            items.AddRange(new AsnEncodable[1] { thirdParamSet });
        }
        return new DerSequence(items);
    }
}
