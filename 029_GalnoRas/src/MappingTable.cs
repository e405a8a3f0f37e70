/*
 * Holds ResourceEntry objects in insertion order, indexed by each entry's Location, and offers two
 * factories that each build a new table of 52 entries from StringTable lookups. Both factories use
 * the same constructor lookups, and each constructor lookup gets the same Alias lookup and the
 * same IsHidden and IsLocked settings in both. They differ in many Description lookups, in the
 * first entry's Title, in one entry that has a Description only in the default table, and in the
 * order of several neighbouring entries. Each call creates new table and entry objects.
 */
using System.Collections.ObjectModel;

/// <summary>
/// Lookup table of resource entries keyed by their location.
/// </summary>
internal sealed class MappingTable : KeyedCollection<string, ResourceEntry>
{
    /// <summary>
    /// The parameterless base constructor is used, so keys are compared with the default string
    /// comparer, which is ordinal and case-sensitive: two Location values that differ only in case
    /// count as different keys. The internal key dictionary is created on the first Add. An empty
    /// table answers Contains with false and throws KeyNotFoundException from its string indexer.
    /// </summary>
    public MappingTable()
    { }

    /// <inheritdoc />
    protected override string GetKeyForItem(ResourceEntry entry)
    {
        // KeyedCollection calls this on every insert, replacement and removal, so an entry's key
        // is whatever Location holds at that moment. Adding an entry whose Location equals an
        // existing key throws ArgumentException, and a null Location leaves the entry in the list
        // but not reachable by key. A null entry throws NullReferenceException here. If Location
        // changes after the entry is added, the dictionary keeps the old key unless ChangeItemKey
        // is called.
        return entry.Location;
    }

    /// <summary>
    /// Create the default table
    /// </summary>
    /// <returns>Returns all entries of the default table.</returns>
    public static MappingTable CreateDefaultTable()
    {
        // The collection initializer calls Add once per entry, top to bottom, so the list order
        // below is the table's integer index order. Each object initializer has set its properties
        // before that Add computes the key. Properties an entry does not name keep ResourceEntry's
        // defaults: seven entries set no Description, only the first two set Title, three set
        // IsHidden and five set IsLocked. An entry whose Location repeats an earlier one would
        // make this method throw ArgumentException on every call, and no table would be returned.
        var table = new MappingTable
        {
            new ResourceEntry(StringTable.Lookup(678434680))
            {
                // The first entry is the only one here that sets Description, Title and Alias
                // together. Its counterpart in CreateAlternateTable keeps the constructor and
                // Alias lookups but uses other Description and Title lookups. Many entries below
                // share one Description lookup: 678447275 is used by ten entries, and 678448128
                // and 678448269 by three each. So a Description says nothing unique about an
                // entry, while the key must be unique.
                Description = StringTable.Lookup(678447552),
                Title = StringTable.Lookup(678447568),
                Alias = StringTable.Lookup(678447392)
            },
            new ResourceEntry(StringTable.Lookup(678437269))
            {
                Title = StringTable.Lookup(678447368),
                Alias = StringTable.Lookup(678447384)
            },
            new ResourceEntry(StringTable.Lookup(678437367))
            {
                Description = StringTable.Lookup(678447485),
                Alias = StringTable.Lookup(678447437)
            },
            new ResourceEntry(StringTable.Lookup(678437316))
            {
                Description = StringTable.Lookup(678447275),
                Alias = StringTable.Lookup(678447291)
            },
            new ResourceEntry(StringTable.Lookup(678437155))
            {
                Description = StringTable.Lookup(678447236),
                Alias = StringTable.Lookup(678447252)
            },
            new ResourceEntry(StringTable.Lookup(678437134))
            {
                Description = StringTable.Lookup(678447350),
                Alias = StringTable.Lookup(678447302)
            },
            new ResourceEntry(StringTable.Lookup(678437235))
            {
                Description = StringTable.Lookup(678447275),
                Alias = StringTable.Lookup(678447142)
            },
            new ResourceEntry(StringTable.Lookup(678437231))
            {
                Description = StringTable.Lookup(678447275),
                Alias = StringTable.Lookup(678447109)
            },
            new ResourceEntry(StringTable.Lookup(678444798))
            {
                Description = StringTable.Lookup(678447485),
                Alias = StringTable.Lookup(678447202)
            },
            new ResourceEntry(StringTable.Lookup(678444604))
            {
                Description = StringTable.Lookup(678447220),
                Alias = StringTable.Lookup(678447172)
            },
            new ResourceEntry(StringTable.Lookup(678444546))
            {
                Description = StringTable.Lookup(678447220),
                Alias = StringTable.Lookup(678449068)
            },
            new ResourceEntry(StringTable.Lookup(678444611))
            {
                Description = StringTable.Lookup(678449032),
                Alias = StringTable.Lookup(678449048)
            },
            new ResourceEntry(StringTable.Lookup(678444473))
            {
                Description = StringTable.Lookup(678449032),
                Alias = StringTable.Lookup(678449123)
            },
            new ResourceEntry(StringTable.Lookup(678444316))
            {
                Description = StringTable.Lookup(678447275),
                Alias = StringTable.Lookup(678449088)
            },
            new ResourceEntry(StringTable.Lookup(678444179))
            {
                Description = StringTable.Lookup(678447275),
                Alias = StringTable.Lookup(678448938)
            },
            new ResourceEntry(StringTable.Lookup(678443799))
            {
                Description = StringTable.Lookup(678447350),
                Alias = StringTable.Lookup(678448904)
            },
            new ResourceEntry(StringTable.Lookup(678459125))
            {
                Description = StringTable.Lookup(678448919),
                Alias = StringTable.Lookup(678448999)
            },
            new ResourceEntry(StringTable.Lookup(678459097))
            {
                Description = StringTable.Lookup(678447275),
                Alias = StringTable.Lookup(678448972)
            },
            new ResourceEntry(StringTable.Lookup(678458918))
            {
                Description = StringTable.Lookup(678447275),
                Alias = StringTable.Lookup(678448803)
            },
            new ResourceEntry(StringTable.Lookup(678458560))
            {
                Description = StringTable.Lookup(678448771),
                Alias = StringTable.Lookup(678448787)
            },
            new ResourceEntry(StringTable.Lookup(678448893))
            {
                Description = StringTable.Lookup(678447485),
                Alias = StringTable.Lookup(678448835)
            },
            new ResourceEntry(StringTable.Lookup(678459024))
            {
                Description = StringTable.Lookup(678448682),
                Alias = StringTable.Lookup(678448698)
            },
            new ResourceEntry(StringTable.Lookup(678459108))
            {
                Description = StringTable.Lookup(678448647),
                Alias = StringTable.Lookup(678448662)
            },
            new ResourceEntry(StringTable.Lookup(678448760))
            {
                Description = StringTable.Lookup(678448719),
                Alias = StringTable.Lookup(678448735)
            },
            new ResourceEntry(StringTable.Lookup(678442612))
            {
                Description = StringTable.Lookup(678447236),
                Alias = StringTable.Lookup(678448551)
            },
            new ResourceEntry(StringTable.Lookup(678442585))
            {
                Description = StringTable.Lookup(678447350),
                Alias = StringTable.Lookup(678448525)
            },
            new ResourceEntry(StringTable.Lookup(678442401))
            {
                Description = StringTable.Lookup(678447275),
                Alias = StringTable.Lookup(678448623)
            },
            new ResourceEntry(StringTable.Lookup(678461224))
            {
                Description = StringTable.Lookup(678448584),
                Alias = StringTable.Lookup(678448601)
            },
            new ResourceEntry(StringTable.Lookup(678454260))
            {
                Description = StringTable.Lookup(678448441),
                Alias = StringTable.Lookup(678448393)
            },
            new ResourceEntry(StringTable.Lookup(678453892))
            {
                Description = StringTable.Lookup(678448488),
                Alias = StringTable.Lookup(678448504)
            },
            new ResourceEntry(StringTable.Lookup(678456459))
            {
                Description = StringTable.Lookup(678448478),
                Alias = StringTable.Lookup(678448302)
            },
            new ResourceEntry(StringTable.Lookup(678453979))
            {
                Description = StringTable.Lookup(678448269),
                Alias = StringTable.Lookup(678448285)
            },
            new ResourceEntry(StringTable.Lookup(678430238))
            {
                Description = StringTable.Lookup(678448269),
                IsHidden = true,
                Alias = StringTable.Lookup(678448376)
            },
            new ResourceEntry(StringTable.Lookup(678430258))
            {
                Description = StringTable.Lookup(678448269),
                Alias = StringTable.Lookup(678448325)
            },
            new ResourceEntry(StringTable.Lookup(678430306))
            {
                Description = StringTable.Lookup(678448170),
                Alias = StringTable.Lookup(678448186)
            },
            new ResourceEntry(StringTable.Lookup(678430223))
            {
                Description = StringTable.Lookup(678448128),
                Alias = StringTable.Lookup(678448144)
            },
            new ResourceEntry(StringTable.Lookup(678434063))
            {
                Description = StringTable.Lookup(678448128),
                Alias = StringTable.Lookup(678448248)
            },
            new ResourceEntry(StringTable.Lookup(678448196))
            {
                Description = StringTable.Lookup(678448128),
                Alias = StringTable.Lookup(678445995)
            },
            new ResourceEntry(StringTable.Lookup(678434243))
            {
                Description = StringTable.Lookup(678447275),
                Alias = StringTable.Lookup(678446002)
            },
            new ResourceEntry(StringTable.Lookup(678433801))
            {
                Description = StringTable.Lookup(678448441),
                Alias = StringTable.Lookup(678445981)
            },
            new ResourceEntry(StringTable.Lookup(678441566))
            {
                Alias = StringTable.Lookup(678446074),
                Description = StringTable.Lookup(678446029)
            },
            new ResourceEntry(StringTable.Lookup(678436698))
            {
                Alias = StringTable.Lookup(678446045)
            },
            new ResourceEntry(StringTable.Lookup(678436573))
            {
                Alias = StringTable.Lookup(678445862)
            },
            new ResourceEntry(StringTable.Lookup(678455937))
            {
                Description = StringTable.Lookup(678447275),
                IsLocked = true,
                Alias = StringTable.Lookup(678445838)
            },
            new ResourceEntry(StringTable.Lookup(678455713))
            {
                IsLocked = true,
                Alias = StringTable.Lookup(678445929)
            },
            new ResourceEntry(StringTable.Lookup(678455861))
            {
                Description = StringTable.Lookup(678449032),
                Alias = StringTable.Lookup(678445898)
            },
            new ResourceEntry(StringTable.Lookup(678455794))
            {
                IsLocked = true,
                Alias = StringTable.Lookup(678445911)
            },
            new ResourceEntry(StringTable.Lookup(678455437))
            {
                IsHidden = true,
                Alias = StringTable.Lookup(678445732)
            },
            new ResourceEntry(StringTable.Lookup(678445711))
            {
                Description = StringTable.Lookup(678445714),
                IsLocked = true,
                Alias = StringTable.Lookup(678445794)
            },
            new ResourceEntry(StringTable.Lookup(678445775))
            {
                Description = StringTable.Lookup(678445783),
                IsLocked = true,
                Alias = StringTable.Lookup(678445607)
            },
            new ResourceEntry(StringTable.Lookup(678432091))
            {
                Alias = StringTable.Lookup(678445569)
            },
            new ResourceEntry(StringTable.Lookup(678445679))
            {
                Description = StringTable.Lookup(678445695),
                IsHidden = true,
                Alias = StringTable.Lookup(678445647)
            }
        };

        // Each call returns a new table owned by the caller. For example, Count is 52 and table[0]
        // is the entry built from lookup 678434680. Provided its Location is not null, looking
        // that Location up by key returns the same object. An unknown key throws
        // KeyNotFoundException, so Contains can be used to test first.
        return table;
    }

    /// <summary>
    /// Create the alternate table
    /// </summary>
    /// <returns>Returns all entries of the alternate table.</returns>
    public static MappingTable CreateAlternateTable()
    {
        // Builds the same 52 constructor lookups, with the same Alias, IsHidden and IsLocked
        // settings, as CreateDefaultTable. The two lists are written out separately, so a change
        // to one factory does not reach the other. Description is where they differ most. Where
        // the default table uses 678447275, this one uses 678445447 in nine entries and 678445655
        // in the entry built from 678459097, and each 678447485 becomes 678445495. The entry built
        // from 678441566 sets no Description here, so it keeps ResourceEntry's default value.
        var table = new MappingTable
        {
            new ResourceEntry(StringTable.Lookup(678434680))
            {
                // Shares the constructor and Alias lookups with the first entry of the default
                // table, but its Title lookup differs from the default. Its Description lookup
                // 678445655 is also used further down by the entry built from 678459097. The
                // second entry's Title and Alias lookups match the default table exactly.
                Description = StringTable.Lookup(678445655),
                Title = StringTable.Lookup(678445479),
                Alias = StringTable.Lookup(678447392)
            },
            new ResourceEntry(StringTable.Lookup(678437269))
            {
                Title = StringTable.Lookup(678447368),
                Alias = StringTable.Lookup(678447384)
            },
            new ResourceEntry(StringTable.Lookup(678437367))
            {
                Description = StringTable.Lookup(678445495),
                Alias = StringTable.Lookup(678447437)
            },
            new ResourceEntry(StringTable.Lookup(678437316))
            {
                Description = StringTable.Lookup(678445447),
                Alias = StringTable.Lookup(678447291)
            },
            new ResourceEntry(StringTable.Lookup(678437155))
            {
                Description = StringTable.Lookup(678447236),
                Alias = StringTable.Lookup(678447252)
            },
            new ResourceEntry(StringTable.Lookup(678437134))
            {
                Description = StringTable.Lookup(678447350),
                Alias = StringTable.Lookup(678447302)
            },
            new ResourceEntry(StringTable.Lookup(678437235))
            {
                Description = StringTable.Lookup(678445447),
                Alias = StringTable.Lookup(678447142)
            },
            new ResourceEntry(StringTable.Lookup(678437231))
            {
                Description = StringTable.Lookup(678445447),
                Alias = StringTable.Lookup(678447109)
            },
            new ResourceEntry(StringTable.Lookup(678444798))
            {
                Description = StringTable.Lookup(678445495),
                Alias = StringTable.Lookup(678447202)
            },
            new ResourceEntry(StringTable.Lookup(678444604))
            {
                Description = StringTable.Lookup(678448682),
                Alias = StringTable.Lookup(678447172)
            },
            new ResourceEntry(StringTable.Lookup(678444546))
            {
                Description = StringTable.Lookup(678445495),
                Alias = StringTable.Lookup(678449068)
            },
            new ResourceEntry(StringTable.Lookup(678444611))
            {
                Description = StringTable.Lookup(678447236),
                Alias = StringTable.Lookup(678449048)
            },
            new ResourceEntry(StringTable.Lookup(678444473))
            {
                Description = StringTable.Lookup(678447236),
                Alias = StringTable.Lookup(678449123)
            },
            new ResourceEntry(StringTable.Lookup(678444316))
            {
                Description = StringTable.Lookup(678445447),
                Alias = StringTable.Lookup(678449088)
            },
            new ResourceEntry(StringTable.Lookup(678444179))
            {
                Description = StringTable.Lookup(678445447),
                Alias = StringTable.Lookup(678448938)
            },
            new ResourceEntry(StringTable.Lookup(678443799))
            {
                Description = StringTable.Lookup(678447350),
                Alias = StringTable.Lookup(678448904)
            },
            new ResourceEntry(StringTable.Lookup(678459125))
            {
                Description = StringTable.Lookup(678447350),
                Alias = StringTable.Lookup(678448999)
            },
            new ResourceEntry(StringTable.Lookup(678459097))
            {
                Description = StringTable.Lookup(678445655),
                Alias = StringTable.Lookup(678448972)
            },
            new ResourceEntry(StringTable.Lookup(678458918))
            {
                Description = StringTable.Lookup(678445447),
                Alias = StringTable.Lookup(678448803)
            },
            new ResourceEntry(StringTable.Lookup(678458560))
            {
                Description = StringTable.Lookup(678448682),
                Alias = StringTable.Lookup(678448787)
            },
            new ResourceEntry(StringTable.Lookup(678448893))
            {
                Description = StringTable.Lookup(678445495),
                Alias = StringTable.Lookup(678448835)
            },
            new ResourceEntry(StringTable.Lookup(678459024))
            {
                Description = StringTable.Lookup(678445447),
                Alias = StringTable.Lookup(678448698)
            },
            new ResourceEntry(StringTable.Lookup(678459108))
            {
                Description = StringTable.Lookup(678447236),
                Alias = StringTable.Lookup(678448662)
            },
            new ResourceEntry(StringTable.Lookup(678448760))
            {
                Description = StringTable.Lookup(678445463),
                Alias = StringTable.Lookup(678448735)
            },
            new ResourceEntry(StringTable.Lookup(678442612))
            {
                Description = StringTable.Lookup(678447236),
                Alias = StringTable.Lookup(678448551)
            },
            new ResourceEntry(StringTable.Lookup(678442585))
            {
                Description = StringTable.Lookup(678447350),
                Alias = StringTable.Lookup(678448525)
            },
            new ResourceEntry(StringTable.Lookup(678442401))
            {
                Description = StringTable.Lookup(678445447),
                Alias = StringTable.Lookup(678448623)
            },
            new ResourceEntry(StringTable.Lookup(678461224))
            {
                Description = StringTable.Lookup(678448584),
                Alias = StringTable.Lookup(678448601)
            },
            new ResourceEntry(StringTable.Lookup(678453892))
            {
                Description = StringTable.Lookup(678448488),
                Alias = StringTable.Lookup(678448504)
            },
            new ResourceEntry(StringTable.Lookup(678454260))
            {
                Description = StringTable.Lookup(678448682),
                Alias = StringTable.Lookup(678448393)
            },
            new ResourceEntry(StringTable.Lookup(678453979))
            {
                Description = StringTable.Lookup(678448269),
                Alias = StringTable.Lookup(678448285)
            },
            new ResourceEntry(StringTable.Lookup(678456459))
            {
                Description = StringTable.Lookup(678448478),
                Alias = StringTable.Lookup(678448302)
            },
            new ResourceEntry(StringTable.Lookup(678430258))
            {
                Description = StringTable.Lookup(678448269),
                Alias = StringTable.Lookup(678448325)
            },
            new ResourceEntry(StringTable.Lookup(678430238))
            {
                Description = StringTable.Lookup(678448269),
                IsHidden = true,
                Alias = StringTable.Lookup(678448376)
            },
            new ResourceEntry(StringTable.Lookup(678430223))
            {
                Description = StringTable.Lookup(678448128),
                Alias = StringTable.Lookup(678448144)
            },
            new ResourceEntry(StringTable.Lookup(678430306))
            {
                Description = StringTable.Lookup(678448170),
                Alias = StringTable.Lookup(678448186)
            },
            new ResourceEntry(StringTable.Lookup(678448196))
            {
                Description = StringTable.Lookup(678448128),
                Alias = StringTable.Lookup(678445995)
            },
            new ResourceEntry(StringTable.Lookup(678434063))
            {
                Description = StringTable.Lookup(678448128),
                Alias = StringTable.Lookup(678448248)
            },
            new ResourceEntry(StringTable.Lookup(678433801))
            {
                Description = StringTable.Lookup(678448682),
                Alias = StringTable.Lookup(678445981)
            },
            new ResourceEntry(StringTable.Lookup(678434243))
            {
                Description = StringTable.Lookup(678445447),
                Alias = StringTable.Lookup(678446002)
            },
            new ResourceEntry(StringTable.Lookup(678441566))
            {
                Alias = StringTable.Lookup(678446074)
            },
            new ResourceEntry(StringTable.Lookup(678436698))
            {
                Alias = StringTable.Lookup(678446045)
            },
            new ResourceEntry(StringTable.Lookup(678436573))
            {
                Alias = StringTable.Lookup(678445862)
            },
            new ResourceEntry(StringTable.Lookup(678455937))
            {
                Description = StringTable.Lookup(678445447),
                IsLocked = true,
                Alias = StringTable.Lookup(678445838)
            },
            new ResourceEntry(StringTable.Lookup(678455861))
            {
                Description = StringTable.Lookup(678448269),
                Alias = StringTable.Lookup(678445898)
            },
            new ResourceEntry(StringTable.Lookup(678455713))
            {
                IsLocked = true,
                Alias = StringTable.Lookup(678445929)
            },
            new ResourceEntry(StringTable.Lookup(678455437))
            {
                IsHidden = true,
                Alias = StringTable.Lookup(678445732)
            },
            new ResourceEntry(StringTable.Lookup(678455794))
            {
                IsLocked = true,
                Alias = StringTable.Lookup(678445911)
            },
            new ResourceEntry(StringTable.Lookup(678445775))
            {
                Description = StringTable.Lookup(678445783),
                IsLocked = true,
                Alias = StringTable.Lookup(678445607)
            },
            new ResourceEntry(StringTable.Lookup(678445711))
            {
                Description = StringTable.Lookup(678445714),
                IsLocked = true,
                Alias = StringTable.Lookup(678445794)
            },
            new ResourceEntry(StringTable.Lookup(678445679))
            {
                Description = StringTable.Lookup(678445695),
                IsHidden = true,
                Alias = StringTable.Lookup(678445647)
            },
            new ResourceEntry(StringTable.Lookup(678432091))
            {
                Alias = StringTable.Lookup(678445569)
            }
        };

        // The returned table has 52 entries, like the default one. Entry order matches
        // CreateDefaultTable for the first 28 entries. After that several neighbouring pairs are
        // swapped, for example 678454260 with 678453892, or 678445679 with 678432091 at the end.
        // So integer indexes differ between the two tables, while a lookup by key finds the entry
        // with that Location in either.
        return table;
    }
}
