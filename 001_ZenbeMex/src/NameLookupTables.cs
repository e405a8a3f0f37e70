/// <summary>
/// Keeps four read-only name-to-number maps, filled once by the static constructor before any
/// member of the class is used. Lookup methods read a map by name and cast the stored number to
/// Index, CurveData, Alignment or Justification. Two helpers sit alongside the lookups: one rejects
/// a pair of arguments that are the same reference, and the other reads an attribute that must
/// begin with '#'.
/// </summary>
internal static class NameLookupTables
{
    private static readonly NameIndexMap alignments;
    private static readonly NameIndexMap metrics;
    private static readonly NameIndexMap units;
    private static readonly NameIndexMap justifications;

    /// <summary>
    /// Each map is keyed by string-table names. The units map takes 23 names, and two of them share
    /// the value 0, so both give the same Index. Alignments use 0 to 9, metrics use 0 to 8 and
    /// justifications use 0 to 15.
    /// </summary>
    static NameLookupTables()
    {
        units = new NameIndexMap();
        units.Add(StringTable.GetString(1247031785), 0);
        units.Add(StringTable.GetString(1247024385), 1);
        units.Add(StringTable.GetString(1247024377), 0);
        units.Add(StringTable.GetString(1247024521), 3);
        units.Add(StringTable.GetString(1247024425), 4);
        units.Add(StringTable.GetString(1247136764), 5);
        units.Add(StringTable.GetString(1247136746), 6);
        units.Add(StringTable.GetString(1247136736), 7);
        units.Add(StringTable.GetString(1247021302), 8);
        units.Add(StringTable.GetString(1247136735), 9);
        units.Add(StringTable.GetString(1247024537), 10);
        units.Add(StringTable.GetString(1247136726), 11);
        units.Add(StringTable.GetString(1247136717), 13);
        units.Add(StringTable.GetString(1247136708), 12);
        units.Add(StringTable.GetString(1247136691), 14);
        units.Add(StringTable.GetString(1247136682), 15);
        units.Add(StringTable.GetString(1247136673), 16);
        units.Add(StringTable.GetString(1247136664), 17);
        units.Add(StringTable.GetString(1247024553), 18);
        units.Add(StringTable.GetString(1247024393), 19);
        units.Add(StringTable.GetString(1247136663), 20);
        units.Add(StringTable.GetString(1247136654), 21);
        units.Add(StringTable.GetString(1247024417), 22);

        alignments = new NameIndexMap();
        alignments.Add(StringTable.GetString(1247136645), 0);
        alignments.Add(StringTable.GetString(1247136629), 1);
        alignments.Add(StringTable.GetString(1247136612), 2);
        alignments.Add(StringTable.GetString(1247136585), 3);
        alignments.Add(StringTable.GetString(1247136581), 4);
        alignments.Add(StringTable.GetString(1247136566), 5);
        alignments.Add(StringTable.GetString(1247136538), 6);
        alignments.Add(StringTable.GetString(1247136535), 7);
        alignments.Add(StringTable.GetString(1247136516), 8);
        alignments.Add(StringTable.GetString(1247136501), 9);

        metrics = new NameIndexMap();
        metrics.Add(StringTable.GetString(1247139166), 0);
        metrics.Add(StringTable.GetString(1247139157), 1);
        metrics.Add(StringTable.GetString(1247024153), 2);
        metrics.Add(StringTable.GetString(1247136484), 3);
        metrics.Add(StringTable.GetString(1247136467), 4);
        metrics.Add(StringTable.GetString(1247080718), 5);
        metrics.Add(StringTable.GetString(1247136458), 6);
        metrics.Add(StringTable.GetString(1247136448), 7);
        metrics.Add(StringTable.GetString(1247136446), 8);

        justifications = new NameIndexMap();
        // The first justification name stores 1 and the second stores 0, so insertion order does
        // not follow value order.
        justifications.Add(StringTable.GetString(1247136436), 1);
        justifications.Add(StringTable.GetString(1247136410), 0);
        justifications.Add(StringTable.GetString(1247136404), 2);
        justifications.Add(StringTable.GetString(1247027257), 3);
        justifications.Add(StringTable.GetString(1247136390), 4);
        justifications.Add(StringTable.GetString(1247136373), 5);
        justifications.Add(StringTable.GetString(1247136356), 6);
        justifications.Add(StringTable.GetString(1247136330), 7);
        justifications.Add(StringTable.GetString(1247136315), 8);
        justifications.Add(StringTable.GetString(1247136297), 9);
        justifications.Add(StringTable.GetString(1247136295), 10);
        justifications.Add(StringTable.GetString(1247136278), 11);
        justifications.Add(StringTable.GetString(1247136261), 12);
        justifications.Add(StringTable.GetString(1247136235), 13);
        justifications.Add(StringTable.GetString(1247026445), 14);
        justifications.Add(StringTable.GetString(1247136219), 15);
    }

    /// <summary>
    /// Compares with reference equality on object. It throws ArgumentOutOfRangeException naming
    /// paramName when both arguments are the same instance or both are null. Value types boxed
    /// separately never match.
    /// </summary>
    internal static void ThrowIfSame(string paramName, object v1, object v2)
    {
        if (v1 == v2)
        {
            throw new System.ArgumentOutOfRangeException(paramName);
        }
    }

    /// <summary>
    /// Returns the number stored for key in units, cast to Index; names that share a number give
    /// the same Index.
    /// </summary>
    public static Index GetUnit(string key)
    {
        return (Index)units[key];
    }

    public static CurveData GetMetric(string key)
    {
        return (CurveData)metrics[key];
    }

    /// <summary>
    /// The value read for attrName must be at least two characters long and begin with '#';
    /// otherwise InvalidOperationException is thrown. The '#' is stripped, so "#note" returns
    /// "note", while "#" alone throws.
    /// </summary>
    internal static string ReadPrefixedName(BibliographyReader reader, string attrName)
    {
        string value = reader.GetAttribute(attrName, string.Empty);
        if (string.IsNullOrEmpty(value) || value.Length < 2 || value[0] != '#')
        {
            throw new System.InvalidOperationException();
        }
        return value.Substring(1);
    }

    public static Alignment GetAlignment(string key)
    {
        return (Alignment)alignments[key];
    }

    public static Justification GetJustification(string key)
    {
        return (Justification)justifications[key];
    }
}
