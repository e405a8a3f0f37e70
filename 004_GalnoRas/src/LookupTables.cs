/*
 * Three static string-to-int dictionaries for color names, keywords and style names; the fields
 * have no initializer, so each stays null until something assigns it.
 */
using System.Collections.Generic;

internal sealed class LookupTables
{
    internal static System.Collections.Generic.Dictionary<string, int> ColorNameIndex;

    internal static System.Collections.Generic.Dictionary<string, int> KeywordIndex;

    internal static System.Collections.Generic.Dictionary<string, int> StyleNameIndex;
}
