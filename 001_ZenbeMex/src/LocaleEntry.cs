/*
 * Builds a fixed registry of LocaleEntry records once, in the static constructor, and answers
 * lookups against it by name, key, GUID-derived code, or name-to-code. Each record goes through
 * Register, which files it into up to four indexes: byName and byCode for every record, and byKey
 * and the lowercase keysByCode map only when a key is given. Missing records never produce null:
 * the lookups fall back to defaultEntry, to an empty GUID string, or to a looked-up fallback key.
 * Register is private and only the static constructor calls it, so the indexes do not change after
 * type initialization.
 */
using System;
using System.Collections.Generic;

internal sealed class LocaleEntry
{
    /// <summary>
    /// Per-record values are set once in the private constructor and never change afterward.
    /// Records made by the three-argument Register have a null Key and Alias, and later calls also
    /// pass null keys or aliases directly.
    /// </summary>
    internal readonly string Name;
    internal readonly string Code;
    internal readonly string Description;
    internal readonly string Key;
    internal readonly string Alias;
    internal readonly LocaleFlags Flags;
    /// <summary>
    /// Holds every registered record in registration order, including the registered copy of the
    /// default and records whose code another record already claimed. It is only ever appended to.
    /// </summary>
    private static readonly System.Collections.Generic.List<LocaleEntry> entries;
    /// <summary>
    /// Only records registered with a non-null key are added here, so ByKey2 can never find a
    /// keyless record.
    /// </summary>
    private static readonly LookupTable2<LocaleEntry> byKey;
    private static readonly LookupTable2<LocaleEntry> byName;
    /// <summary>
    /// Keeps the first record registered for each code, because Register calls cpse only when cpsh
    /// returns false for that code.
    /// </summary>
    private static readonly LookupTable2<LocaleEntry> byCode;
    /// <summary>
    /// Maps a lowercased code to the key of the first keyed record registered with that code.
    /// GetKeyForGuid lowercases its GUID so the lookup matches these entries.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, string> keysByCode;

    /// <summary>
    /// This is the fallback returned by the lookup methods. It is built directly with the
    /// constructor and is never passed to Register itself; only a copy is filed.
    /// </summary>
    private static readonly LocaleEntry defaultEntry;

    /// <summary>
    /// The parameters run key, code, name, description, alias, while the fields are declared Name,
    /// Code, Description, Key, Alias. Calls must follow the parameter order.
    /// </summary>
    private LocaleEntry(string key, string code, string name, string description, string alias, LocaleFlags flags)
    {
        Name = name;
        Code = code;
        Description = description;
        Key = key;
        Alias = alias;
        Flags = flags;
    }

    /// <summary>
    /// The three indexes, keysByCode and entries are created before the first Register call,
    /// because Register writes into all of them.
    /// </summary>
    static LocaleEntry()
    {
        byKey = new LookupTable2<LocaleEntry>();
        byName = new LookupTable2<LocaleEntry>();
        byCode = new LookupTable2<LocaleEntry>();
        keysByCode = new System.Collections.Generic.Dictionary<string, string>();
        entries = new System.Collections.Generic.List<LocaleEntry>();
        // Six-argument registrations supply key, code, name, description, alias and flags. The
        // flag values are cast from integers and stored exactly as given; nothing here interprets
        // them.
        Register(StringTable2.Lookup(-2076771789), StringTable2.Lookup(-2076596866), StringTable2.Lookup(-2076287257), StringTable2.Lookup(-2076596855), StringTable2.Lookup(-2076894317), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076986852), StringTable2.Lookup(-2076596821), StringTable2.Lookup(-2076292878), StringTable2.Lookup(-2076596794), StringTable2.Lookup(-2076894686), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076986872), StringTable2.Lookup(-2076596768), StringTable2.Lookup(-2076290808), StringTable2.Lookup(-2076597197), StringTable2.Lookup(-2076894258), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076986876), StringTable2.Lookup(-2076597169), StringTable2.Lookup(-2076597094), StringTable2.Lookup(-2076597057), StringTable2.Lookup(-2076894563), (LocaleFlags)4);
        // This call and the next pass the same code lookup. byCode therefore keeps this record for
        // that code, keysByCode keeps this record's key, and both records remain reachable by
        // name.
        Register(StringTable2.Lookup(-2076811843), StringTable2.Lookup(-2076597045), StringTable2.Lookup(-2076292715), StringTable2.Lookup(-2076597018), StringTable2.Lookup(-2076894775), (LocaleFlags)2);
        Register(StringTable2.Lookup(-2076596418), StringTable2.Lookup(-2076597045), StringTable2.Lookup(-2076596437), StringTable2.Lookup(-2076596387), StringTable2.Lookup(-2076894723), (LocaleFlags)2);
        Register(StringTable2.Lookup(-2076811794), StringTable2.Lookup(-2076596363), StringTable2.Lookup(-2076811329), StringTable2.Lookup(-2076596352), StringTable2.Lookup(-2076893636), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076986836), StringTable2.Lookup(-2076596320), StringTable2.Lookup(-2076812065), StringTable2.Lookup(-2076596237), StringTable2.Lookup(-2076596716), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076986832), StringTable2.Lookup(-2076596735), StringTable2.Lookup(-2076811358), StringTable2.Lookup(-2076596644), StringTable2.Lookup(-2076596626), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076596581), StringTable2.Lookup(-2076596363), StringTable2.Lookup(-2076811327), StringTable2.Lookup(-2076596585), StringTable2.Lookup(-2076596560), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076596563), StringTable2.Lookup(-2076596735), StringTable2.Lookup(-2076596519), StringTable2.Lookup(-2076596488), StringTable2.Lookup(-2076616437), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076811904), StringTable2.Lookup(-2076616448), StringTable2.Lookup(-2076812103), StringTable2.Lookup(-2076616365), StringTable2.Lookup(-2076616341), (LocaleFlags)2);
        Register(StringTable2.Lookup(-2076616351), StringTable2.Lookup(-2076616448), StringTable2.Lookup(-2076616290), StringTable2.Lookup(-2076596585), StringTable2.Lookup(-2076616313), (LocaleFlags)2);
        Register(StringTable2.Lookup(-2076616259), StringTable2.Lookup(-2076616278), StringTable2.Lookup(-2076290461), StringTable2.Lookup(-2076616251), StringTable2.Lookup(-2076616219), (LocaleFlags)5);
        Register(StringTable2.Lookup(-2076616685), StringTable2.Lookup(-2076616696), StringTable2.Lookup(-2076290340), StringTable2.Lookup(-2076616613), StringTable2.Lookup(-2076616636), (LocaleFlags)5);
        Register(StringTable2.Lookup(-2076771793), StringTable2.Lookup(-2076616590), StringTable2.Lookup(-2076290315), StringTable2.Lookup(-2076616563), StringTable2.Lookup(-2076894510), (LocaleFlags)5);
        Register(StringTable2.Lookup(-2076616523), StringTable2.Lookup(-2076616543), StringTable2.Lookup(-2076293000), StringTable2.Lookup(-2076616452), StringTable2.Lookup(-2076615920), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076615923), StringTable2.Lookup(-2076615879), StringTable2.Lookup(-2076292965), StringTable2.Lookup(-2076615852), StringTable2.Lookup(-2076615789), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076812262), StringTable2.Lookup(-2076615800), StringTable2.Lookup(-2076615717), StringTable2.Lookup(-2076615742), StringTable2.Lookup(-2076616166), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076986792), StringTable2.Lookup(-2076616169), StringTable2.Lookup(-2076616158), StringTable2.Lookup(-2076616123), StringTable2.Lookup(-2076616049), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076986796), StringTable2.Lookup(-2076615800), StringTable2.Lookup(-2076290748), StringTable2.Lookup(-2076616060), StringTable2.Lookup(-2076615970), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076986816), StringTable2.Lookup(-2076616169), StringTable2.Lookup(-2076290714), StringTable2.Lookup(-2076615989), StringTable2.Lookup(-2076615393), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076986756), StringTable2.Lookup(-2076615404), StringTable2.Lookup(-2076811399), StringTable2.Lookup(-2076615385), StringTable2.Lookup(-2076615354), (LocaleFlags)0);
        Register(StringTable2.Lookup(-2076986776), StringTable2.Lookup(-2076615309), StringTable2.Lookup(-2076290612), StringTable2.Lookup(-2076615282), StringTable2.Lookup(-2076615354), (LocaleFlags)0);
        Register(StringTable2.Lookup(-2076811824), StringTable2.Lookup(-2076615201), StringTable2.Lookup(-2076615190), StringTable2.Lookup(-2076615662), StringTable2.Lookup(-2076615646), (LocaleFlags)2);
        Register(StringTable2.Lookup(-2076615592), StringTable2.Lookup(-2076615595), StringTable2.Lookup(-2076615584), StringTable2.Lookup(-2076615540), StringTable2.Lookup(-2076615464), (LocaleFlags)2);
        Register(StringTable2.Lookup(-2076615466), StringTable2.Lookup(-2076615201), StringTable2.Lookup(-2076292673), StringTable2.Lookup(-2076615485), StringTable2.Lookup(-2076614883), (LocaleFlags)2);
        Register(StringTable2.Lookup(-2076614901), StringTable2.Lookup(-2076614912), StringTable2.Lookup(-2076614829), StringTable2.Lookup(-2076614791), StringTable2.Lookup(-2076874845), (LocaleFlags)3);
        // A null alias is stored as is. Alias is not indexed, so it affects no lookup.
        Register(StringTable2.Lookup(-2076614812), StringTable2.Lookup(-2076614767), StringTable2.Lookup(-2076614740), StringTable2.Lookup(-2076614709), null, (LocaleFlags)3);
        Register(StringTable2.Lookup(-2076614677), StringTable2.Lookup(-2076614688), StringTable2.Lookup(-2076292612), StringTable2.Lookup(-2076615117), StringTable2.Lookup(-2076875758), (LocaleFlags)1);
        Register(StringTable2.Lookup(-2076811791), StringTable2.Lookup(-2076615136), StringTable2.Lookup(-2076615053), StringTable2.Lookup(-2076615068), StringTable2.Lookup(-2076615035), (LocaleFlags)2);
        Register(StringTable2.Lookup(-2076812266), StringTable2.Lookup(-2076614989), StringTable2.Lookup(-2076614962), StringTable2.Lookup(-2076615068), StringTable2.Lookup(-2076615035), (LocaleFlags)4);
        Register(StringTable2.Lookup(-2076614921), StringTable2.Lookup(-2076614932), StringTable2.Lookup(-2076618433), StringTable2.Lookup(-2076618459), StringTable2.Lookup(-2076618431), (LocaleFlags)2);
        Register(StringTable2.Lookup(-2076319947), StringTable2.Lookup(-2076618369), StringTable2.Lookup(-2076618358), StringTable2.Lookup(-2076618309), StringTable2.Lookup(-2076875024), (LocaleFlags)0);
        // With a null key, Register skips byKey and keysByCode. This record can only be found
        // through byName or byCode.
        Register(null, StringTable2.Lookup(-2076618321), StringTable2.Lookup(-2076618246), StringTable2.Lookup(-2076618263), null, (LocaleFlags)6);
        Register(null, StringTable2.Lookup(-2076618732), StringTable2.Lookup(-2076618713), StringTable2.Lookup(-2076618677), StringTable2.Lookup(-2076616341), (LocaleFlags)2);
        Register(null, StringTable2.Lookup(-2076615595), StringTable2.Lookup(-2076292646), StringTable2.Lookup(-2076618594), StringTable2.Lookup(-2076615646), (LocaleFlags)2);
        // Three-argument registrations pass code, name and description, and get a null key, a null
        // alias and zero flags.
        Register(StringTable2.Lookup(-2076618571), StringTable2.Lookup(-2076292671), StringTable2.Lookup(-2076618560));
        Register(StringTable2.Lookup(-2076618525), StringTable2.Lookup(-2076292625), StringTable2.Lookup(-2076617922));
        Register(StringTable2.Lookup(-2076617895), StringTable2.Lookup(-2076293096), string.Empty);
        Register(StringTable2.Lookup(-2076617868), StringTable2.Lookup(-2076293111), string.Empty);
        Register(StringTable2.Lookup(-2076617849), StringTable2.Lookup(-2076293061), string.Empty);
        Register(StringTable2.Lookup(-2076617774), StringTable2.Lookup(-2076293079), string.Empty);
        Register(StringTable2.Lookup(-2076617747), StringTable2.Lookup(-2076293039), string.Empty);
        // The code here matches the one already filed by an earlier keyed call that passes the
        // same code lookup. byCode still returns that earlier record, and this one is reachable
        // only through byName.
        Register(StringTable2.Lookup(-2076615201), StringTable2.Lookup(-2076618184), string.Empty);
        Register(StringTable2.Lookup(-2076618202), StringTable2.Lookup(-2076292942), string.Empty);
        Register(StringTable2.Lookup(-2076618127), StringTable2.Lookup(-2076292956), string.Empty);
        Register(null, StringTable2.Lookup(-2076618100), StringTable2.Lookup(-2076292913), StringTable2.Lookup(-2076618017), null, (LocaleFlags)2);
        // This is another code already claimed by a keyed record above, so only the name index
        // gains a usable entry.
        Register(StringTable2.Lookup(-2076597045), StringTable2.Lookup(-2076617987), string.Empty);
        Register(StringTable2.Lookup(-2076618004), StringTable2.Lookup(-2076292325), string.Empty);
        Register(StringTable2.Lookup(-2076617409), StringTable2.Lookup(-2076292352), string.Empty);
        Register(null, StringTable2.Lookup(-2076617398), StringTable2.Lookup(-2076292300), StringTable2.Lookup(-2076617371), StringTable2.Lookup(-2076616341), (LocaleFlags)2);
        Register(StringTable2.Lookup(-2076596735), StringTable2.Lookup(-2076617343), string.Empty);
        Register(StringTable2.Lookup(-2076617295), StringTable2.Lookup(-2076292264), string.Empty);
        Register(StringTable2.Lookup(-2076617268), StringTable2.Lookup(-2076292276), string.Empty);
        Register(StringTable2.Lookup(-2076617697), StringTable2.Lookup(-2076290370), string.Empty);
        Register(StringTable2.Lookup(-2076617686), StringTable2.Lookup(-2076811417), StringTable2.Lookup(-2076617659));
        // defaultEntry has a null key and zero flags, so it never enters byKey or keysByCode.
        defaultEntry = new LocaleEntry(null, StringTable2.Lookup(-2076812180), StringTable2.Lookup(-2076812115), StringTable2.Lookup(-2076617618), StringTable2.Lookup(-2076617572), (LocaleFlags)0);
        // Register builds a new instance from these values. The object filed in entries, byName
        // and possibly byCode is therefore a different reference from the one GetDefault returns,
        // even though its fields are equal.
        Register(defaultEntry.Key, defaultEntry.Code, defaultEntry.Name, defaultEntry.Description, defaultEntry.Alias, (LocaleFlags)0);
    }

    /// <summary>
    /// Reads byName through its indexer and substitutes defaultEntry when the result is null.
    /// Callers therefore receive a non-null record for any name.
    /// </summary>
    internal static LocaleEntry ByName2(string name)
    {
        LocaleEntry entry = byName[name];
        if (entry == null)
        {
            entry = GetDefault();
        }
        return entry;
    }

    /// <summary>
    /// Uses the same fallback rule as ByName2, but looks in byKey, which holds only keyed records.
    /// </summary>
    internal static LocaleEntry ByKey2(string key)
    {
        LocaleEntry entry = byKey[key];
        if (entry == null)
        {
            entry = GetDefault();
        }
        return entry;
    }

    internal static LocaleEntry ByGuid(System.Guid guid)
    {
        // The GUID is rendered in its default hyphenated form, uppercased, and inserted into a
        // looked-up format string to form the code to search for in byCode.
        string code = string.Format(StringTable2.Lookup(-2076617587), guid.ToString().ToUpperInvariant());
        LocaleEntry entry = byCode[code];
        if (entry != null)
        {
            return entry;
        }
        return GetDefault();
    }

    internal static LocaleEntry GetDefault()
    {
        return defaultEntry;
    }

    /// <summary>
    /// Returns the Code of the record filed under name. An unknown name gives the text of
    /// Guid.Empty rather than the default record's code.
    /// </summary>
    internal static string GetCode(string name)
    {
        LocaleEntry entry = byName[name];
        if (entry == null)
        {
            System.Guid empty = System.Guid.Empty;
            return empty.ToString();
        }
        return entry.Code;
    }

    /// <summary>
    /// Unlike ByGuid, this lowercases the GUID to match the lowercased codes stored in keysByCode.
    /// A miss returns a looked-up fallback string instead of null.
    /// </summary>
    internal static string GetKeyForGuid(System.Guid guid)
    {
        string code = string.Format(StringTable2.Lookup(-2076617587), guid.ToString().ToLower());
        if (keysByCode.ContainsKey(code))
        {
            return keysByCode[code];
        }
        return StringTable2.Lookup(-2076986780);
    }

    /// <summary>
    /// This overload serves records without a key, alias or flags. It forwards nulls and zero flags
    /// to the full overload, so such records only reach byName and byCode.
    /// </summary>
    private static void Register(string code, string name, string description)
    {
        Register(null, code, name, description, null, (LocaleFlags)0);
    }

    /// <summary>
    /// Each call adds a new instance to entries and files it by name. Key-based and code-based
    /// filing depend on the checks below.
    /// </summary>
    private static void Register(string key, string code, string name, string description, string alias, LocaleFlags flags)
    {
        LocaleEntry entry = new LocaleEntry(key, code, name, description, alias, flags);
        entries.Add(entry);

        if (key != null)
        {
            byKey.cpse(key, entry);
            // The code is lowercased before it becomes a map key. Any keyed registration must
            // therefore pass a non-null code.
            string lowerCode = code.ToLower();
            // The first keyed record per lowercased code wins. Later records with the same code
            // keep their byKey entry but do not replace this mapping.
            if (keysByCode.ContainsKey(lowerCode) == false)
            {
                keysByCode.Add(lowerCode, key);
            }
        }

        // Unlike the code index, the name index is written with no prior check, so a repeated name
        // is handled however cpse handles it.
        byName.cpse(name, entry);
        // Only the first record for a given code reaches cpse. For example, when the fifth and
        // sixth calls pass the same code, the sixth skips this step.
        if (byCode.cpsh(code) == false)
        {
            byCode.cpse(code, entry);
        }
    }
}
