/*
 * Finds fixed resource entries by name, with each name fetched from StringTable2 by a constant key
 * and passed to GetEntry. Most finders cast the result to NamedItemCollection; the generic finder
 * returns the entry unchanged.
 */
using System.Collections.Generic;

/// <summary>
/// Provides access to known resource entries by their names.
/// </summary>
internal sealed partial class ResourceIndex
{
    /// <summary>
    /// Entries keyed by string.
    /// </summary>
    private readonly Dictionary<string, BitmapSourceBase> mEntries;
    private readonly DocumentLoader mLoader;

    internal NamedItemCollection FindPrimaryEntry()
    {
        // Casting through object lets as compile across the two types and yields null when the
        // entry is absent or of another kind.
        return (object)GetEntry(StringTable2.Lookup(-2077004776)) as NamedItemCollection;
    }

    internal NamedItemCollection FindSecondaryEntry()
    {
        return (object)GetEntry(StringTable2.Lookup(-2077004799)) as NamedItemCollection;
    }

    internal BitmapSourceBase FindGenericEntry()
    {
        // No cast here, so any entry kind is returned.
        return GetEntry(StringTable2.Lookup(-2077005592));
    }

    internal NamedItemCollection FindTertiaryEntry()
    {
        return (object)GetEntry(StringTable2.Lookup(-2077004000)) as NamedItemCollection;
    }

    internal NamedItemCollection FindQuaternaryEntry()
    {
        return (object)GetEntry(StringTable2.Lookup(-2077003951)) as NamedItemCollection;
    }

    internal NamedItemCollection FindQuinaryEntry()
    {
        return (object)GetEntry(StringTable2.Lookup(-2077003966)) as NamedItemCollection;
    }
}
