/*
 * Holds up to three optional revocation references as an ASN.1 value: a CRL list, an OCSP list and
 * other references. The private constructor fills them from a sequence of tagged objects, choosing
 * the field by the number 0, 1 or 2. GetContent writes each present field back under that same
 * number.
 */
using System;

internal sealed class CrlOcspRef :
    AsnEncodable
{
    private readonly CrlListId crl;
    private readonly OcspListId ocsp;
    private readonly OtherRevRefs otherRef;

    private CrlOcspRef(EncodableSequence seq)
    {
        if (seq == null)
        {
            throw new ArgumentNullException(nameof(seq));
        }

        // Every element must be an Asn1TaggedObject or the foreach cast throws. An empty sequence
        // leaves all three fields null, and a repeated number keeps the last value.
        foreach (Asn1TaggedObject e in seq)
        {
            PdfObject tagObj = e.GetBaseObject();

            switch (e.Size)
            {
                case 0:
                    crl = CrlListId.GetInstance(tagObj);
                    break;
                case 1:
                    ocsp = OcspListId.GetInstance(tagObj);
                    break;
                case 2:
                    otherRef = OtherRevRefs.GetInstance(tagObj);
                    break;
                default:
                    throw new ArgumentException("Illegal tag in CrlOcspRef", nameof(seq));
            }
        }
    }

    public CrlOcspRef(
        CrlListId crl,
        OcspListId ocsp,
        OtherRevRefs otherRef)
    {
        this.crl = crl;
        this.ocsp = ocsp;
        this.otherRef = otherRef;
    }

    public static CrlOcspRef GetInstance(object obj)
    {
        // null is passed through as null, and an existing instance is returned as is.
        if (obj == null || obj is CrlOcspRef)
            return (CrlOcspRef)obj;

        if (obj is EncodableSequence)
            return new CrlOcspRef((EncodableSequence)obj);

        throw new ArgumentException("Unknown object in 'CrlOcspRef' factory: " + obj.GetType().Name, nameof(obj));
    }

    public CrlListId GetCrl()
    {
        return crl;
    }

    public OcspListId GetOcsp()
    {
        return ocsp;
    }

    public OtherRevRefs GetOtherRef()
    {
        return otherRef;
    }

    /// <returns>
    /// The sequence of the present references in encoding form.
    /// </returns>
    /// <inheritdoc />
    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[0]);

        // Absent fields are left out, and present ones keep the order 0, 1, 2.
        if (crl != null)
        {
            items.AddRange(new AsnEncodable[]
            {
                new ByteValueEntry(true, 0, crl.GetContent())
            });
        }

        if (ocsp != null)
        {
            items.AddRange(new AsnEncodable[]
            {
                new ByteValueEntry(true, 1, ocsp.GetContent())
            });
        }

        if (otherRef != null)
        {
            items.AddRange(new AsnEncodable[]
            {
                new ByteValueEntry(true, 2, otherRef.GetContent())
            });
        }

        return new DerSequence(items);
    }
}
