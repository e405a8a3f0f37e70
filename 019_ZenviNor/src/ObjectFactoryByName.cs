/*
 * Maps a record name to a new record object. It hashes the name with FNV-1a, switches on the hash,
 * and then compares the full name with a resource string before constructing that record type. A
 * name that matches no case, including one whose hash matches but whose text differs, yields a
 * name collection and a default resolved name instead.
 */
using System;

/// <summary>
/// Creates record objects from their names.
/// </summary>
internal static class ObjectFactoryByName
{
    /// <summary>
    /// Creates the record that matches the name passed into method
    /// </summary>
    /// <param name="name">Record name</param>
    /// <param name="resolvedName">The name used; a default name when none matched</param>
    /// <returns>The created record, or a name collection when no name matched</returns>
    public static IStringListProvider CreateByName(string name, out string resolvedName)
    {
        // A null name is rejected before hashing, so the hasher is never given null.
        if (name == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922766660));
        }

        // The input is assigned first and is replaced only on the fallback path, so a matched name
        // comes back unchanged.
        resolvedName = name;
        // The hash only narrows the choice to one case, and the string comparison inside that case
        // decides the result.
        uint hash = Fnv1aHasher3.ComputeFnv1aHash(name);
        switch (hash)
        {
            // Two different names with the same hash are told apart by this comparison, which uses
            // == and so is ordinal and case-sensitive. On a mismatch the break leads to the
            // fallback, not to another case.
            case 85768329u:
                if (name == ResourceStrings2.GetString(-922773645))
                    return new TextRecord11();
                break;
            case 400234023u:
                if (name == ResourceStrings2.GetString(-922770613))
                    return new LayerRecord();
                break;
            case 408269525u:
                if (name == ResourceStrings2.GetString(-922768641))
                    return new LineRecord();
                break;
            case 673280137u:
                if (name == ResourceStrings2.GetString(-923330830))
                    return new AssemblyRecord();
                break;
            case 1342651570u:
                if (name == ResourceStrings2.GetString(-922770686))
                    return new SplineRecord();
                break;
            case 1359801013u:
                if (name == ResourceStrings2.GetString(-922766719))
                    return new ImageRecord2();
                break;
            case 1419405730u:
                if (name == ResourceStrings2.GetString(-922770644))
                    return new SolidRecord();
                break;
            case 1469170932u:
                if (name == ResourceStrings2.GetString(-922771350))
                    return new ViewportRecord();
                break;
            case 1787506716u:
                if (name == ResourceStrings2.GetString(-922770849))
                    return new HatchRecord();
                break;
            case 2223459638u:
                if (name == ResourceStrings2.GetString(-923354188))
                    return new PointRecord2();
                break;
            case 2667997009u:
                if (name == ResourceStrings2.GetString(-923330623))
                    return new BlockRecord();
                break;
            case 2965929447u:
                if (name == ResourceStrings2.GetString(-922770626))
                    return new DimensionRecord2();
                break;
            case 3185987134u:
                if (name == ResourceStrings2.GetString(-923523783))
                    return new ArcRecord();
                break;
            case 3940830471u:
                if (name == ResourceStrings2.GetString(-923512369))
                    return new CurveRecord();
                break;
        }

        // Reached whenever no case returned a record. The out value is overwritten here, so
        // callers can tell the fallback apart from a real match by the returned name.
        resolvedName = ResourceStrings2.GetString(-922766702);
        return new NameCollection();
    }
}
