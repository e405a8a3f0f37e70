/*
 * Converts the five multi-instance effect kinds to stored name strings and back. Both directions
 * compare against the same five decoded table entries, so a name written by ToEffectName parses
 * back to the same kind, and adding a kind means updating both methods. An unrecognised kind
 * throws, while an unrecognised name gives null.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;

[InternalMarker]
internal static class EffectNameConverter
{
    [InternalMarker]
    public static string ToEffectName(EffectKind efxKey)
    {
        switch (efxKey)
        {
            case EffectKind.DropShadowMulti:
                return StringTable.DecodeString(2109663844);
            case EffectKind.InnerShadowMulti:
                return StringTable.DecodeString(2109663646);
            case EffectKind.SolidFillMulti:
                return StringTable.DecodeString(2109663665);
            case EffectKind.GradientFillMulti:
                return StringTable.DecodeString(2109663658);
            case EffectKind.StrokeMulti:
                return StringTable.DecodeString(2109663682);
            default:
                // Any other kind ends up here, including a numeric value cast to EffectKind that
                // names no member; the message appends the kind's ToString text.
                throw new PsdImageArgumentException(StringTable.DecodeString(2109611633) + efxKey.ToString());
        }
    }

    public static EffectKind? ParseEffectName(string efxKey)
    {
        if (efxKey == StringTable.DecodeString(2109663844))
        {
            return EffectKind.DropShadowMulti;
        }

        if (efxKey == StringTable.DecodeString(2109663646))
        {
            return EffectKind.InnerShadowMulti;
        }

        if (efxKey == StringTable.DecodeString(2109663665))
        {
            return EffectKind.SolidFillMulti;
        }

        if (efxKey == StringTable.DecodeString(2109663658))
        {
            return EffectKind.GradientFillMulti;
        }

        if (efxKey == StringTable.DecodeString(2109663682))
        {
            return EffectKind.StrokeMulti;
        }

        // This returns null rather than throwing, so callers can test whether a name is one of the
        // five.
        return null;
    }
}
