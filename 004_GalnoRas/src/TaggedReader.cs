/*
 * Holds up to three values read from a sequence of tagged objects and writes them back out as a
 * DER sequence. The constructor files each element by the number from Size(); GetContent emits the
 * present values as explicitly tagged entries in the fixed order 0, 1, 2.
 */
using System;

/// <summary>
/// Reads a sequence of up to three explicitly tagged values.
/// </summary>
internal sealed class TaggedReader : AsnEncodable
{
    private readonly Utf8Text _first;
    private readonly OctetStringWrapper _second;
    private readonly Asn1GeneralizedTime _third;

    public TaggedReader(EncodableSequence sequence)
    {
        foreach (Asn1TaggedObject tagged in sequence)
        {
            // Any value other than 0, 1 or 2 throws; a repeated value overwrites the field set
            // earlier.
            switch (tagged.Size())
            {
                case 0:
                    _first = Utf8Text.FromTaggedObject(tagged, true);
                    break;
                case 1:
                    _second = OctetStringWrapper.GetInstance(tagged, true);
                    break;
                case 2:
                    _third = Asn1GeneralizedTime.GetInstance(tagged, true);
                    break;
                default:
                    throw new ArgumentException("unknown tag number: " + tagged.Size());
            }
        }
    }

    public Utf8Text GetFirstTagged()
    {
        return _first;
    }

    public OctetStringWrapper GetSecondTagged()
    {
        return _second;
    }

    public Asn1GeneralizedTime GetThirdTagged()
    {
        return _third;
    }

    public override PdfObject GetContent()
    {
        // Absent fields are left out, so a reader holding only the first and third values encodes
        // a two-entry sequence tagged 0 and 2.
        var items = new ItemList(new AsnEncodable[0]);

        if (_first != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, _first) });
        }

        if (_second != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 1, _second) });
        }

        if (_third != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 2, _third) });
        }

        return new DerSequence(items);
    }
}
