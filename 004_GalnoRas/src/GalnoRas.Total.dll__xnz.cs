/*
 * Models a signing-certificate structure as an ASN.1 sequence with a required list of certificate
 * IDs and an optional second list of other certificates. Instances come from a parsed sequence,
 * from a single OtherCertId2, or through the FromObject factory. The getters decode list elements
 * each time they are called. GetContent re-encodes the same one or two parts in the same order.
 */
using System;

internal sealed class SigningCertificate : AsnEncodable
{
    private EncodableSequence certificateIds;

    private EncodableSequence otherCertificates;

    public SigningCertificate(EncodableSequence qual)
    {
        // Only one- or two-element sequences are accepted; an empty or longer sequence throws
        // before any field is set.
        if (qual.GetCount() < 1 || qual.GetCount() > 2)
        {
            throw new ArgumentException("Bad sequence size: " + qual.GetCount());
        }
        certificateIds = EncodableSequence.FromObject(qual[0]);
        if (qual.GetCount() > 1)
        {
            otherCertificates = EncodableSequence.FromObject(qual[1]);
        }
    }

    /// <summary>
    /// Wraps the single ID in a one-element DerSequence and leaves otherCertificates null, so
    /// GetOtherCertificates returns null.
    /// </summary>
    public SigningCertificate(OtherCertId2 policyInformation)
    {
        certificateIds = new DerSequence(policyInformation);
    }

    /// <summary>
    /// A null input gives null and an existing instance is returned unchanged; any other type but
    /// EncodableSequence throws.
    /// </summary>
    public static SigningCertificate FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        if (obj is SigningCertificate result)
        {
            return result;
        }
        if (obj is EncodableSequence qual)
        {
            return new SigningCertificate(qual);
        }
        throw new ArgumentException("unknown object in 'OtherSigningCertificate' factory : " + obj.GetType().Name + ".");
    }

    public OtherCertId2[] GetCertificateIds()
    {
        // A new array is built on each call, so changing it does not alter the stored sequence.
        OtherCertId2[] array = new OtherCertId2[certificateIds.GetCount()];
        for (int i = 0; i != certificateIds.GetCount(); i++)
        {
            array[i] = OtherCertId2.GetInstance(certificateIds[i]);
        }
        return array;
    }

    public PairNode[] GetOtherCertificates()
    {
        if (otherCertificates == null)
        {
            return null;
        }
        PairNode[] array = new PairNode[otherCertificates.GetCount()];
        for (int i = 0; i != otherCertificates.GetCount(); i++)
        {
            array[i] = PairNode.FromObject(otherCertificates[i]);
        }
        return array;
    }

    public override PdfObject GetContent()
    {
        // The ID list is always first, so a sequence encoded here parses back through the sequence
        // constructor into the same fields.
        ItemList itemList = new ItemList(new AsnEncodable[1] { certificateIds });
        if (otherCertificates != null)
        {
            ItemList target = itemList;
            AsnEncodable[] obj = new AsnEncodable[1] { otherCertificates };
            target.AddRange(obj);
        }
        return new DerSequence(itemList);
    }
}
