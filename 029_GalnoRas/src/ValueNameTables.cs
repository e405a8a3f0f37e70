/*
 * Four static tables map integer keys, starting at 1, to label strings fetched from the string
 * table once when the type initializes. Several keys share one lookup id, so a label can appear
 * under more than one key. A key outside a table's range throws from the indexer, while
 * TryGetValue returns false.
 */
using System.Collections.Generic;

/// <summary>
/// Lookup tables of value labels.
/// </summary>
internal static class ValueNameTables
{
    /// <summary>
    /// Keys 1 and 3 share the same label.
    /// </summary>
    public static readonly Dictionary<int, string> LabelsSmall = new Dictionary<int, string>
    {
        { 1, StringTable.Lookup(678437269) },
        { 2, StringTable.Lookup(678437367) },
        { 3, StringTable.Lookup(678437269) }
    };

    /// <summary>
    /// Keys 1 and 7 share the same label, and that label also appears in LabelsSmall.
    /// </summary>
    public static readonly Dictionary<int, string> LabelsMedium = new Dictionary<int, string>
    {
        { 1, StringTable.Lookup(678437269) },
        { 2, StringTable.Lookup(678437316) },
        { 3, StringTable.Lookup(678437155) },
        { 4, StringTable.Lookup(678437134) },
        { 5, StringTable.Lookup(678437231) },
        { 6, StringTable.Lookup(678437235) },
        { 7, StringTable.Lookup(678437269) }
    };

    /// <summary>
    /// Keys 1 and 5 share the same label.
    /// </summary>
    public static readonly Dictionary<int, string> LabelsLarge = new Dictionary<int, string>
    {
        { 1, StringTable.Lookup(678437316) },
        { 2, StringTable.Lookup(678437155) },
        { 3, StringTable.Lookup(678437134) },
        { 4, StringTable.Lookup(678437235) },
        { 5, StringTable.Lookup(678437316) }
    };

    /// <summary>
    /// Keys 1, 3 and 15 share one label, and keys 2 and 4 share another. From key 5 to 14 a
    /// three-label cycle repeats, so keys 5, 8, 11 and 14 share one label.
    /// </summary>
    public static readonly Dictionary<int, string> LabelsExtended = new Dictionary<int, string>
    {
        { 1, StringTable.Lookup(678437316) },
        { 2, StringTable.Lookup(678437155) },
        { 3, StringTable.Lookup(678437316) },
        { 4, StringTable.Lookup(678437155) },
        { 5, StringTable.Lookup(678437134) },
        { 6, StringTable.Lookup(678437231) },
        { 7, StringTable.Lookup(678437235) },
        { 8, StringTable.Lookup(678437134) },
        { 9, StringTable.Lookup(678437231) },
        { 10, StringTable.Lookup(678437235) },
        { 11, StringTable.Lookup(678437134) },
        { 12, StringTable.Lookup(678437231) },
        { 13, StringTable.Lookup(678437235) },
        { 14, StringTable.Lookup(678437134) },
        { 15, StringTable.Lookup(678437316) }
    };
}
