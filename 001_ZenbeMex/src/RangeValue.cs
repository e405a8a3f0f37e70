using System;

/// <summary>
/// ASN.1 value made of exactly two parts, a PrimaryValue and a SecondaryValue, that is encoded as a
/// DER sequence in that order. Instances come from the factory methods, which parse a sequence, or
/// from the constructors, which reject nulls.
/// </summary>
internal sealed class RangeValue : Asn1Encodable
{
    private readonly PrimaryValue primary;

    private readonly SecondaryValue secondary;

    public static RangeValue FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        if (obj is RangeValue)
        {
            return (RangeValue)obj;
        }
        // Anything that is not already a RangeValue is parsed as a sequence; a null input returns
        // null rather than throwing.
        return new RangeValue(Asn1Sequence.brye(obj));
    }

    public static RangeValue FromRaw(Source2 obj, bool explicitly)
    {
        return new RangeValue(Asn1Sequence.brye(obj, explicitly));
    }

    public static RangeValue FromRawUtc(Source2 obj, bool explicitly)
    {
        return new RangeValue(Asn1Sequence.bryf(obj, explicitly));
    }

    private RangeValue(Asn1Sequence seq)
    {
        // Only elements 0 and 1 are read, so the sequence needs at least two, and any further
        // elements are ignored.
        primary = PrimaryValue.eiva(seq[0]);
        secondary = SecondaryValue.ckil(seq[1]);
    }

    public RangeValue(PrimaryValue time, DateTime date)
        : this(time, (SecondaryValue)DateConverter.eppi(date))
    {
    }

    public RangeValue(PrimaryValue time, SecondaryValue date)
    {
        primary = time ?? throw new ArgumentNullException(StringTable.cgza(1245988811));
        secondary = date ?? throw new ArgumentNullException(StringTable.cgza(1245988800));
    }

    public PrimaryValue GetPrimary()
    {
        return primary;
    }

    public SecondaryValue GetSecondary()
    {
        return secondary;
    }

    public DateTime GetDate()
    {
        return secondary.ckim();
    }

    public override Asn1Object ToAsn1Object()
    {
        return new DerSequence(primary, secondary);
    }
}
