/*
 * Turns short-valued IFD entries into label and value text pairs. BuildItems looks up tags 0x0001,
 * 0x0004 and 0x0002. For each tag found, it calls static decoders that read fixed indexes of the
 * entry's Values array. These map the codes to resource strings or to scaled numbers. A tag that
 * is not found adds no pairs, so the result can be empty.
 */
using System;
using System.Collections.Generic;

internal sealed class StatusDecoder : PropertySourceBase
{
    public StatusDecoder(IfdEntry[] data) : base(data)
    {
    }

    public static string ChannelName(ShortEntry cr)
    {
        var raw = cr.Values[4];
        int value = raw;
        // Values of 0x100 or more are divided by 0x100, so 0x0300 and 0x0305 both decode as 3, the
        // same as a raw 3. Codes with no case give an empty string.
        if (value >= 0x100)
        {
            value /= 0x100;
        }
        switch (value)
        {
            case 0x00:
                return ResourceStrings.GetString(-1405627612);
            case 0x01:
                return ResourceStrings.GetString(-1405627606);
            case 0x02:
                return ResourceStrings.GetString(-1405627599);
            case 0x03:
                return ResourceStrings.GetString(-1405627578);
            case 0x04:
                return ResourceStrings.GetString(-1405627554);
            case 0x05:
                return ResourceStrings.GetString(-1405627538);
            case 0x06:
                return ResourceStrings.GetString(-1405866877);
            case 0x10:
                return ResourceStrings.GetString(-1405866842);
            default:
                return String.Empty;
        }
    }

    public static string TypeName(ShortEntry cr)
    {
        // Unlike the other code decoders, this one compares the raw value without the 0x100
        // reduction. Any unlisted code gets a default string instead of an empty one.
        switch (cr.Values[16])
        {
            case 0x10:
                return ResourceStrings.GetString(-1405866829);
            case 0x11:
                return ResourceStrings.GetString(-1405644044);
            case 0x12:
                return ResourceStrings.GetString(-1405866824);
            case 0x13:
                return ResourceStrings.GetString(-1405866802);
            case 0x14:
                return ResourceStrings.GetString(-1405866796);
            default:
                return ResourceStrings.GetString(-1405737594);
        }
    }

    public static string PatternName(ShortEntry cr)
    {
        var raw = cr.Values[17];
        int value = raw;
        if (value >= 0x100)
        {
            value /= 0x100;
        }
        switch (value)
        {
            case 0x00:
                return ResourceStrings.GetString(-1405642000);
            case 0x01:
                return ResourceStrings.GetString(-1405866790);
            case 0x02:
                return ResourceStrings.GetString(-1405866783);
            case 0x03:
                return ResourceStrings.GetString(-1405866765);
            case 0x04:
                return ResourceStrings.GetString(-1405867008);
            case 0x05:
                return ResourceStrings.GetString(-1405866990);
            default:
                return String.Empty;
        }
    }

    public static double ScaleFactor(ShortEntry cr)
    {
        // Computes 2^(v/64) rounded to one decimal. For v = 64 this is exp(2 × ln2 × 0.5) = 2.0,
        // and v = 0 gives 1.0.
        return Math.Round(Math.Exp((cr.Values[26] / 32.0) * Math.Log(2) * 0.5), 1);
    }

    public static double Threshold(ShortEntry cr)
    {
        var raw = cr.Values[35];
        int value = raw;
        if (value >= 0x100)
        {
            value /= 0x100;
        }
        // Uses the same 0x100 reduction and then tenths, so a raw 0x0500 becomes 5 and then 0.5.
        return value / (double)10;
    }

    public static double Ratio(ShortEntry cr)
    {
        // Stored in hundredths, so 150 gives 1.5.
        return cr.Values[19] / 100.0;
    }

    public static double Level(ShortEntry cr)
    {
        return cr.Values[20] / 100.0;
    }

    public static string FractionText(ShortEntry cr)
    {
        // n = 2^(-v/32). For v = 96, n is 0.125, which is not above 1, so the format receives
        // round(1/0.125) = 8. A v of 0 gives n = 1 and formats as 1. Only a negative v makes n
        // exceed 1, and then n is printed directly.
        var n = Math.Exp(-(cr.Values[22] / 32.0) * Math.Log(2));
        if (!(n > 1))
        {
            return String.Format(ResourceStrings.GetString(-1405866956), Math.Round(1 / n));
        }
        return n.ToString();
    }

    public static double Offset(ShortEntry cr)
    {
        // Stored in 32nds, so 48 gives 1.5.
        return cr.Values[1] / 32d;
    }

    public override TextPair[] BuildItems()
    {
        var list = new List<TextPair>();
        ShortEntry entry;
        // The pairs appear in the order of these checks, with 0x0004 before 0x0002, not in tag
        // order.
        if (TryGet<ShortEntry>(0x0001, out entry))
        {
            list.Add(new TextPair(ResourceStrings.GetString(-1405866952), TypeName(entry)));
            list.Add(new TextPair(ResourceStrings.GetString(-1405866935), PatternName(entry)));
            list.Add(new TextPair(ResourceStrings.GetString(-1405866907), (ScaleFactor(entry)).ToString()));
            list.Add(new TextPair(ResourceStrings.GetString(-1405866896), (Threshold(entry)).ToString()));
            list.Add(new TextPair(ResourceStrings.GetString(-1405866613), ChannelName(entry)));
        }
        if (TryGet<ShortEntry>(0x0004, out entry))
        {
            list.Add(new TextPair(ResourceStrings.GetString(-1405866600), (Ratio(entry)).ToString()));
            list.Add(new TextPair(ResourceStrings.GetString(-1405866561), (Level(entry)).ToString()));
            list.Add(new TextPair(ResourceStrings.GetString(-1405866542), (FractionText(entry))));
        }
        if (TryGet<ShortEntry>(0x0002, out entry))
        {
            list.Add(new TextPair(ResourceStrings.GetString(-1405866514), (Offset(entry)).ToString()));
        }
        return list.ToArray();
    }
}
