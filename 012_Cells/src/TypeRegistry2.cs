/// <summary>
/// Builds three lookup tables once, in the static constructor, from pooled strings and constants,
/// then answers name queries against them. canonicalNames maps every accepted spelling of a name to
/// its registered form, aliasNames does the same for a second family of names, and typeIds maps
/// registered forms to integer ids. CreateFromName and GetIdFromName go from name to registered
/// form to id, throwing PayloadFormatException when either step is missing, and CreateFromName
/// picks a generator or block stream class from the registered form. CreateTypeFromName resolves
/// through aliasNames and picks one filter or builder class per resolved name. The token overloads
/// pass the token's identifier to the name versions.
/// </summary>
internal sealed class TypeRegistry2 {
    /// <summary>
    /// Keyed by canonicalized spellings; each value is the registered name, or the prefixed form
    /// for RegisterPrefixedName entries.
    /// </summary>
    private static readonly System.Collections.IDictionary canonicalNames;
    /// <summary>
    /// Filled only by RegisterAlias and read only by ResolveAlias, so a name registered in one
    /// table is not found through the other.
    /// </summary>
    private static readonly System.Collections.IDictionary aliasNames;
    /// <summary>
    /// Keyed by registered names as given, not canonicalized, and read with the value that
    /// GetCanonicalName returns; the values are ids from 64 to 1024.
    /// </summary>
    private static readonly System.Collections.IDictionary typeIds;

    static TypeRegistry2() {
        // The tables must exist before any Register call, because every Register method writes
        // into them.
        canonicalNames = StreamUtil.CreateHashtable();
        aliasNames = StreamUtil.CreateHashtable();
        typeIds = StreamUtil.CreateHashtable();
        // Each RegisterName call maps the name and every alias to the name; aliases may be
        // non-string constants and are registered under their ToString text. An empty array
        // registers the name alone. Writes use the indexer, so a spelling repeated later silently
        // replaces the earlier mapping.
        RegisterName(StringPool.Lookup(-188292032), new object[] {StringPool.Lookup(-188291947)});
        RegisterName(StringPool.Lookup(-188353076), new object[] {StringPool.Lookup(-188468316), AesAlgorithms.FirstAliasB, AesAlgorithms.FirstAliasD, AesAlgorithms.FirstAliasA, AesAlgorithms.FirstAliasC, AesAlgorithms.FirstAliasE});
        RegisterName(StringPool.Lookup(-188353069), new object[] {StringPool.Lookup(-188468295), AesAlgorithms.SecondAliasB, AesAlgorithms.SecondAliasD, AesAlgorithms.SecondAliasA, AesAlgorithms.SecondAliasC, AesAlgorithms.SecondAliasE});
        RegisterName(StringPool.Lookup(-188353114), new object[] {StringPool.Lookup(-188468323), AesAlgorithms.ThirdAliasB, AesAlgorithms.ThirdAliasD, AesAlgorithms.ThirdAliasA, AesAlgorithms.ThirdAliasC, AesAlgorithms.ThirdAliasE});
        RegisterName(StringPool.Lookup(-188353025), new object[] {StringPool.Lookup(-188466093)});
        RegisterName(StringPool.Lookup(-188297249), new object[] {StringPool.Lookup(-188291941)});
        RegisterName(StringPool.Lookup(-188468623), new object[] {KeyDefinitions2.PrimaryKey, KeyDefinitions2.QuaternaryKey});
        RegisterName(StringPool.Lookup(-188468669), new object[] {KeyDefinitions2.SecondaryKey, KeyDefinitions2.QuinaryKey});
        RegisterName(StringPool.Lookup(-188468643), new object[] {KeyDefinitions2.TertiaryKey, KeyDefinitions2.SenaryKey});
        RegisterName(StringPool.Lookup(-188291695), new object[] {StringPool.Lookup(-188333875)});
        RegisterName(StringPool.Lookup(-188386723), new object[] { });
        RegisterName(StringPool.Lookup(-188468689), new object[] { });
        RegisterName(StringPool.Lookup(-188466154), new object[] {StringPool.Lookup(-188466175), StringPool.Lookup(-188465951), ResourceKeys.ResourceKey070});
        RegisterName(StringPool.Lookup(-188291970), new object[] {StringTags.tagFive, StringTags.tagSeven, StringTags.tagFour, StringTags.tagSix});
        RegisterName(StringPool.Lookup(-188291655), new object[] {StringPool.Lookup(-188468686), StringPool.Lookup(-188369423), StringTags.tagEight});
        RegisterName(StringPool.Lookup(-188353099), new object[] {ResourceKeys.ResourceKey027, ResourceKeys.ResourceKey065});
        RegisterName(StringPool.Lookup(-188465717), new object[] {StringPool.Lookup(-188465722), StringPool.Lookup(-188465701), ByteTokens.TokenA});
        RegisterName(StringPool.Lookup(-188468723), new object[] { });
        RegisterName(StringPool.Lookup(-188468719), new object[] { });
        RegisterName(StringPool.Lookup(-188291700), new object[] {StringPool.Lookup(-188346555)});
        RegisterName(StringPool.Lookup(-188468507), new object[] { });
        RegisterName(StringPool.Lookup(-188297235), new object[] {ResourceKeys.ResourceKey028, ResourceKeys.ResourceKey066});
        RegisterName(StringPool.Lookup(-188395642), new object[] {StringPool.Lookup(-188466817), StringPool.Lookup(-188348449)});
        RegisterName(StringPool.Lookup(-188465771), new object[] {StringPool.Lookup(-188395640)});
        RegisterName(StringPool.Lookup(-188395953), new object[] { });
        RegisterName(StringPool.Lookup(-188396030), new object[] { });
        RegisterName(StringPool.Lookup(-188468501), new object[] { });
        RegisterName(StringPool.Lookup(-188468488), new object[] { });
        RegisterName(StringPool.Lookup(-188297270), new object[] {EncodingTokens.TokenB, EncodingTokens.TokenA});
        RegisterName(StringPool.Lookup(-188468530), new object[] { });
        RegisterName(StringPool.Lookup(-188398386), new object[] { });
        RegisterName(StringPool.Lookup(-188399000), new object[] { });
        RegisterName(StringPool.Lookup(-188398459), new object[] { });
        RegisterName(StringPool.Lookup(-188468516), new object[] { });
        RegisterName(StringPool.Lookup(-188468568), new object[] { });
        RegisterName(StringPool.Lookup(-188468604), new object[] { });
        RegisterName(StringPool.Lookup(-188468589), new object[] { });
        RegisterName(StringPool.Lookup(-188467871), new object[] { });
        RegisterName(StringPool.Lookup(-188393166), new object[] { });
        RegisterName(StringPool.Lookup(-188393086), new object[] { });
        RegisterName(StringPool.Lookup(-188393420), new object[] { });
        // These entries resolve to a pooled prefix joined with the name, so their registered
        // values differ from the strings passed in.
        RegisterPrefixedName(StringPool.Lookup(-188312236), new object[] { });
        RegisterPrefixedName(StringPool.Lookup(-188288938), new object[] { });
        RegisterPrefixedName(StringPool.Lookup(-187695790), new object[] {KeyNames.FirstKeyName});
        RegisterPrefixedName(StringPool.Lookup(-187695750), new object[] {ResourceKeys.ResourceKey033, KeyNames.SecondKeyName});
        RegisterPrefixedName(StringPool.Lookup(-188291807), new object[] {ResourceKeys.ResourceKey034});
        RegisterPrefixedName(StringPool.Lookup(-187695793), new object[] {ResourceKeys.ResourceKey035});
        RegisterPrefixedName(StringPool.Lookup(-188312255), new object[] {ResourceKeys.ResourceKey036});
        RegisterPrefixedName(StringPool.Lookup(-187817304), new object[] {ResourceKeys.ResourceKey037});
        RegisterPrefixedName(StringPool.Lookup(-188468959), new object[] { });
        RegisterPrefixedName(StringPool.Lookup(-188468944), new object[] { });
        RegisterPrefixedName(StringPool.Lookup(-188468785), new object[] { });
        RegisterPrefixedName(StringPool.Lookup(-188468818), new object[] { });
        RegisterPrefixedName(StringPool.Lookup(-188468855), new object[] { });
        RegisterPrefixedName(StringPool.Lookup(-188469144), new object[] { });
        RegisterPrefixedName(StringPool.Lookup(-188469173), new object[] { });
        RegisterPrefixedName(StringPool.Lookup(-188287621), new object[] {AesAlgorithms.KemAliasA});
        RegisterPrefixedName(StringPool.Lookup(-188287672), new object[] {AesAlgorithms.KemAliasB});
        RegisterPrefixedName(StringPool.Lookup(-188287655), new object[] {AesAlgorithms.KemAliasC});
        RegisterPrefixedName(StringPool.Lookup(-188287698), new object[] {AesAlgorithms.KemAliasD});
        RegisterPrefixedName(StringPool.Lookup(-188288819), new object[] { });
        RegisterPrefixedName(StringPool.Lookup(-188312226), new object[] {KeyNames.FourthKeyName});
        RegisterPrefixedName(StringPool.Lookup(-188467849), new object[] {KeyNames.ThirdKeyName});
        RegisterPrefixedName(StringPool.Lookup(-188384382), new object[] {NodeKeys.BaseChildKeyC});
        RegisterPrefixedName(StringPool.Lookup(-188384358), new object[] {NodeKeys.BaseChildKeyD});
        // These go only to aliasNames and serve CreateTypeFromName.
        RegisterAlias(StringPool.Lookup(-188472183), new object[] {StringPool.Lookup(-188472176)});
        RegisterAlias(StringPool.Lookup(-188291606), new object[] { });
        RegisterAlias(StringPool.Lookup(-187820962), new object[] {PropertyPathTable.FourthPathRootOne});
        RegisterAlias(StringPool.Lookup(-188290975), new object[] {StringPool.Lookup(-188465961)});
        RegisterAlias(StringPool.Lookup(-188368491), new object[] { });
        RegisterAlias(StringPool.Lookup(-188368487), new object[] {PropertyPathTable.FourthPathRootThree});
        RegisterAlias(StringPool.Lookup(-188289790), new object[] { });
        RegisterAlias(StringPool.Lookup(-188288968), new object[] {StringPool.Lookup(-188467845), StringPool.Lookup(-188467883)});
        RegisterAlias(StringPool.Lookup(-188369209), new object[] {StringPool.Lookup(-188380858), StringPool.Lookup(-188380728), CodecTokens.TokenC});
        RegisterAlias(StringPool.Lookup(-188381131), new object[] {StringPool.Lookup(-188381010), CodecTokens.TokenD});
        RegisterAlias(StringPool.Lookup(-188467936), new object[] { });
        RegisterAlias(StringPool.Lookup(-188288981), new object[] {StringPool.Lookup(-188467914), StringPool.Lookup(-188467962)});
        RegisterAlias(StringPool.Lookup(-188291616), new object[] {StringPool.Lookup(-188467949)});
        RegisterAlias(StringPool.Lookup(-188472143), new object[] {CodecTokens.TokenA});
        RegisterAlias(StringPool.Lookup(-188472188), new object[] {CodecTokens.TokenB});
        // Each listed name gets the given id. As a trace, any alias registered with the
        // AesAlgorithms.ThirdAlias constants canonicalizes to the name registered with them, that
        // name is in the 256 list, and so GetIdFromName returns 256.
        RegisterIds(64, new string[] { StringPool.Lookup(-188291970) });
        RegisterIds(80, new string[] { StringPool.Lookup(-188398386) });
        RegisterIds(128, new string[] {StringPool.Lookup(-188353076), StringPool.Lookup(-188353025), StringPool.Lookup(-188468623), StringPool.Lookup(-188291695), StringPool.Lookup(-188468689), StringPool.Lookup(-188291655), StringPool.Lookup(-188468723), StringPool.Lookup(-188467724), StringPool.Lookup(-188467718), StringPool.Lookup(-188467768), StringPool.Lookup(-188467746), StringPool.Lookup(-188291700), StringPool.Lookup(-188468507), StringPool.Lookup(-188297235), StringPool.Lookup(-188395642), StringPool.Lookup(-188465771), StringPool.Lookup(-188468488), StringPool.Lookup(-188297270), StringPool.Lookup(-188399000), StringPool.Lookup(-188398459), StringPool.Lookup(-188393420), StringPool.Lookup(-188393166), StringPool.Lookup(-188393086)});
        RegisterIds(160, new string[] { StringPool.Lookup(-188467798), StringPool.Lookup(-188467834) });
        RegisterIds(192, new string[] {StringPool.Lookup(-188292032), StringPool.Lookup(-188353069), StringPool.Lookup(-188468669), StringPool.Lookup(-188353099), StringPool.Lookup(-188467817), StringPool.Lookup(-188468501), StringPool.Lookup(-188468530), StringPool.Lookup(-188468589)});
        RegisterIds(224, new string[] { StringPool.Lookup(-188468121), StringPool.Lookup(-188468112), StringPool.Lookup(-188468148), StringPool.Lookup(-188468129) });
        RegisterIds(256, new string[] {StringPool.Lookup(-188353114), StringPool.Lookup(-188297249), StringPool.Lookup(-188468643), StringPool.Lookup(-188386723), StringPool.Lookup(-188466154), StringPool.Lookup(-188465717), StringPool.Lookup(-188468719), StringPool.Lookup(-188468182), StringPool.Lookup(-188468210), StringPool.Lookup(-188468197), StringPool.Lookup(-188467977), StringPool.Lookup(-188468026), StringPool.Lookup(-188395953), StringPool.Lookup(-188396030), StringPool.Lookup(-188468516), StringPool.Lookup(-188467871)});
        RegisterIds(288, new string[] { StringPool.Lookup(-188468003) });
        RegisterIds(384, new string[] { StringPool.Lookup(-188468055), StringPool.Lookup(-188468038), StringPool.Lookup(-188468074) });
        RegisterIds(512, new string[] {StringPool.Lookup(-188467359), StringPool.Lookup(-188467387), StringPool.Lookup(-188467370), StringPool.Lookup(-188467422), StringPool.Lookup(-188468568)});
        RegisterIds(1024, new string[] { StringPool.Lookup(-188468604) });
    }

    private static void RegisterIds(int id, string[] names) {
        foreach (string name in names) {
            // Add, unlike the indexer used by the other Register methods, is specified by
            // IDictionary to reject an existing key, so a name listed under two ids fails during
            // type initialization.
            typeIds.Add(name, id);
        }
    }

    private static void RegisterName(string name, object[] aliases) {
        // The name itself is stored canonicalized too, so any spelling that canonicalizes to the
        // same key finds it.
        canonicalNames[StreamUtil.Canonicalize(name)] = name;
        foreach (object alias in aliases) {
            canonicalNames[StreamUtil.Canonicalize(alias.ToString())] = name;
        }
    }

    private static void RegisterAlias(string name, object[] aliases) {
        aliasNames[StreamUtil.Canonicalize(name)] = name;
        foreach (object alias in aliases) {
            aliasNames[StreamUtil.Canonicalize(alias.ToString())] = name;
        }
    }

    private static void RegisterPrefixedName(string name, object[] aliases) {
        // The registered value is the first pool prefix plus the name, and the two other prefixes
        // give further spellings of the same entry. These three keys are stored as built, while
        // the aliases pass through Canonicalize.
        string prefixed = StringPool.Lookup(-188467395) + name;
        canonicalNames[prefixed] = prefixed;
        canonicalNames[StringPool.Lookup(-188467450) + name] = prefixed;
        canonicalNames[StringPool.Lookup(-188467446) + name] = prefixed;
        foreach (object alias in aliases) {
            canonicalNames[StreamUtil.Canonicalize(alias.ToString())] = prefixed;
        }
    }

    /// <summary>
    /// Returns null when no spelling matches, because the non-generic IDictionary indexer yields
    /// null for a missing key; callers test for that.
    /// </summary>
    internal static string GetCanonicalName(string name) {
        return (string) canonicalNames[StreamUtil.Canonicalize(name)];
    }

    /// <summary>
    /// The same lookup against aliasNames, null when the name is unknown there.
    /// </summary>
    internal static string ResolveAlias(string name) {
        return (string) aliasNames[StreamUtil.Canonicalize(name)];
    }

    public static BlockStreamBase2 CreateFromToken(ObjectIdentifier token) {
        return CreateFromName(token.GetIdentifier());
    }

    /// <summary>
    /// Fails in two distinct ways: a name with no registered spelling, or a registered name with no
    /// id. The second message also carries the canonical form.
    /// </summary>
    public static BlockStreamBase2 CreateFromName(string name) {
        string canonical = GetCanonicalName(name);
        if (canonical == null)
            throw new PayloadFormatException(StringPool.Lookup(-188467426) + name + StringPool.Lookup(-188471479));
        int id = LookupId(canonical);
        if (id == -1)
            throw new PayloadFormatException(StringPool.Lookup(-188467426) + name + StringPool.Lookup(-187836612) + canonical + StringPool.Lookup(-188467222));
        // String value equality decides these branches; three registered forms get a generator
        // class, and every other form gets a plain BlockStreamBase2 that holds its id.
        if (canonical == StringPool.Lookup(-188291970))
            return new RandomKeyGenerator2(id);
        if (canonical == StringPool.Lookup(-188291655) || canonical == StringPool.Lookup(-188353099))
            return new RandomKeyGenerator(id);
        return new BlockStreamBase2(id);
    }

    public static BuilderBase CreateTypeFromToken(ObjectIdentifier token) {
        return CreateTypeFromName(token.GetIdentifier());
    }

    /// <summary>
    /// No id is involved here: the resolved name alone selects the class, and each call returns a
    /// new instance.
    /// </summary>
    public static BuilderBase CreateTypeFromName(string name) {
        string resolved = ResolveAlias(name);
        if (resolved == null)
            throw new PayloadFormatException(StringPool.Lookup(-188467261) + name + StringPool.Lookup(-188471479));
        if (resolved == StringPool.Lookup(-188472183))
            return new IdentityFilter();
        if (resolved == StringPool.Lookup(-188291606))
            return new NullFilter2();
        // This is the only branch tested through StreamUtil.CreateList rather than by equality,
        // and EcKeyPairGenerator receives the resolved name.
        if (StreamUtil.CreateList(resolved, StringPool.Lookup(-187820962)))
            return new EcKeyPairGenerator(resolved);
        if (resolved == StringPool.Lookup(-188369209))
            return new AsciiHexFilter();
        if (resolved == StringPool.Lookup(-188381131))
            return new RunLengthFilter2();
        if (resolved == StringPool.Lookup(-188467936))
            return new ContextProvider2();
        if (resolved == StringPool.Lookup(-188288981))
            return new LzwFilter2();
        if (resolved == StringPool.Lookup(-188291616))
            return new Ascii85Filter();
        if (resolved == StringPool.Lookup(-188472143))
            return new SourceBinding();
        if (resolved == StringPool.Lookup(-188472188))
            return new CcittFilter();
        // Reached by a resolved name that matched none of the branches above; the message adds the
        // resolved form to the requested name.
        throw new PayloadFormatException(StringPool.Lookup(-188467261) + name + StringPool.Lookup(-187836612) + resolved + StringPool.Lookup(-188467222));
    }

    internal static int GetIdFromToken(ObjectIdentifier token) {
        return GetIdFromName(token.GetIdentifier());
    }

    /// <summary>
    /// Runs the same two checks with the same messages as CreateFromName, but returns the id
    /// instead of an object.
    /// </summary>
    internal static int GetIdFromName(string name) {
        string canonical = GetCanonicalName(name);
        if (canonical == null)
            throw new PayloadFormatException(StringPool.Lookup(-188467426) + name + StringPool.Lookup(-188471479));
        int id = LookupId(canonical);
        if (id == -1)
            throw new PayloadFormatException(StringPool.Lookup(-188467426) + name + StringPool.Lookup(-187836612) + canonical + StringPool.Lookup(-188467222));
        return id;
    }

    /// <summary>
    /// -1 can serve as the not-found marker because every registered id is positive; Contains is
    /// checked first because unboxing the null from a missing key would throw.
    /// </summary>
    private static int LookupId(string name) {
        if (!typeIds.Contains(name))
            return -1;
        return (int) typeIds[name];
    }
}
