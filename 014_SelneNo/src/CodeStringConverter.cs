/*
 * Converts between the sixteen CodeKind members and text: Encode maps each member to a string from
 * StringDecoder, and TryParse lowers its input and compares it against those same decoded strings
 * in member order. The two methods must keep identical keys per member, so Encode followed by
 * TryParse returns the starting member whenever the decoded key is already lower-case. Values or
 * text outside the sixteen cases end in ArgumentException in both directions.
 */
using System;

internal sealed class CodeStringConverter : ValueConverter<CodeKind>
{
    public override string Encode(CodeKind value)
    {
        // Each case's key must match the one tested for the same member in TryParse; changing only
        // one side breaks round trips.
        switch (value)
        {
            case CodeKind.Code0:
                return StringDecoder.DecodeString(312698763);
            case CodeKind.Code1:
                return StringDecoder.DecodeString(312698770);
            case CodeKind.Code2:
                return StringDecoder.DecodeString(312698786);
            case CodeKind.Code3:
                return StringDecoder.DecodeString(312698800);
            case CodeKind.Code4:
                return StringDecoder.DecodeString(312698689);
            case CodeKind.Code5:
                return StringDecoder.DecodeString(312698729);
            case CodeKind.Code6:
                return StringDecoder.DecodeString(312698639);
            case CodeKind.Code7:
                return StringDecoder.DecodeString(312698650);
            case CodeKind.Code8:
                return StringDecoder.DecodeString(312698663);
            case CodeKind.Code9:
                return StringDecoder.DecodeString(312698675);
            case CodeKind.Code10:
                return StringDecoder.DecodeString(312698582);
            case CodeKind.Code11:
                return StringDecoder.DecodeString(312698598);
            case CodeKind.Code12:
                return StringDecoder.DecodeString(312698613);
            case CodeKind.Code13:
                return StringDecoder.DecodeString(312698496);
            case CodeKind.Code14:
                return StringDecoder.DecodeString(312698513);
            case CodeKind.Code15:
                return StringDecoder.DecodeString(312698557);
            // A value that names no member, such as an arbitrary integer cast to CodeKind, throws
            // instead of producing a fallback string.
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    /// <summary>
    /// Tests the lowered text against each key from Code0 to Code15 in turn and returns at the
    /// first match, setting value to that member.
    /// </summary>
    public override bool TryParse(string text, out CodeKind value)
    {
        // ToLower uses the current culture and throws on null text; the comparisons below are
        // exact ordinal string equality against the decoded keys.
        string lower = text.ToLower();
        // Same key as the Code0 case of Encode.
        if (lower == StringDecoder.DecodeString(312698763))
        {
            value = CodeKind.Code0;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698770))
        {
            value = CodeKind.Code1;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698786))
        {
            value = CodeKind.Code2;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698800))
        {
            value = CodeKind.Code3;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698689))
        {
            value = CodeKind.Code4;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698729))
        {
            value = CodeKind.Code5;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698639))
        {
            value = CodeKind.Code6;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698650))
        {
            value = CodeKind.Code7;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698663))
        {
            value = CodeKind.Code8;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698675))
        {
            value = CodeKind.Code9;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698582))
        {
            value = CodeKind.Code10;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698598))
        {
            value = CodeKind.Code11;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698613))
        {
            value = CodeKind.Code12;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698496))
        {
            value = CodeKind.Code13;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698513))
        {
            value = CodeKind.Code14;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698557))
        {
            value = CodeKind.Code15;
            return true;
        }

        // With no match the method throws ArgumentException rather than returning false, so it
        // never yields false and callers must handle the exception.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
