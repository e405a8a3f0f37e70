/*
 * Parses string settings into typed values; every method rejects null or empty text with an
 * exception.
 */
using System;

internal static class StringParsers {
    public static ByteText ToDataBlock(string text) {
        // Tries the prefixed decoder, then hex, and finally falls back to
        // AsciiBytes.ToBytesTrimmed.
        if (!string.IsNullOrEmpty(text)) {
            byte[] bytes = PrefixedBytesDecoder.Decode(text);
            if (bytes == null) {
                bytes = HexDecoder.Decode(text);
            }

            if (bytes != null) {
                return new ByteText(bytes);
            }

            return new ByteText(AsciiBytes.ToBytesTrimmed(text));
        }

        throw new System.ArgumentNullException(StringTable.GetString(1522702520));
    }

    public static KeyHolder StripMarkers(string text) {
        if (!string.IsNullOrEmpty(text)) {
            int originalLength = text.Length;
            // Counts removed characters by the length difference: the first flag is set when
            // nothing was removed, the second when exactly two characters were.
            text = text.Replace(StringTable.GetString(1522870010), string.Empty);
            int removed = originalLength - text.Length;
            return new KeyHolder(text, removed == 0, removed == 2);
        }

        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }

    public static double ParseDouble(string text) {
        if (!string.IsNullOrEmpty(text)) {
            // Invariant culture fixes the decimal separator, so "1.5" parses as 1.5 whatever the
            // current culture.
            return double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }

    public static RadixFloat ParseIndexedValue(string text) {
        if (!string.IsNullOrEmpty(text)) {
            // Splits at the first separator, where the prefix must be an integer and the rest is
            // kept as text. A missing separator makes Substring throw.
            int separatorIndex = text.IndexOf(StringTable.GetString(1522945851));
            int index = int.Parse(text.Substring(0, separatorIndex), System.Globalization.CultureInfo.InvariantCulture);
            string value = text.Substring(separatorIndex + 1);
            return new RadixFloat(index, value);
        }

        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }
}
