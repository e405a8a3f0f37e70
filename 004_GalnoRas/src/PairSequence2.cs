/*
 * Holds a required primary element and an optional secondary extension. They are read from an
 * encodable sequence or given directly, and written back as a DER sequence.
 */
using System;

internal sealed class PairSequence2 : AsnEncodable
{
    private readonly PackedRecordReader primary;
    private readonly Asn1Extension secondary;

    private PairSequence2(EncodableSequence sequence)
    {
        primary = PackedRecordReader.Wrap(sequence[0]);
        // The secondary is set only when a second element exists. Elements past the second are
        // ignored.
        if (sequence.GetCount() > 1)
        {
            secondary = Asn1Extension.anpr(sequence[1]);
        }
    }

    public PairSequence2(PackedRecordReader primary)
    {
        this.primary = primary;
    }

    public PairSequence2(PackedRecordReader primary, Asn1Extension secondary)
    {
        this.primary = primary;
        this.secondary = secondary;
    }

    /// <summary>
    /// An existing PairSequence2 is returned as the same instance. Only EncodableSequence is
    /// parsed; any other type throws ArgumentException naming that type.
    /// </summary>
    public static PairSequence2 FromObject(object obj)
    {
        if (obj is PairSequence2)
        {
            return (PairSequence2)obj;
        }
        else if (obj is EncodableSequence)
        {
            return new PairSequence2((EncodableSequence)obj);
        }
        else
        {
            throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
        }
    }

    public PackedRecordReader Primary()
    {
        return this.primary;
    }

    public Asn1Extension Secondary()
    {
        return this.secondary;
    }

    /// <summary>
    /// The primary is always placed first.
    /// </summary>
    public override PdfObject GetContent()
    {
        AsnEncodable[] items = new AsnEncodable[1];
        items[0] = this.primary;
        ItemList list = new ItemList(items);
        // The secondary goes in through AddRangeNonNull, separately from the primary, so a
        // PairSequence2 built without one passes null here.
        AsnEncodable[] optional = new AsnEncodable[1];
        optional[0] = this.secondary;
        list.AddRangeNonNull(optional);
        return new DerSequence(list);
    }
}
