/*
 * Converts FormatSettings values to and from text. Encode maps each member to a string decoded
 * from a fixed id. TryParse lowercases its input and compares it, one member at a time, against
 * the strings decoded from those same ids. Because both directions share the ids, text produced by
 * Encode parses back to its member when the decoded string is already lowercase. Each call invokes
 * the decoder again, and input that matches nothing throws instead of yielding a default.
 */
using System;

internal sealed class FormatTypeConverter : ValueConverter<FormatSettings>
{
    /// <summary>
    /// Each branch returns the decoded text for its member; for example, B5 returns the string for
    /// id 312695862.
    /// </summary>
    public override string Encode(FormatSettings value)
    {
        switch (value)
        {
            case FormatSettings.A:
                return StringDecoder.DecodeString(312695884);
            case FormatSettings.A4:
                return StringDecoder.DecodeString(312695873);
            case FormatSettings.A3:
                return StringDecoder.DecodeString(312695893);
            case FormatSettings.A2:
                return StringDecoder.DecodeString(312695909);
            case FormatSettings.A1:
                return StringDecoder.DecodeString(312695920);
            case FormatSettings.A0:
                return StringDecoder.DecodeString(312695813);
            case FormatSettings.B:
                return StringDecoder.DecodeString(312695831);
            case FormatSettings.B6:
                return StringDecoder.DecodeString(312695851);
            case FormatSettings.B5:
                return StringDecoder.DecodeString(312695862);
            case FormatSettings.B4:
                return StringDecoder.DecodeString(312696768);
            case FormatSettings.B3:
                return StringDecoder.DecodeString(312696809);
            case FormatSettings.B2:
                return StringDecoder.DecodeString(312696718);
            case FormatSettings.B1:
                return StringDecoder.DecodeString(312696734);
            case FormatSettings.B0:
                return StringDecoder.DecodeString(312696743);
            case FormatSettings.C:
                return StringDecoder.DecodeString(312696754);
            case FormatSettings.C5E:
                return StringDecoder.DecodeString(312696643);
            case FormatSettings.C4:
                return StringDecoder.DecodeString(312696687);
            case FormatSettings.C3:
                return StringDecoder.DecodeString(312696674);
            case FormatSettings.C2:
                return StringDecoder.DecodeString(312696690);
            case FormatSettings.C1:
                return StringDecoder.DecodeString(312696578);
            case FormatSettings.C0:
                return StringDecoder.DecodeString(312696620);
            case FormatSettings.Auto:
                return StringDecoder.DecodeString(312696630);
            case FormatSettings.Other:
                return StringDecoder.DecodeString(312696525);
            case FormatSettings.Custom:
                return StringDecoder.DecodeString(312695084);
        }

        // Reached only for a value outside the listed members, such as an integer cast to
        // FormatSettings, which throws ArgumentException instead of returning text.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// Returns true at the first id whose decoded string equals the lowercased text and sets result
    /// to that member; no path returns false.
    /// </summary>
    public override bool TryParse(string text, out FormatSettings result)
    {
        // Lowercasing with the current culture makes the match case-insensitive on the input side;
        // a null text throws NullReferenceException here, before any comparison.
        string lower = text.ToLower();

        // Each test reuses the id from the Encode branch of the same member, so text equal to the
        // decoding of 312695884 maps back to A.
        if (lower == StringDecoder.DecodeString(312695884))
        {
            result = FormatSettings.A;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695873))
        {
            result = FormatSettings.A4;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695893))
        {
            result = FormatSettings.A3;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695909))
        {
            result = FormatSettings.A2;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695920))
        {
            result = FormatSettings.A1;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695813))
        {
            result = FormatSettings.A0;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695831))
        {
            result = FormatSettings.B;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695851))
        {
            result = FormatSettings.B6;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695862))
        {
            result = FormatSettings.B5;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696768))
        {
            result = FormatSettings.B4;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696809))
        {
            result = FormatSettings.B3;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696718))
        {
            result = FormatSettings.B2;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696734))
        {
            result = FormatSettings.B1;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696743))
        {
            result = FormatSettings.B0;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696754))
        {
            result = FormatSettings.C;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696643))
        {
            result = FormatSettings.C5E;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696687))
        {
            result = FormatSettings.C4;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696674))
        {
            result = FormatSettings.C3;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696690))
        {
            result = FormatSettings.C2;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696578))
        {
            result = FormatSettings.C1;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696620))
        {
            result = FormatSettings.C0;
            return true;
        }

        // Auto, Other and Custom are tested after the lettered sizes; the order matters only if
        // two ids decode to equal strings.
        if (lower == StringDecoder.DecodeString(312696630))
        {
            result = FormatSettings.Auto;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696525))
        {
            result = FormatSettings.Other;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695084))
        {
            result = FormatSettings.Custom;
            return true;
        }

        // Text matching none of the strings throws ArgumentException, so callers must catch it
        // rather than test the return value.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
