/*
 * Builds a fixed table of algorithm entries once, in the static constructor, and indexes them four
 * ways: by alias, by identifier string, by name, and from lowercased name to alias. Each Register
 * call creates one entry, appends it to the full list and then fills the indexes; for a repeated
 * name the first entry keeps the name-based slots. The indexes are written only during static
 * construction, so later lookups read a table that no longer changes. The Find methods fall back
 * to a shared unknown entry on a miss, while GetFriendlyName and GetAliasByGuid fall back to fixed
 * strings, so none of the lookups hands back null for a missing key.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Table of algorithm identifiers, looked up by identifier, alias or name.
/// </summary>
internal sealed class AlgorithmRegistryEntry
{
    /// <summary>
    /// Identifier string and the key of sByOid; it comes from the constructor's valueAsString
    /// argument.
    /// </summary>
    internal readonly string Oid;
    /// <summary>
    /// Display name; it is the key of sByName and, lowercased, of sAliasByLowerName.
    /// </summary>
    internal readonly string FriendlyName;
    /// <summary>
    /// Free text taken from the constructor's id argument, often an empty string for short-form
    /// entries; no index uses it as a key.
    /// </summary>
    internal readonly string Description;
    /// <summary>
    /// Alias taken from namePrefix; it is null for entries registered without one, and those
    /// entries appear in neither alias index.
    /// </summary>
    internal readonly string Alias;
    /// <summary>
    /// Group string; it is null for short-form entries and for full-form calls that pass null; no
    /// index uses it.
    /// </summary>
    internal readonly string Group;
    /// <summary>
    /// Storage kind given at registration; the short Register overload always sets
    /// StorageKind.None.
    /// </summary>
    internal readonly StorageKind Category;

    /// <summary>
    /// Every registered entry in registration order, including entries whose name was already taken
    /// in sByName.
    /// </summary>
    private static readonly List<AlgorithmRegistryEntry> sAll;
    /// <summary>
    /// Alias to entry; it only holds entries registered with a non-null alias.
    /// </summary>
    private static readonly StringKeyedDictionary<AlgorithmRegistryEntry> sByAlias;
    /// <summary>
    /// Identifier string to entry; every Register call adds to it, whether or not the entry has an
    /// alias.
    /// </summary>
    private static readonly StringKeyedDictionary<AlgorithmRegistryEntry> sByOid;
    /// <summary>
    /// Name to entry; the first registration of a name wins, and later entries with that name are
    /// reachable only by identifier or alias.
    /// </summary>
    private static readonly StringKeyedDictionary<AlgorithmRegistryEntry> sByName;
    /// <summary>
    /// Lowercased name to alias, with the first registration winning; GetAliasByGuid reads it with
    /// a key built from lowercased GUID text, matching how Register lowercases the keys.
    /// </summary>
    private static readonly Dictionary<string, string> sAliasByLowerName;

    /// <summary>
    /// Fallback entry returned by FindByOid, FindByAlias and FindByGuid on a miss; it is built
    /// directly with the constructor, so it is a different instance from the copy that Register
    /// puts in the indexes.
    /// </summary>
    private static readonly AlgorithmRegistryEntry sUnknown;

    /// <summary>
    /// Arguments map onto fields by position, not by name: namePrefix becomes Alias, valueAsString
    /// becomes Oid, id becomes Description and arity becomes Category.
    /// </summary>
    private AlgorithmRegistryEntry(string namePrefix, string name, string valueAsString, string id, string category, StorageKind arity)
    {
        this.Oid = valueAsString;
        this.FriendlyName = name;
        this.Description = id;
        this.Alias = namePrefix;
        this.Group = category;
        this.Category = arity;
    }

    /// <summary>
    /// The list and all four dictionaries are created first, because every Register call below
    /// writes into them.
    /// </summary>
    static AlgorithmRegistryEntry()
    {
        sByAlias = new StringKeyedDictionary<AlgorithmRegistryEntry>();
        sByOid = new StringKeyedDictionary<AlgorithmRegistryEntry>();
        sByName = new StringKeyedDictionary<AlgorithmRegistryEntry>();
        sAliasByLowerName = new Dictionary<string, string>();
        sAll = new List<AlgorithmRegistryEntry>();

        // Full-form registrations with an alias: each goes into the alias, identifier and name
        // indexes, and into the lowercased-name index unless that name was already used.
        Register(
            StringTable.GetString(1247272339),
            StringTable.GetString(1247311988),
            StringTable.GetString(1247770137),
            StringTable.GetString(1247311943),
            StringTable.GetString(1247033715),
            StorageKind.Value);

        Register(
            StringTable.GetString(1246926279),
            StringTable.GetString(1247311905),
            StringTable.GetString(1247767604),
            StringTable.GetString(1247313916),
            StringTable.GetString(1247033538),
            StorageKind.Value);

        Register(
            StringTable.GetString(1246926259),
            StringTable.GetString(1247313886),
            StringTable.GetString(1247770114),
            StringTable.GetString(1247313833),
            StringTable.GetString(1247033646),
            StorageKind.Value);

        Register(
            StringTable.GetString(1246926255),
            StringTable.GetString(1247313797),
            StringTable.GetString(1247313744),
            StringTable.GetString(1247313717),
            StringTable.GetString(1247033469),
            StorageKind.Value);

        Register(
            StringTable.GetString(1247247389),
            StringTable.GetString(1247313665),
            StringTable.GetString(1247767951),
            StringTable.GetString(1247313628),
            StringTable.GetString(1247034153),
            StorageKind.Block);

        // This entry uses the same name string as the entry just above, so sByName and
        // sAliasByLowerName keep the earlier entry; this one is found only through its identifier
        // or its own alias.
        Register(
            StringTable.GetString(1247313588),
            StringTable.GetString(1247313665),
            StringTable.GetString(1247313569),
            StringTable.GetString(1247313547),
            StringTable.GetString(1247034141),
            StorageKind.Block);

        Register(
            StringTable.GetString(1247245262),
            StringTable.GetString(1247313507),
            StringTable.GetString(1247244831),
            StringTable.GetString(1247313470),
            StringTable.GetString(1247034588),
            StorageKind.Value);

        Register(
            StringTable.GetString(1246926231),
            StringTable.GetString(1247313438),
            StringTable.GetString(1247245055),
            StringTable.GetString(1247313385),
            StringTable.GetString(1247313346),
            StorageKind.Value);

        Register(
            StringTable.GetString(1246926235),
            StringTable.GetString(1247313343),
            StringTable.GetString(1247244802),
            StringTable.GetString(1247313290),
            StringTable.GetString(1247313252),
            StorageKind.Value);

        // Shares its name with an earlier entry, so name lookups and GetAliasByGuid resolve to
        // that earlier entry rather than this one.
        Register(
            StringTable.GetString(1247313233),
            StringTable.GetString(1247313507),
            StringTable.GetString(1247244769),
            StringTable.GetString(1247313229),
            StringTable.GetString(1247313198),
            StorageKind.Value);

        // Its name was registered earlier as well, so only FindByOid and FindByAlias reach this
        // entry.
        Register(
            StringTable.GetString(1247313179),
            StringTable.GetString(1247313343),
            StringTable.GetString(1247313175),
            StringTable.GetString(1247313142),
            StringTable.GetString(1247313089),
            StorageKind.Value);

        Register(
            StringTable.GetString(1247247392),
            StringTable.GetString(1247313086),
            StringTable.GetString(1247245081),
            StringTable.GetString(1247313033),
            StringTable.GetString(1247312993),
            StorageKind.Block);

        // Name repeated from the entry above; the first-wins checks in Register leave both name
        // indexes pointing at the earlier entry.
        Register(
            StringTable.GetString(1247312991),
            StringTable.GetString(1247313086),
            StringTable.GetString(1247312980),
            StringTable.GetString(1247313229),
            StringTable.GetString(1247312957),
            StorageKind.Block);

        Register(
            StringTable.GetString(1247312939),
            StringTable.GetString(1247312928),
            StringTable.GetString(1247767205),
            StringTable.GetString(1247310835),
            StringTable.GetString(1247310803),
            StorageKind.Sequence);

        Register(
            StringTable.GetString(1247310793),
            StringTable.GetString(1247310790),
            StringTable.GetString(1247767126),
            StringTable.GetString(1247310737),
            StringTable.GetString(1247310706),
            StorageKind.Sequence);

        Register(
            StringTable.GetString(1247272335),
            StringTable.GetString(1247310696),
            StringTable.GetString(1247767087),
            StringTable.GetString(1247310651),
            StringTable.GetString(1247033394),
            StorageKind.Sequence);

        Register(
            StringTable.GetString(1247310627),
            StringTable.GetString(1247310623),
            StringTable.GetString(1247767730),
            StringTable.GetString(1247310570),
            StringTable.GetString(1247310542),
            StorageKind.Value);

        Register(
            StringTable.GetString(1247310523),
            StringTable.GetString(1247310519),
            StringTable.GetString(1247767709),
            StringTable.GetString(1247310466),
            StringTable.GetString(1247310409),
            StorageKind.Value);

        Register(
            StringTable.GetString(1247245242),
            StringTable.GetString(1247310406),
            StringTable.GetString(1247310353),
            StringTable.GetString(1247310328),
            StringTable.GetString(1247310288),
            StorageKind.Value);

        Register(
            StringTable.GetString(1246926211),
            StringTable.GetString(1247310285),
            StringTable.GetString(1247310232),
            StringTable.GetString(1247310195),
            StringTable.GetString(1247310149),
            StorageKind.Value);

        // Another repeated name: it is indexed by identifier and alias only.
        Register(
            StringTable.GetString(1246926207),
            StringTable.GetString(1247310406),
            StringTable.GetString(1247770046),
            StringTable.GetString(1247310130),
            StringTable.GetString(1247310100),
            StorageKind.Value);

        // Name already taken by an earlier entry, so it is skipped in sByName and
        // sAliasByLowerName.
        Register(
            StringTable.GetString(1246926187),
            StringTable.GetString(1247310285),
            StringTable.GetString(1247770008),
            StringTable.GetString(1247310081),
            StringTable.GetString(1247310037),
            StorageKind.Value);

        Register(
            StringTable.GetString(1246926183),
            StringTable.GetString(1247310018),
            StringTable.GetString(1247244889),
            StringTable.GetString(1247309981),
            StringTable.GetString(1247309948),
            StorageKind.None);

        Register(
            StringTable.GetString(1246926163),
            StringTable.GetString(1247309929),
            StringTable.GetString(1247769926),
            StringTable.GetString(1247309892),
            StringTable.GetString(1247309948),
            StorageKind.None);

        Register(
            StringTable.GetString(1247245296),
            StringTable.GetString(1247309845),
            StringTable.GetString(1247311840),
            StringTable.GetString(1247311816),
            StringTable.GetString(1247311768),
            StorageKind.Block);

        Register(
            StringTable.GetString(1247311766),
            StringTable.GetString(1247311747),
            StringTable.GetString(1247311710),
            StringTable.GetString(1247311674),
            StringTable.GetString(1247311638),
            StorageKind.Block);

        // Reuses an earlier name; FindByGuid and GetAliasByGuid never return this entry.
        Register(
            StringTable.GetString(1247311628),
            StringTable.GetString(1247309845),
            StringTable.GetString(1247767921),
            StringTable.GetString(1247311609),
            StringTable.GetString(1247311563),
            StorageKind.Block);

        Register(
            StringTable.GetString(1247311553),
            StringTable.GetString(1247311550),
            StringTable.GetString(1247311497),
            StringTable.GetString(1247311479),
            StringTable.GetString(1247036739),
            StorageKind.Record);

        // Full form with a null group; Group stays null while the alias and other indexes are
        // filled as usual.
        Register(
            StringTable.GetString(1247311442),
            StringTable.GetString(1247311439),
            StringTable.GetString(1247311386),
            StringTable.GetString(1247311361),
            null,
            StorageKind.Record);

        Register(
            StringTable.GetString(1247311329),
            StringTable.GetString(1247311326),
            StringTable.GetString(1247767862),
            StringTable.GetString(1247311273),
            StringTable.GetString(1247037170),
            StorageKind.Stream);

        Register(
            StringTable.GetString(1247245265),
            StringTable.GetString(1247311262),
            StringTable.GetString(1247311209),
            StringTable.GetString(1247311186),
            StringTable.GetString(1247311155),
            StorageKind.Block);

        Register(
            StringTable.GetString(1247245238),
            StringTable.GetString(1247311145),
            StringTable.GetString(1247311108),
            StringTable.GetString(1247311186),
            StringTable.GetString(1247311155),
            StorageKind.Value);

        Register(
            StringTable.GetString(1247311085),
            StringTable.GetString(1247311066),
            StringTable.GetString(1247311029),
            StringTable.GetString(1247310995),
            StringTable.GetString(1247310975),
            StorageKind.Block);

        Register(
            StringTable.GetString(1247605121),
            StringTable.GetString(1247310965),
            StringTable.GetString(1247310912),
            StringTable.GetString(1247310897),
            StringTable.GetString(1247036432),
            StorageKind.None);

        // A null alias keeps this entry out of sByAlias and sAliasByLowerName; its group is null
        // too.
        Register(null,
            StringTable.GetString(1247310885),
            StringTable.GetString(1247308784),
            StringTable.GetString(1247308775),
            null,
            StorageKind.Operator);

        Register(null,
            StringTable.GetString(1247308738),
            StringTable.GetString(1247308701),
            StringTable.GetString(1247308673),
            StringTable.GetString(1247312993),
            StorageKind.Block);

        // No alias, and its name was already registered, so FindByOid with its identifier is the
        // only lookup that returns it.
        Register(null,
            StringTable.GetString(1247311747),
            StringTable.GetString(1247767900),
            StringTable.GetString(1247308628),
            StringTable.GetString(1247311768),
            StorageKind.Block);

        // Short form: no alias, no group and StorageKind.None, so these entries are found by
        // identifier and, when the name is new, by name.
        Register(
            StringTable.GetString(1247308579),
            StringTable.GetString(1247767867),
            StringTable.GetString(1247308542));

        Register(
            StringTable.GetString(1247308505),
            StringTable.GetString(1247767841),
            StringTable.GetString(1247308468));

        // An empty Description is stored as given; it is never used as a key.
        Register(
            StringTable.GetString(1247308439),
            StringTable.GetString(1247767826),
            string.Empty);

        Register(
            StringTable.GetString(1247308386),
            StringTable.GetString(1247767811),
            string.Empty);

        Register(
            StringTable.GetString(1247308349),
            StringTable.GetString(1247767805),
            string.Empty);

        Register(
            StringTable.GetString(1247308296),
            StringTable.GetString(1247767779),
            string.Empty);

        Register(
            StringTable.GetString(1247308251),
            StringTable.GetString(1247767755),
            string.Empty);

        // Its name was registered earlier and it has no alias, so only its identifier reaches it.
        Register(
            StringTable.GetString(1247309845),
            StringTable.GetString(1247308214),
            string.Empty);

        Register(
            StringTable.GetString(1247308188),
            StringTable.GetString(1247767668),
            string.Empty);

        Register(
            StringTable.GetString(1247308143),
            StringTable.GetString(1247767646),
            string.Empty);

        // Full form with a null alias and a null group; only the identifier and name indexes
        // receive it.
        Register(null,
            StringTable.GetString(1247308090),
            StringTable.GetString(1247767617),
            StringTable.GetString(1247308053),
            null,
            StorageKind.Block);

        // Short form with a name that was already taken, so the identifier is its only key.
        Register(
            StringTable.GetString(1247313665),
            StringTable.GetString(1247308011),
            string.Empty);

        Register(
            StringTable.GetString(1247307994),
            StringTable.GetString(1247767581),
            string.Empty);

        Register(
            StringTable.GetString(1247307957),
            StringTable.GetString(1247765498),
            string.Empty);

        Register(null,
            StringTable.GetString(1247307904),
            StringTable.GetString(1247765486),
            StringTable.GetString(1247307859),
            StringTable.GetString(1247312993),
            StorageKind.Block);

        // Name already indexed by an earlier entry; reachable by identifier only.
        Register(
            StringTable.GetString(1247313343),
            StringTable.GetString(1247307839),
            string.Empty);

        Register(
            StringTable.GetString(1247307823),
            StringTable.GetString(1247765458),
            string.Empty);

        Register(
            StringTable.GetString(1247309818),
            StringTable.GetString(1247765446),
            string.Empty);

        Register(
            StringTable.GetString(1247309781),
            StringTable.GetString(1247767152),
            string.Empty);

        Register(
            StringTable.GetString(1247309728),
            StringTable.GetString(1247244871),
            StringTable.GetString(1247309683));

        // The fallback is created outside Register, so it is not in sAll and not indexed under its
        // own reference.
        sUnknown = new AlgorithmRegistryEntry(
            null,
            StringTable.GetString(1247245132),
            StringTable.GetString(1247245069),
            StringTable.GetString(1247309668),
            StringTable.GetString(1247309642),
            StorageKind.None);

        // Registers a copy with the same values so that the fallback's identifier and name also
        // resolve through the indexes; FindByOid with that identifier returns the copy, not
        // sUnknown itself, and since Alias is null the copy is not in either alias index.
        Register(sUnknown.Alias, sUnknown.FriendlyName, sUnknown.Oid, sUnknown.Description, sUnknown.Group, StorageKind.None);
    }

    /// <summary>
    /// A null from the sByOid indexer is treated as a miss and replaced with sUnknown, so callers
    /// never receive null.
    /// </summary>
    internal static AlgorithmRegistryEntry FindByOid(string valueAsString)
    {
        AlgorithmRegistryEntry returnValue = sByOid[valueAsString];
        if (returnValue == null)
            returnValue = GetUnknown();

        return returnValue;
    }

    /// <summary>
    /// Only entries registered with a non-null alias can match; every other key, including any
    /// short-form entry's name, yields sUnknown.
    /// </summary>
    internal static AlgorithmRegistryEntry FindByAlias(string name)
    {
        AlgorithmRegistryEntry returnValue = sByAlias[name];
        if (returnValue == null)
            returnValue = GetUnknown();
        return returnValue;
    }

    /// <summary>
    /// Looks in sByName rather than sByOid: the GUID's default hyphenated text is upper-cased, for
    /// example a1b2 becoming A1B2, and inserted into a format string to form the name key.
    /// </summary>
    internal static AlgorithmRegistryEntry FindByGuid(Guid specifier)
    {
        string key = String.Format(StringTable.GetString(1247309627), specifier.ToString().ToUpperInvariant());
        AlgorithmRegistryEntry returnValue = sByName[key];

        if (returnValue != null)
            return returnValue;

        return GetUnknown();
    }

    // Entry used when nothing is found.
    internal static AlgorithmRegistryEntry GetUnknown()
    {
        return sUnknown;
    }

    /// <summary>
    /// On a miss it returns the text of Guid.Empty, 00000000-0000-0000-0000-000000000000, rather
    /// than null or the unknown entry's name.
    /// </summary>
    internal static string GetFriendlyName(string valueAsString)
    {
        AlgorithmRegistryEntry value = sByOid[valueAsString];
        if (value == null)
        {
            Guid empty = Guid.Empty;
            return empty.ToString();
        }
        return value.FriendlyName;
    }

    // Returns the alias registered for the GUID, or a fallback string if not found.
    internal static string GetAliasByGuid(Guid source)
    {
        // Lowercases the GUID text before formatting, to match the ToLower keys that Register
        // stored; FindByGuid upper-cases instead because it reads a different index.
        string key = string.Format(StringTable.GetString(1247309627), source.ToString().ToLower());
        if (sAliasByLowerName.ContainsKey(key))
            return sAliasByLowerName[key];

        // A fixed string, not sUnknown's alias, which is null.
        return StringTable.GetString(1246926159);
    }

    /// <summary>
    /// Short form used for entries that need only a name, an identifier and a description.
    /// </summary>
    private static void Register(string name,
        string valueAsString,
        string id)
    {
        Register(
            null, name, valueAsString, id, null, StorageKind.None);
    }

    private static void Register(string namePrefix,
        string name,
        string valueAsString,
        string id,
        string category,
        StorageKind arity)
    {
        AlgorithmRegistryEntry info = new AlgorithmRegistryEntry(namePrefix, name, valueAsString, id, category, arity);

        // Added to sAll before any index is touched, so every entry is listed even when its name
        // is already indexed.
        sAll.Add(info);

        // Have prefixed name.
        if (namePrefix != null)
        {
            sByAlias.Add(namePrefix, info);

            // Uses the current culture's ToLower, the same call GetAliasByGuid applies to its key.
            string lowercaseIndex = name.ToLower();
            if (!sAliasByLowerName.ContainsKey(lowercaseIndex))
                sAliasByLowerName.Add(lowercaseIndex, namePrefix);
        }

        // Every entry is indexed by identifier, with or without an alias.
        sByOid.Add(valueAsString, info);

        // The same name can be declared twice, use first occurrence.
        if (!sByName.ContainsKey(name))
            sByName.Add(name, info);
    }
}
