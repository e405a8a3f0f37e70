/*
 * Converts between a cursor-like enum and its text name. Encode maps each of the eighteen known
 * values to a fixed string and throws for anything else. TryParse lowercases its input and
 * compares it against Encode's output for each known value in turn. It either returns true or
 * throws, and never returns false.
 */
using System;

internal sealed class ValueNameConverter : ValueConverter<ValueProvider>
{
    /// <summary>
    /// Same eighteen members as the switch in Encode. TryParse only finds values listed here, so a
    /// new member must go in both places.
    /// </summary>
    private static readonly ValueProvider[] KnownValues =
    {
        ValueProvider.Auto,
        ValueProvider.Crosshair,
        ValueProvider.Default,
        ValueProvider.Pointer,
        ValueProvider.Move,
        ValueProvider.EResize,
        ValueProvider.NeResize,
        ValueProvider.NwResize,
        ValueProvider.NResize,
        ValueProvider.SeResize,
        ValueProvider.SwResize,
        ValueProvider.SResize,
        ValueProvider.WResize,
        ValueProvider.Text,
        ValueProvider.Wait,
        ValueProvider.Progress,
        ValueProvider.Help,
        ValueProvider.Uri
    };

    public override string Encode(ValueProvider value)
    {
        switch (value)
        {
            case ValueProvider.Auto:
                return StringDecoder.DecodeString(312694298);
            case ValueProvider.Crosshair:
                return StringDecoder.DecodeString(312696129);
            case ValueProvider.Default:
                return StringDecoder.DecodeString(312692949);
            case ValueProvider.Pointer:
                return StringDecoder.DecodeString(312696145);
            case ValueProvider.Move:
                return StringDecoder.DecodeString(312696163);
            case ValueProvider.EResize:
                return StringDecoder.DecodeString(312696182);
            case ValueProvider.NeResize:
                return StringDecoder.DecodeString(312696073);
            case ValueProvider.NwResize:
                return StringDecoder.DecodeString(312696089);
            case ValueProvider.NResize:
                return StringDecoder.DecodeString(312696105);
            case ValueProvider.SeResize:
                return StringDecoder.DecodeString(312696120);
            case ValueProvider.SwResize:
                return StringDecoder.DecodeString(312696008);
            case ValueProvider.SResize:
                return StringDecoder.DecodeString(312696024);
            case ValueProvider.WResize:
                return StringDecoder.DecodeString(312696043);
            case ValueProvider.Text:
                return StringDecoder.DecodeString(312696058);
            case ValueProvider.Wait:
                return StringDecoder.DecodeString(312696049);
            case ValueProvider.Progress:
                return StringDecoder.DecodeString(312695940);
            case ValueProvider.Help:
                return StringDecoder.DecodeString(312695959);
            case ValueProvider.Uri:
                return StringDecoder.DecodeString(312695978);
            default:
                // Reached by any enum value the switch does not list, including casts of other
                // integers.
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string value, out ValueProvider result)
    {
        // Matching ignores the input's case but must equal Encode's output exactly. A null value
        // throws NullReferenceException here, and ToLower uses the current culture.
        string lowered = value.ToLower();
        foreach (ValueProvider candidate in KnownValues)
        {
            if (lowered == Encode(candidate))
            {
                result = candidate;
                return true;
            }
        }

        // No match throws ArgumentException, so result is never left unassigned on a false return.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
