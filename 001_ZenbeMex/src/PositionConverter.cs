/*
 * Maps between strings and horizontal or vertical position codes using four NameCodeTables, which
 * the static constructor fills once. Parsing tries the main table first and falls back to the
 * alternate table when BookmarkIds.dglt accepts the code it got. Formatting uses only the main
 * tables, with a fixed fallback name.
 */
using ZenbeMex.Drawing;

/// <summary>
/// Converts enumeration constants to/from their string representation.
/// </summary>
internal static class PositionConverter
{
    private static readonly NameCodeTable horizontalNames;

    private static readonly NameCodeTable verticalNames;

    private static readonly NameCodeTable alternateHorizontalNames;

    private static readonly NameCodeTable alternateVerticalNames;

    /// <summary>
    /// Converts a string representation to its respective RelativeHorizontalPosition value.
    /// </summary>
    internal static int ParseHorizontal(string value)
    {
        int result = horizontalNames.GetCode(value);

        // When dglt returns true for the main table's code, the code from the alternate table is
        // returned as it is, without a further check.
        if (!BookmarkIds.dglt(result))
        {
            return result;
        }

        return alternateHorizontalNames.GetCode(value);
    }

    /// <summary>
    /// Converts RelativeHorizontalPosition enumerator to its respective string representation.
    /// </summary>
    internal static string FormatHorizontal(RelativeHorizontalPosition value)
    {
        // The fallback is the string registered for code 2 in horizontalNames, so any value
        // without a name formats like code 2.
        return horizontalNames.GetNameOr((int)value, StringTable2.Lookup(-2076635640));
    }

    /// <summary>
    /// Converts a string representation to its respective RelativeVerticalPosition value.
    /// </summary>
    internal static int ParseVertical(string value)
    {
        int result = verticalNames.GetCode(value);

        if (!BookmarkIds.dglt(result))
        {
            return result;
        }

        return alternateVerticalNames.GetCode(value);
    }

    /// <summary>
    /// Converts RelativeVerticalPosition enumerator to its respective string representation.
    /// </summary>
    internal static string FormatVertical(RelativeVerticalPosition value)
    {
        // The fallback is the string registered for code 2 in verticalNames, so any value without
        // a name formats like code 2.
        return verticalNames.GetNameOr((int)value, StringTable2.Lookup(-2076635158));
    }


    static PositionConverter()
    {
        horizontalNames = new NameCodeTable();
        verticalNames = new NameCodeTable();
        alternateHorizontalNames = new NameCodeTable();
        alternateVerticalNames = new NameCodeTable();
        horizontalNames.Add(StringTable2.Lookup(-2076635640), 2);
        horizontalNames.Add(StringTable2.Lookup(-2076635587), 0);
        horizontalNames.Add(StringTable2.Lookup(-2076635141), 1);
        verticalNames.Add(StringTable2.Lookup(-2076635614), 0);
        verticalNames.Add(StringTable2.Lookup(-2076635158), 2);
        verticalNames.Add(StringTable2.Lookup(-2076635623), 1);
        // The alternate tables reuse codes 0 to 2 with other strings. Either spelling parses to
        // the same code, but formatting always emits the main table's string.
        alternateHorizontalNames.Add(StringTable2.Lookup(-2076655095), 2);
        alternateHorizontalNames.Add(StringTable2.Lookup(-2076655041), 0);
        alternateHorizontalNames.Add(StringTable2.Lookup(-2076655059), 1);
        alternateVerticalNames.Add(StringTable2.Lookup(-2076655011), 0);
        alternateVerticalNames.Add(StringTable2.Lookup(-2076655037), 2);
        alternateVerticalNames.Add(StringTable2.Lookup(-2076654989), 1);
    }
}
