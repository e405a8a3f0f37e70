/*
 * Pairs a KeyWrapper3 source with a timestamp and encodes them as a two-element DER sequence,
 * source first and time second. FromObject passes null or an existing instance through unchanged.
 * It builds an instance from an ElementSet by reading element 0 as the source and element 1 as the
 * time, and throws for any other type. The private constructor requires exactly two elements. The
 * public constructor rejects a null source and wraps the DateTime in IsoDateTimeValue, which
 * GetTime parses back.
 */
using System;

internal sealed class TimestampedValue : SerializableBase
{
    private readonly KeyWrapper3 source;
    private readonly IsoDateTimeValue time;

    private TimestampedValue(ElementSet elements)
    {
        if (elements == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188335670));
        }
        if (elements.Count() != 2)
        {
            throw new ArgumentException(StringPool.Lookup(-188232360) + elements.Count(), StringPool.Lookup(-188335649));
        }
        source = KeyWrapper3.Wrap(elements[0].GetIdentity());
        time = (IsoDateTimeValue)(object)elements[1].GetIdentity();
    }

    public TimestampedValue(KeyWrapper3 source, DateTime time)
    {
        if (source == null)
        {
            throw new ArgumentNullException();
        }
        this.source = source;
        this.time = new IsoDateTimeValue(time);
    }

    public static TimestampedValue FromObject(object obj)
    {
        if (obj == null || obj is TimestampedValue)
        {
            return (TimestampedValue)obj;
        }
        if (obj is ElementSet)
        {
            return new TimestampedValue((ElementSet)obj);
        }
        throw new ArgumentException(StringPool.Lookup(-188335712) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188335715));
    }

    public KeyWrapper3 GetSource()
    {
        return source;
    }

    public DateTime GetTime()
    {
        return time.ParseValue();
    }

    public override Asn1Object GetIdentity()
    {
        return new DerSequence(new SerializableBase[] { source, time });
    }
}
