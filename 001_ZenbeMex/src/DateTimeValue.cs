/*
 * Wraps a date-time node held either as an Asn1UtcTime or as a Marker and converts it back to a
 * DateTime. Values built from a DateTime are stored in the UTC form only for years 1950 through
 * 2049 and in the DateConverter.ToGeneralizedTime form otherwise. Parse adapts an arbitrary node
 * by trying the UTC form first and then the Marker form. Reading and formatting both decode the
 * UTC form with the same pivot year.
 */
using System;
using System.Linq;
using ZenbeMex;

internal sealed class DateTimeValue : NodeBase2, Asn1Tagged
{
    public DateTimeValue(Marker d)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077928882));
        }

        value = d;
    }

    public DateTimeValue(Asn1UtcTime d)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077928837));
        }

        // The converted value is not kept; the field stores the original node.
        d.ToDateTime(PivotYear);
        value = d;
    }

    public DateTimeValue(DateTime d)
    {
        // The year range is checked on the UTC value, so a local time near midnight on 31 December
        // 2049 can land in 2050 and take the other form.
        DateTime x = d.ToUniversalTime();
        if (x.Year >= 1950 && x.Year <= 2049)
        {
            value = DateConverter.ToUtcTime(x);
        }
        else
        {
            value = DateConverter.ToGeneralizedTime(x);
        }
    }

    public static DateTimeValue Parse(NodeBase2 d)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077928848));
        }

        DateTimeValue x = d as DateTimeValue;
        if (x != null)
        {
            return x;
        }

        // The UTC form is tried before the Marker form, so a node that both accept becomes a UTC
        // value; null is returned when neither accepts it.
        Asn1UtcTime c = Asn1UtcTime.FromNode(d);
        if (c != null)
        {
            return new DateTimeValue(c);
        }

        Marker e = Marker.FromNode(d);
        if (e != null)
        {
            return new DateTimeValue(e);
        }

        return null;
    }

    public DateTime GetDateTime()
    {
        try
        {
            Asn1UtcTime x = value as Asn1UtcTime;
            if (x != null)
            {
                return x.ToDateTime(PivotYear);
            }

            return ((Marker)value).ToDateTime();
        }
        catch (FormatException x)
        {
            // Callers see decoding failures as InvalidOperationException, with the original
            // message appended to a fixed prefix.
            throw new InvalidOperationException(StringTable2.Lookup(-2077904869) + x.Message);
        }
    }

    public DateTime GetDateTimeValue()
    {
        return GetDateTime();
    }

    public override AsnObject GetValue()
    {
        return value;
    }

    public override string ToString()
    {
        Asn1UtcTime x = value as Asn1UtcTime;
        if (x != null)
        {
            return x.ToDateTime(PivotYear).ToString(StringTable2.Lookup(-2077928851), System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }

        Marker y = value as Marker;
        if (y != null)
        {
            return y.ToDateTime().ToString(StringTable2.Lookup(-2077903771), System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }

        // Unreachable through the constructors shown here, which only store one of the two checked
        // types or a DateConverter result.
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Passed to every UTC decode so that the constructor, GetDateTime and ToString all read
    /// two-digit years the same way.
    /// </summary>
    private const int PivotYear = 2049;

    private readonly AsnObject value;
}
