/*
 * Models an ASN.1 pair of two optional CertificateEntry2 values, encoded as a sequence of tagged
 * elements with tag 0 for the first and tag 1 for the second. FromObject parses such a sequence
 * through the private constructor, and GetContent writes the present members back in the same tag
 * order.
 */
using System;

internal sealed class ValuePair : AsnEncodable
{
    private CertificateEntry2 first;
    private CertificateEntry2 second;

    private ValuePair(EncodableSequence seq)
    {
        // Only one or two elements are allowed; an empty sequence or one with three or more
        // elements throws.
        if (seq.GetCount() != 1 && seq.GetCount() != 2)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
        }
        foreach (object obj in seq)
        {
            var tObj = Asn1TaggedObject.GetInstance(obj);

            // Size is read as the element's tag number: 0 sets first, 1 sets second and anything
            // else throws, while a repeated tag overwrites the earlier value.
            if (tObj.Size() == 0)
            {
                first = CertificateEntry2.GetInstance(tObj, true);
                continue;
            }

            if (tObj.Size() == 1)
            {
                second = CertificateEntry2.GetInstance(tObj, true);
            }
            else
            {
                throw new ArgumentException("Bad tag number: " + tObj.Size());
            }
        }
    }

    public ValuePair(CertificateEntry2 n, CertificateEntry2 e)
    {
        first = n;
        second = e;
    }

    public static ValuePair FromObject(object obj)
    {
        // Null comes back as null, and an existing instance comes back unchanged.
        if (obj == null || obj is ValuePair)
        {
            return (ValuePair) obj;
        }

        if (obj is EncodableSequence)
        {
            return new ValuePair((EncodableSequence)obj);
        }

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] tmp_arr1;
        AsnEncodable[] tmp_arr2;
        ItemList tmp_ev = new ItemList(new AsnEncodable[0]);
        // Null members are left out, so a pair with only a second member encodes as one element
        // tagged 1.
        if (first != null)
        {
            tmp_arr1 = new AsnEncodable[] { new ByteValueEntry(0, first) };
            tmp_ev.AddRange(tmp_arr1);
        }
        if (second != null)
        {
            tmp_arr2 = new AsnEncodable[] { new ByteValueEntry(1, second) };
            tmp_ev.AddRange(tmp_arr2);
        }

        return new DerSequence(tmp_ev);
    }

    public CertificateEntry2 GetFirst()
    {
        return first;
    }

    public CertificateEntry2 GetSecond()
    {
        return second;
    }
}
