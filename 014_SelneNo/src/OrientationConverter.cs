/*
 * Converts Orientation values to and from strings held in the string table.
 */
using System;

internal static class OrientationConverter
{
    public static string ToText(Orientation orientation)
    {
        switch (orientation)
        {
            case Orientation.Horizontal:
                return StringTable.GetString(1523536384);
            case Orientation.Vertical:
                return StringTable.GetString(1522562764);
            default:
                // Every value other than Horizontal and Vertical maps to this third string.
                return StringTable.GetString(1523536501);
        }
    }

    public static bool TryParse(string text, out Orientation orientation)
    {
        // The input is lowercased with the current culture and trimmed before the comparisons.
        // Text that differs only in case or in surrounding whitespace therefore matches the same
        // entry.
        string normalized = text.ToLower().Trim();
        if (normalized == StringTable.GetString(1523536626))
        {
            orientation = Orientation.Horizontal;
            return true;
        }
        if (normalized == StringTable.GetString(1523536620))
        {
            orientation = Orientation.Vertical;
            return true;
        }
        throw new ArgumentException(StringTable.GetString(1523536507));
    }
}
