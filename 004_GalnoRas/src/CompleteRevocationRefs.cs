/*
 * Wraps a sequence of CrlOcspRef entries as an encodable value. The constructors either build that
 * sequence or accept one. FromObject chooses a path by runtime type, ToArray converts each element
 * back, and GetContent hands out the stored sequence itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class CompleteRevocationRefs : AsnEncodable
{
    private readonly EncodableSequence refs;

    private CompleteRevocationRefs(EncodableSequence asn)
    {
        if (asn == null)
            throw new ArgumentNullException("seq");

        // Each element's content goes through CrlOcspRef.GetInstance and the result is discarded,
        // so a failure there stops construction before refs is set.
        foreach (AsnEncodable ocspRef in asn) {
            CrlOcspRef.GetInstance(ocspRef.GetContent());
        }

        refs = asn;
    }

    public CompleteRevocationRefs(params CrlOcspRef[] crlOcspRefs)
    {
        if (crlOcspRefs == null)
            throw new ArgumentNullException(nameof(crlOcspRefs));

        refs = new DerSequence(crlOcspRefs);
    }

    public CompleteRevocationRefs(IEnumerable crlOcspRefs)
    {
        if (crlOcspRefs == null)
            throw new ArgumentNullException(nameof(crlOcspRefs));

        // The type check covers the whole enumerable before any sequence is built, so one element
        // of another type rejects the entire call.
        if (!CollectionUtilities.AllAreOfType(crlOcspRefs, typeof(CrlOcspRef)))
            throw new ArgumentException("Must contain only 'CrlOcspRef' objects", nameof(crlOcspRefs));

        refs = new DerSequence(ItemList.FromSequence(crlOcspRefs));
    }

    public static CompleteRevocationRefs FromObject(object obj)
    {
        // A null input returns null, and an existing instance is returned as it is.
        if (obj == null || obj is CompleteRevocationRefs) {
            return (CompleteRevocationRefs)obj;
        }

        if (obj is EncodableSequence) {
            return new CompleteRevocationRefs((EncodableSequence)obj);
        }

        throw new ArgumentException("Unknown object in 'CompleteRevocationRefs' factory: " + obj.GetType().Name, "obj");
    }

    public CrlOcspRef[] ToArray()
    {
        CrlOcspRef[] ocspRefs = new CrlOcspRef[refs.GetCount()];
        for (int p = 0; p < refs.GetCount(); p++) {
            // A new array is allocated on each call, with every entry produced again through
            // GetInstance.
            ocspRefs[p] = CrlOcspRef.GetInstance(refs[p].GetContent());
        }

        return ocspRefs;
    }

    public override PdfObject GetContent()
    {
        return refs;
    }
}
