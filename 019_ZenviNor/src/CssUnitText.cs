/*
 * Converts CSS unit enum values to and from their text form, with the text held in the resource
 * string table. Encode maps each listed unit to its suffix string and gives an empty string for a
 * plain number. TryParse lowercases the input and hashes it with the FNV-1a helper to pick a case.
 * It then compares the whole string before it sets the unit, so two texts that share a hash cannot
 * be confused.
 */
using System;

internal sealed class CssUnitText : EnumConverterBase<CssUnit>
{
    /// <summary>
    /// Each unit maps to one fixed resource string id. The ids are keys into ResourceStrings2, not
    /// the text itself, so changing an id changes the emitted suffix.
    /// </summary>
    public override string Encode(CssUnit a)
    {
        switch (a)
        {
            case CssUnit.Ems:
                return ResourceStrings2.GetString(-923524059);
            case CssUnit.Exs:
                return ResourceStrings2.GetString(-923300936);
            case CssUnit.Px:
                return ResourceStrings2.GetString(-923524052);
            case CssUnit.Cm:
                return ResourceStrings2.GetString(-923276871);
            case CssUnit.Mm:
                return ResourceStrings2.GetString(-923276928);
            case CssUnit.In:
                return ResourceStrings2.GetString(-923276934);
            case CssUnit.Pt:
                return ResourceStrings2.GetString(-923457174);
            case CssUnit.Pc:
                return ResourceStrings2.GetString(-923457138);
            case CssUnit.Deg:
                return ResourceStrings2.GetString(-923524045);
            case CssUnit.Rad:
                return ResourceStrings2.GetString(-923524039);
            case CssUnit.Grad:
                return ResourceStrings2.GetString(-923524081);
            case CssUnit.Ms:
                return ResourceStrings2.GetString(-923524076);
            case CssUnit.Seconds:
                return ResourceStrings2.GetString(-923338919);
            case CssUnit.Hertz:
                return ResourceStrings2.GetString(-923524069);
            case CssUnit.Kilohertz:
                return ResourceStrings2.GetString(-923523614);
            case CssUnit.Dpi:
                return ResourceStrings2.GetString(-923523608);
            case CssUnit.Dpcm:
                return ResourceStrings2.GetString(-923523586);
            case CssUnit.Dppx:
                return ResourceStrings2.GetString(-923523645);
            case CssUnit.Percent:
                return ResourceStrings2.GetString(-923332447);
            // A unitless number has no suffix, so it encodes as the empty string with no resource
            // lookup.
            case CssUnit.Number:
                return string.Empty;
            // Any value not listed above, such as an integer cast to CssUnit, ends here and throws
            // ArgumentException.
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    /// <summary>
    /// The lowering step makes matching case-insensitive, so "PX" and "px" reach the same case. A
    /// null argument fails at ToLower with NullReferenceException before any lookup. No path
    /// returns false; text that matches no unit throws instead.
    /// </summary>
    public override bool TryParse(string a, out CssUnit b)
    {
        // ToLower without a culture argument uses the current culture, so the lowered text, and
        // therefore its hash, follow the thread's culture settings.
        string str = a.ToLower();
        // The hash only narrows the choice. The equality check inside each case decides the match,
        // and text that hits a case but differs breaks out to the throw below.
        switch (Fnv1aHasher2.ComputeFnvHash(str))
        {
            case 537692064:
                if (str == ResourceStrings2.GetString(-923332447))
                {
                    b = CssUnit.Percent;
                    return true;
                }
                break;
            case 1075471351:
                if (str == ResourceStrings2.GetString(-923524059))
                {
                    b = CssUnit.Ems;
                    return true;
                }
                break;
            case 1094220446:
                if (str == ResourceStrings2.GetString(-923276934))
                {
                    b = CssUnit.In;
                    return true;
                }
                break;
            case 1260025160:
                if (str == ResourceStrings2.GetString(-923300936))
                {
                    b = CssUnit.Exs;
                    return true;
                }
                break;
            case 1313756516:
                if (str == ResourceStrings2.GetString(-923457138))
                {
                    b = CssUnit.Pc;
                    return true;
                }
                break;
            case 1358899048:
                if (str == ResourceStrings2.GetString(-923524039))
                {
                    b = CssUnit.Rad;
                    return true;
                }
                break;
            case 1445858897:
                if (str == ResourceStrings2.GetString(-923524076))
                {
                    b = CssUnit.Ms;
                    return true;
                }
                break;
            case 1458252279:
                if (str == ResourceStrings2.GetString(-923524069))
                {
                    b = CssUnit.Hertz;
                    return true;
                }
                break;
            case 1498310325:
                if (str == ResourceStrings2.GetString(-923524052))
                {
                    b = CssUnit.Px;
                    return true;
                }
                break;
            case 1565420801:
                if (str == ResourceStrings2.GetString(-923457174))
                {
                    b = CssUnit.Pt;
                    return true;
                }
                break;
            case 1613635087:
                if (str == ResourceStrings2.GetString(-923276928))
                {
                    b = CssUnit.Mm;
                    return true;
                }
                break;
            case 1680451373:
                if (str == ResourceStrings2.GetString(-923276871))
                {
                    b = CssUnit.Cm;
                    return true;
                }
                break;
            case 1760917076:
                if (str == ResourceStrings2.GetString(-923523640))
                {
                    b = CssUnit.Kilohertz;
                    return true;
                }
                break;
            case 2076216953:
                if (str == ResourceStrings2.GetString(-923523586))
                {
                    b = CssUnit.Dpcm;
                    return true;
                }
                break;
            // This case compares against the literal empty string, so empty input parses as
            // Number, matching the empty string that Encode returns for Number.
            case 2166136261:
                if (str == "")
                {
                    b = CssUnit.Number;
                    return true;
                }
                break;
            case 2291515881:
                if (str == ResourceStrings2.GetString(-923523645))
                {
                    b = CssUnit.Dppx;
                    return true;
                }
                break;
            case 2677704985:
                if (str == ResourceStrings2.GetString(-923524081))
                {
                    b = CssUnit.Grad;
                    return true;
                }
                break;
            case 3327754271:
                if (str == ResourceStrings2.GetString(-923524045))
                {
                    b = CssUnit.Deg;
                    return true;
                }
                break;
            case 3895089008:
                if (str == ResourceStrings2.GetString(-923523608))
                {
                    b = CssUnit.Dpi;
                    return true;
                }
                break;
            case 4127999362:
                if (str == ResourceStrings2.GetString(-923338919))
                {
                    b = CssUnit.Seconds;
                    return true;
                }
                break;
        }
        // Reached by unmatched text, including text whose hash hits a case while its string
        // differs. Failure is reported by throwing ArgumentException, not by returning false.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
