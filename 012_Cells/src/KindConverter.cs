/*
 * Maps SnapMode values to display strings and parses text back to None or Grid, throwing
 * ArgumentException instead of returning false for anything else.
 */
using System;

internal sealed class KindConverter {
    public static string ToDisplayString(SnapMode mode) {
        if (mode == SnapMode.None)return StringPool.Lookup(-188261264);
        if (mode == SnapMode.Grid)return StringPool.Lookup(-187826533);
        return StringPool.Lookup(-187856344);
    }
    public static bool ParseKind(string text, out SnapMode mode) {
        // Lowercasing and trimming make matching ignore case and outer whitespace; null text
        // throws before any comparison.
        string key = text.ToLower().Trim();
        if (key == StringPool.Lookup(-188261310)) {
            mode = SnapMode.None;return true;
        }
        if (key == StringPool.Lookup(-188261284)) {
            mode = SnapMode.Grid;return true;
        }
        throw new ArgumentException(StringPool.Lookup(-188261333));
    }
}
