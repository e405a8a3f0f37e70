/*
 * Parses a Guid only after the text matches a pattern taken from StringTable.
 */
using System;
using System.Text.RegularExpressions;

internal static class GuidParser {

    public static bool TryParseGuid(string text, out Guid result) {
        result = Guid.Empty;
        // Null or empty text returns false and leaves result as Guid.Empty.
        if (string.IsNullOrEmpty(text)) {
            return false;
        }
        // The Regex is built anew on every call.
        Regex pattern = new Regex(StringTable.cgza(1247519070));
        if (pattern.Match(text).Success) {
            result = new Guid(text);
            return true;
        }
        return false;
    }
}
