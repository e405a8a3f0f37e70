/// <summary>
/// Converts CssUnit values to and from their unit suffix text. Encode returns a decoded string for
/// each named unit, except Number, which has the empty string. TryParse lowercases its input, tests
/// it in order against literals and decoded strings, and takes the first match.
/// </summary>
internal sealed class LengthUnitParser : ValueConverter<CssUnit> {
    public override string Encode(CssUnit unit) {
        switch (unit) {
        case CssUnit.Ems:
            return StringDecoder.DecodeString(312695316);
        case CssUnit.Exs:
            return StringDecoder.DecodeString(312695341);
        case CssUnit.Px:
            return StringDecoder.DecodeString(312695330);
        case CssUnit.Cm:
            return StringDecoder.DecodeString(312695355);
        case CssUnit.Mm:
            return StringDecoder.DecodeString(312695344);
        case CssUnit.In:
            return StringDecoder.DecodeString(312696265);
        case CssUnit.Pt:
            return StringDecoder.DecodeString(312696286);
        case CssUnit.Pc:
            return StringDecoder.DecodeString(312696279);
        case CssUnit.Deg:
            return StringDecoder.DecodeString(312696300);
        case CssUnit.Rad:
            return StringDecoder.DecodeString(312696290);
        case CssUnit.Grad:
            return StringDecoder.DecodeString(312696312);
        case CssUnit.Ms:
            return StringDecoder.DecodeString(312696207);
        case CssUnit.S:
            return StringDecoder.DecodeString(312696196);
        case CssUnit.Hz:
            return StringDecoder.DecodeString(312696220);
        case CssUnit.Khz:
            return StringDecoder.DecodeString(312696213);
        case CssUnit.Dpi:
            return StringDecoder.DecodeString(312696235);
        case CssUnit.Dpcm:
            return StringDecoder.DecodeString(312696225);
        case CssUnit.Dppx:
            return StringDecoder.DecodeString(312696244);
        case CssUnit.Percent:
            return StringDecoder.DecodeString(312693312);
        // A unitless number has no suffix. This empty string matches TryParse's empty-input case,
        // so Number survives the trip through Encode and then TryParse.
        case CssUnit.Number:
            return string.Empty;
        // Enum values with no case here throw instead of producing text.
        default:
            throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }
    /// <summary>
    /// Never returns false: null input fails at ToLower, and a suffix that matches nothing throws
    /// ArgumentException. Callers that need to reject a bad unit must catch the exception.
    /// </summary>
    public override bool TryParse(string text, out CssUnit unit) {
        string value = text.ToLower();
        // Tested first, so an empty suffix yields Number before any string comparison runs.
        if (value.Length == 0) {
            unit = CssUnit.Number;
        } else if (value == "%") {
            unit = CssUnit.Percent;
        } else if (value == "s") {
            unit = CssUnit.S;
        } else if (value == StringDecoder.DecodeString(312695316)) {
            unit = CssUnit.Ems;
        } else if (value == StringDecoder.DecodeString(312695341)) {
            unit = CssUnit.Exs;
        } else if (value == StringDecoder.DecodeString(312695330)) {
            unit = CssUnit.Px;
        } else if (value == StringDecoder.DecodeString(312695355)) {
            unit = CssUnit.Cm;
        } else if (value == StringDecoder.DecodeString(312695344)) {
            unit = CssUnit.Mm;
        } else if (value == StringDecoder.DecodeString(312696265)) {
            unit = CssUnit.In;
        } else if (value == StringDecoder.DecodeString(312696286)) {
            unit = CssUnit.Pt;
        } else if (value == StringDecoder.DecodeString(312696279)) {
            unit = CssUnit.Pc;
        } else if (value == StringDecoder.DecodeString(312696300)) {
            unit = CssUnit.Deg;
        } else if (value == StringDecoder.DecodeString(312696290)) {
            unit = CssUnit.Rad;
        } else if (value == StringDecoder.DecodeString(312696312)) {
            unit = CssUnit.Grad;
        } else if (value == StringDecoder.DecodeString(312696207)) {
            unit = CssUnit.Ms;
        } else if (value == StringDecoder.DecodeString(312696220)) {
            unit = CssUnit.Hz;
        } else if (value == StringDecoder.DecodeString(312696139)) {
            unit = CssUnit.Khz;
        } else if (value == StringDecoder.DecodeString(312696235)) {
            unit = CssUnit.Dpi;
        } else if (value == StringDecoder.DecodeString(312696225)) {
            unit = CssUnit.Dpcm;
        } else if (value == StringDecoder.DecodeString(312696244)) {
            unit = CssUnit.Dppx;
        } else {
            // Text that reaches this branch matched no suffix. It throws with a different message
            // string than Encode's failure.
            throw new System.ArgumentException(StringDecoder.DecodeString(312694503));
        }
        return true;
    }
}
