/*
 * Maps OutlineKind values to decoded text keys and back for a ValueConverter; both directions
 * throw ArgumentException with one shared decoded message on unknown input.
 */
using System;

internal sealed class EnumStringConverter5 : ValueConverter<OutlineKind>
{        
    /// <summary>
    /// Convert OutlineKind to string
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    public override string Encode(OutlineKind mode)
    {
        // Any OutlineKind outside the five named cases, such as a cast integer, reaches default
        // and throws.
        switch (mode)
        {
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
            case OutlineKind.Ascii:
                return StringDecoder.DecodeString(312700629);
            case OutlineKind.Fontspecific:
                return StringDecoder.DecodeString(312700642);
            case OutlineKind.Symbol:
                return StringDecoder.DecodeString(312700658);
            case OutlineKind.Unicode:
                return StringDecoder.DecodeString(312700553);
            // Default encodes with the same decoded id that TryParse compares against; the other
            // four kinds use different ids in each direction.
            case OutlineKind.Default:
                return StringDecoder.DecodeString(312696883);
        }
    }

    /// <summary>
    /// Convert string to OutlineKind
    /// </summary>
    /// <param name="mode"></param>
    /// <param name="estimatedMode"></param>
    /// <returns></returns>
    public override bool TryParse(string mode, out OutlineKind estimatedMode)
    {
        // Input is lowercased with the current culture, then compared in order against each key;
        // the first match sets estimatedMode.
        string lowered = mode.ToLower();
        if (lowered == StringDecoder.DecodeString(312700569))
        {
            estimatedMode = OutlineKind.Ascii;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312700582))
        {
            estimatedMode = OutlineKind.Fontspecific;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312695084))
        {
            estimatedMode = OutlineKind.Symbol;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312700598))
        {
            estimatedMode = OutlineKind.Unicode;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312696883))
        {
            estimatedMode = OutlineKind.Default;
            return true;
        }

        // Unmatched text throws rather than returning false.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
