/// <summary>
/// Maps alignment and boolean values to names fetched from StringPool. The alignment lookups share
/// keys where their values overlap, and unknown values get a common fallback name, except in
/// ErrorValueName, which rejects them.
/// </summary>
internal sealed class TextLookup
{
    /// <summary>
    /// Only Top, Bottom and Center get their own names. Every other value, horizontal ones
    /// included, gives the same fallback name that HorizontalAlignmentName uses.
    /// </summary>
    internal static string VerticalAlignmentName(Alignment8 alignment)
    {
        if (alignment == Alignment8.Top)
        {
            return StringPool.Lookup(-187748209);
        }
        if (alignment == Alignment8.Bottom)
        {
            return StringPool.Lookup(-187747483);
        }
        if (alignment == Alignment8.Center)
        {
            return StringPool.Lookup(-187710533);
        }
        return StringPool.Lookup(-187956569);
    }

    /// <summary>
    /// Center reads the same key as in VerticalAlignmentName, so both methods give the same text
    /// for it. Vertical values such as Top fall to the default name.
    /// </summary>
    internal static string HorizontalAlignmentName(Alignment8 alignment)
    {
        switch (alignment)
        {
            case Alignment8.Left:
                return StringPool.Lookup(-187748166);
            case Alignment8.Right:
                return StringPool.Lookup(-187748207);
            case Alignment8.Distributed:
                return StringPool.Lookup(-188243448);
            case Alignment8.ThaiDistributed:
                return StringPool.Lookup(-188243429);
            case Alignment8.Center:
                return StringPool.Lookup(-187710533);
            default:
                return StringPool.Lookup(-187956569);
        }
    }

    internal static string BooleanName(bool value)
    {
        if (value)
        {
            return StringPool.Lookup(-187710546);
        }
        return StringPool.Lookup(-187710543);
    }

    /// <summary>
    /// Left and Start read the same key, as do Center and Middle, so each pair returns identical
    /// text. Every other listed value has a key of its own.
    /// </summary>
    internal static string ErrorValueName(TextAlignment value)
    {
        switch (value)
        {
            case TextAlignment.General:
                return StringPool.Lookup(-187703450);
            case TextAlignment.Left:
                return StringPool.Lookup(-187867513);
            case TextAlignment.Start:
                return StringPool.Lookup(-187867513);
            case TextAlignment.Center:
                return StringPool.Lookup(-187816304);
            case TextAlignment.Middle:
                return StringPool.Lookup(-187816304);
            case TextAlignment.End:
                return StringPool.Lookup(-187867571);
            case TextAlignment.Top:
                return StringPool.Lookup(-187868014);
            case TextAlignment.Bottom:
                return StringPool.Lookup(-187966256);
            case TextAlignment.Right:
                return StringPool.Lookup(-187931092);
            case TextAlignment.Distributed:
                return StringPool.Lookup(-188243210);
            case TextAlignment.CenterAcross:
                return StringPool.Lookup(-187966286);
            case TextAlignment.JustifyLow:
                return StringPool.Lookup(-187966333);
            case TextAlignment.ThaiDistributed:
                return StringPool.Lookup(-187966305);
            case TextAlignment.Fill:
                return StringPool.Lookup(-188243264);
            case TextAlignment.JustifyDistributed:
                return StringPool.Lookup(-187965570);
            case TextAlignment.Justify:
                return StringPool.Lookup(-188243235);
            case TextAlignment.Baseline:
                return StringPool.Lookup(-188078041);
            case TextAlignment.Low:
                return StringPool.Lookup(-187965656);
            case TextAlignment.Auto:
                return StringPool.Lookup(-188243285);
            case TextAlignment.High:
                return StringPool.Lookup(-187965682);
            default:
                // Unlisted values get no fallback name and raise FormulaException with
                // ErrorKind.InvalidData, so callers must pass a listed value or handle that
                // exception.
                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187965678));
        }
    }
}
