/*
 * Looks up name entries by name in two tiers: entries copied from an ordered map when an instance
 * is built, then a static list of 52 built-in entries shared by every instance. Both tiers are
 * searched linearly and the first match wins, so an instance entry hides a built-in entry of the
 * same name. The static constructor fills the built-in list once, before the type is first used,
 * and every entry in both tiers is created with the flag true.
 */
using ZenbeMex;
using System;
using System.Collections.Generic;
internal sealed class KnownNameTable
{
    /// <summary>
    /// Capacity equals the 52 entries the static constructor adds, so filling it never grows the
    /// list.
    /// </summary>
    private static readonly List<NameEntry> builtInNames = new List<NameEntry>(52);

    /// <summary>
    /// Sized to the map's count and filled in cursor order; that order decides which of two
    /// same-named instance entries FindByName returns.
    /// </summary>
    private readonly NameEntry[] names;

    /// <summary>
    /// Each cursor step supplies one entry, axqx's value as its first part and axqw's as its
    /// second. An empty map gives an empty array, and every lookup then falls through to the
    /// built-ins.
    /// </summary>
    internal KnownNameTable(OrderedStringMap map)
    {
        names = new NameEntry[map.Count()];
        int index = 0;
        OrderedStringMap.EntryCursor cursor = map.GetEntryCursor();
        while (cursor.axqs())
        {
            names[index++] = new NameEntry(cursor.axqx(), cursor.axqw(), true);
        }
    }

    /// <summary>
    /// Entries are added in a fixed order, which is also the order FindByName checks them in; both
    /// parts of every entry come from the string table by id.
    /// </summary>
    static KnownNameTable()
    {
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096699), StringTable.cgza(1247096684), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096650), StringTable.cgza(1247096627), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096613), StringTable.cgza(1247096590), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096562), StringTable.cgza(1247096539), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096514), StringTable.cgza(1247096491), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096464), StringTable.cgza(1247149746), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096441), StringTable.cgza(1247096418), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096401), StringTable.cgza(1247096378), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096354), StringTable.cgza(1247096331), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096312), StringTable.cgza(1247096289), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096274), StringTable.cgza(1247096251), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096239), StringTable.cgza(1247096208), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096189), StringTable.cgza(1247096166), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096136), StringTable.cgza(1247096113), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096098), StringTable.cgza(1247096075), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096063), StringTable.cgza(1247096032), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247096013), StringTable.cgza(1247095990), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247095960), StringTable.cgza(1247095937), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247095906), StringTable.cgza(1247095883), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247095877), StringTable.cgza(1247146249), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247095854), StringTable.cgza(1247095831), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247095812), StringTable.cgza(1247093741), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093707), StringTable.cgza(1247093692), true));
        // Here, and in three later entries, both parts use the same string-table id, so the two
        // parts are equal.
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093671), StringTable.cgza(1247093671), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093640), StringTable.cgza(1247093617), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093593), StringTable.cgza(1247093570), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093556), StringTable.cgza(1247093533), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093502), StringTable.cgza(1247093479), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093451), StringTable.cgza(1247093436), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093403), StringTable.cgza(1247093388), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093353), StringTable.cgza(1247093330), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093316), StringTable.cgza(1247093316), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093293), StringTable.cgza(1247093293), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093270), StringTable.cgza(1247093270), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093247), StringTable.cgza(1247093216), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093194), StringTable.cgza(1247093171), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093157), StringTable.cgza(1247093134), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093104), StringTable.cgza(1247093081), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093059), StringTable.cgza(1247093044), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093029), StringTable.cgza(1247146819), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247093006), StringTable.cgza(1247023730), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247092983), StringTable.cgza(1247092952), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247092933), StringTable.cgza(1247092910), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247092876), StringTable.cgza(1247092853), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247092816), StringTable.cgza(1247092793), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247092782), StringTable.cgza(1247092759), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247094763), StringTable.cgza(1247094748), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247094714), StringTable.cgza(1247094691), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247094678), StringTable.cgza(1247094655), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247094616), StringTable.cgza(1247094593), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247094555), StringTable.cgza(1247094540), true));
        builtInNames.Add(new NameEntry(StringTable.cgza(1247094504), StringTable.cgza(1247146768), true));
    }

    /// <summary>
    /// Cost is linear in both tiers: a name that is absent takes the instance count plus 52
    /// comparisons.
    /// </summary>
    internal NameEntry FindByName(string name)
    {
        NameEntry[] array = names;
        foreach (NameEntry entry in array)
        {
            if (entry.cljs() == name)
            {
                return entry;
            }
        }
        foreach (NameEntry item in builtInNames)
        {
            if (item.cljs() == name)
            {
                return item;
            }
        }
        // When neither tier matches, callers get the default NameEntry rather than an exception.
        return default(NameEntry);
    }
}
