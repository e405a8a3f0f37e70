/// <summary>
/// Maps resource keys and names to CertificateChain objects through static tables filled once in
/// the static constructor. ResolveByName looks a name up case-insensitively in namedKeys, falls
/// back to ResourceKey2.eocj, and hands the key to ResolveByKey. ResolveByKey returns the shared
/// chain built by Register, or a new chain for an unregistered key. The aliases table maps further
/// keys onto the registered ones. All state is static, so Instance and any other instance share the
/// same tables.
/// </summary>
internal sealed class PropertyRegistry : IPathResolver
{
    /// <summary>
    /// Created by its field initializer before the static constructor body runs; the constructor
    /// touches no table, so it does not depend on the tables being filled.
    /// </summary>
    public static readonly PropertyRegistry Instance = new PropertyRegistry();
    /// <summary>
    /// Maps each alternative key to the key it stands for. Dictionary.Add throws on a repeated key,
    /// so a duplicate here, including one added by the two loops at the end of the static
    /// constructor, makes type initialization fail.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<ResourceKey2, ResourceKey2> aliases = new System.Collections.Generic.Dictionary<ResourceKey2, ResourceKey2>();
    /// <summary>
    /// Lookups ignore case (OrdinalIgnoreCase), so two names differing only in case cannot both be
    /// added. Several names may share one key, e.g. three names map to dwou and three to dwov in
    /// each of two groups.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, ResourceKey2> namedKeys = new System.Collections.Generic.Dictionary<string, ResourceKey2>(System.StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Holds one shared chain per registered key, 22 in all. It is filled only by Register and read
    /// by ResolveByKey.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<ResourceKey2, CertificateChain> chains = new System.Collections.Generic.Dictionary<ResourceKey2, CertificateChain>();

    /// <summary>
    /// Fills aliases first, then namedKeys, then chains, and finally adds aliases taken from
    /// CacheEntryData.dcle and CipherSource.eytv. Reading those two tables triggers their type
    /// initialization if it has not already run.
    /// </summary>
    static PropertyRegistry()
    {
        // Four keys map onto agfz (two of them), agga and euya.
        PropertyRegistry.aliases.Add(BoolKinds.euxu, Algorithms.agfz);
        PropertyRegistry.aliases.Add(BoolKinds.euxs, Algorithms.agfz);
        PropertyRegistry.aliases.Add(BoolKinds.euxt, Algorithms.agga);
        PropertyRegistry.aliases.Add(BoolKinds.euyc, BoolKinds.euya);
        // Six keys map in order onto dwot, dwoq, dwor, dwos, dwou and dwov.
        PropertyRegistry.aliases.Add(Algorithms.agfe, CipherSuites.dwot);
        PropertyRegistry.aliases.Add(Algorithms.agfb, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(Algorithms.agfc, CipherSuites.dwor);
        PropertyRegistry.aliases.Add(Algorithms.agfd, CipherSuites.dwos);
        PropertyRegistry.aliases.Add(Algorithms.agff, CipherSuites.dwou);
        PropertyRegistry.aliases.Add(Algorithms.agfg, CipherSuites.dwov);
        // ages to agev map onto agfy, agfz, agga and euya, and dcev and euyb after them also map
        // onto euya.
        PropertyRegistry.aliases.Add(Algorithms.ages, Algorithms.agfy);
        PropertyRegistry.aliases.Add(Algorithms.aget, Algorithms.agfz);
        PropertyRegistry.aliases.Add(Algorithms.ageu, Algorithms.agga);
        PropertyRegistry.aliases.Add(Algorithms.agev, BoolKinds.euya);
        PropertyRegistry.aliases.Add(ArrayKind.dcev, BoolKinds.euya);
        PropertyRegistry.aliases.Add(BoolKinds.euyb, BoolKinds.euya);
        // From here several source groups repeat one pattern: an optional key to euya, then keys
        // to dwot, dwoq, dwor and dwos, then keys to dwow, dwox, dwoy and dwoz. The ExtendedTypes
        // group also sends efym to aeog.
        PropertyRegistry.aliases.Add(CipherSuites.dwqq, CipherSuites.dwot);
        PropertyRegistry.aliases.Add(CipherSuites.dwqr, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(CipherSuites.dwqs, CipherSuites.dwor);
        PropertyRegistry.aliases.Add(CipherSuites.dwqt, CipherSuites.dwos);
        PropertyRegistry.aliases.Add(CipherSuites.dwqu, CipherSuites.dwow);
        PropertyRegistry.aliases.Add(CipherSuites.dwqv, CipherSuites.dwox);
        PropertyRegistry.aliases.Add(CipherSuites.dwqw, CipherSuites.dwoy);
        PropertyRegistry.aliases.Add(CipherSuites.dwqx, CipherSuites.dwoz);
        PropertyRegistry.aliases.Add(ArrayKind.dcdi, BoolKinds.euya);
        PropertyRegistry.aliases.Add(ArrayKind.dcdm, CipherSuites.dwot);
        PropertyRegistry.aliases.Add(ArrayKind.dcdn, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(ArrayKind.dcdo, CipherSuites.dwor);
        PropertyRegistry.aliases.Add(ArrayKind.dcdp, CipherSuites.dwos);
        PropertyRegistry.aliases.Add(CipherSuites.dwqy, CipherSuites.dwow);
        PropertyRegistry.aliases.Add(CipherSuites.dwqz, CipherSuites.dwox);
        PropertyRegistry.aliases.Add(CipherSuites.dwra, CipherSuites.dwoy);
        PropertyRegistry.aliases.Add(CipherSuites.dwrb, CipherSuites.dwoz);
        PropertyRegistry.aliases.Add(ExtendedTypes.efyh, BoolKinds.euya);
        PropertyRegistry.aliases.Add(ExtendedTypes.efyi, CipherSuites.dwot);
        PropertyRegistry.aliases.Add(ExtendedTypes.efyj, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(ExtendedTypes.efyk, CipherSuites.dwor);
        PropertyRegistry.aliases.Add(ExtendedTypes.efyl, CipherSuites.dwos);
        PropertyRegistry.aliases.Add(ExtendedTypes.efym, ArrayTypes.aeog);
        PropertyRegistry.aliases.Add(ExtendedTypes.efyn, CipherSuites.dwow);
        PropertyRegistry.aliases.Add(ExtendedTypes.efyo, CipherSuites.dwox);
        PropertyRegistry.aliases.Add(ExtendedTypes.efyp, CipherSuites.dwoy);
        PropertyRegistry.aliases.Add(ExtendedTypes.efyq, CipherSuites.dwoz);
        PropertyRegistry.aliases.Add(KeyPaths.esps, BoolKinds.euya);
        PropertyRegistry.aliases.Add(KeyPaths.espt, CipherSuites.dwot);
        PropertyRegistry.aliases.Add(KeyPaths.espu, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeyPaths.SubKeyCBD, CipherSuites.dwor);
        PropertyRegistry.aliases.Add(KeyPaths.espw, CipherSuites.dwos);
        PropertyRegistry.aliases.Add(CipherSuites.dwrc, CipherSuites.dwow);
        PropertyRegistry.aliases.Add(CipherSuites.dwrd, CipherSuites.dwox);
        PropertyRegistry.aliases.Add(CipherSuites.dwre, CipherSuites.dwoy);
        PropertyRegistry.aliases.Add(CipherSuites.dwrf, CipherSuites.dwoz);
        // Each of these maps onto its counterpart: aeom to aeoh, aeol to aeog, aeon to aeoi.
        PropertyRegistry.aliases.Add(ArrayTypes.aeom, ArrayTypes.aeoh);
        PropertyRegistry.aliases.Add(ArrayTypes.aeol, ArrayTypes.aeog);
        PropertyRegistry.aliases.Add(ArrayTypes.aeon, ArrayTypes.aeoi);
        PropertyRegistry.aliases.Add(StyleIdentifiers.bocl, StyleIdentifiers.boby);
        PropertyRegistry.aliases.Add(StyleIdentifiers.bocm, StyleIdentifiers.boby);
        // ewso and ewsp map onto ewsi and ewsj.
        PropertyRegistry.aliases.Add(ListTypes.ewso, ListTypes.ewsi);
        PropertyRegistry.aliases.Add(ListTypes.ewsp, ListTypes.ewsj);
        // KeySource entries mostly come in pairs, e.g. dvlc and dvld to dwoq followed by dvle and
        // dvlf to dwpb; a few go to dwos or dwoz instead.
        PropertyRegistry.aliases.Add(KeySource.dvjs, CipherSuites.dwoz);
        PropertyRegistry.aliases.Add(KeySource.dvjr, CipherSuites.dwos);
        PropertyRegistry.aliases.Add(KeySource.dvlc, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvld, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvle, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvlf, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvli, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvlj, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvlk, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvll, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvlo, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvlp, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvlq, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvlr, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvlu, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvlv, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvlw, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvlx, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvma, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvmb, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvmc, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvmd, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvmg, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvmh, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(KeySource.dvmi, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvmj, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvnt, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvnu, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvnv, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvnp, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(KeySource.dvnq, CipherSuites.dwos);
        PropertyRegistry.aliases.Add(KeySource.dvns, CipherSuites.dwoz);
        PropertyRegistry.aliases.Add(KeySource.dvnr, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(TextTypes.equb, CipherSuites.dwoq);
        PropertyRegistry.aliases.Add(TextTypes.eqtz, TextTypes.eqtx);
        // The DateTypes keys alternate between dwpa and dwpb.
        PropertyRegistry.aliases.Add(DateTypes.aibp, CipherSuites.dwpa);
        PropertyRegistry.aliases.Add(DateTypes.aibq, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(DateTypes.aibr, CipherSuites.dwpa);
        PropertyRegistry.aliases.Add(DateTypes.aibs, CipherSuites.dwpb);
        PropertyRegistry.aliases.Add(NamedStyles.QuaternaryStyle, CipherSuites.dwos);
        PropertyRegistry.aliases.Add(Algorithms.aghv, CipherSuites.dwoq);
        // The first eleven names map to euya, dwot, dwoq, dwor and dwos, then three names to dwou
        // and three to dwov. The next eleven repeat that same target pattern with other names.
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076676756), BoolKinds.euya);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077972959), CipherSuites.dwot);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076412042), CipherSuites.dwoq);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076676712), CipherSuites.dwor);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076412092), CipherSuites.dwos);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077796181), CipherSuites.dwou);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077784023), CipherSuites.dwou);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077796135), CipherSuites.dwou);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077796146), CipherSuites.dwov);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077783969), CipherSuites.dwov);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077796100), CipherSuites.dwov);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076897897), BoolKinds.euya);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076897908), CipherSuites.dwot);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076897857), CipherSuites.dwoq);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076897878), CipherSuites.dwor);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076897883), CipherSuites.dwos);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077796127), CipherSuites.dwou);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077795568), CipherSuites.dwou);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077973311), CipherSuites.dwou);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077795577), CipherSuites.dwov);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077795530), CipherSuites.dwov);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077973257), CipherSuites.dwov);
        // The remaining names cover dwow to dwpb, with dwpa and dwpb named twice each, and then
        // the StyleIdentifiers, ListTypes, Algorithms, ArrayTypes and TextTypes keys.
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077973387), CipherSuites.dwow);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077973402), CipherSuites.dwox);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077973353), CipherSuites.dwoy);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077973376), CipherSuites.dwoz);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077973337), CipherSuites.dwpa);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077973296), CipherSuites.dwpb);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077795547), CipherSuites.dwpa);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077795499), CipherSuites.dwpb);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077972697), StyleIdentifiers.boby);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077972624), ListTypes.ewsi);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077972602), ListTypes.ewsj);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076897823), Algorithms.agfy);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076676784), Algorithms.agfz);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2076898273), Algorithms.agga);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077972720), ArrayTypes.aeoh);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077982031), ArrayTypes.aeog);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077972736), ArrayTypes.aeoi);
        PropertyRegistry.namedKeys.Add(StringTable2.Lookup(-2077972542), TextTypes.eqtx);
        // Each chain is created here once and shared by every ResolveByKey call for its key.
        // Passing true gives it EmptyBufferFactory.Instance and false gives null; eight keys
        // (euya, boby, agfy, agfz, agga, aeoh, aeog, aeoi) take true.
        PropertyRegistry.Register(BoolKinds.euya, true);
        PropertyRegistry.Register(CipherSuites.dwot, false);
        PropertyRegistry.Register(CipherSuites.dwoq, false);
        PropertyRegistry.Register(CipherSuites.dwor, false);
        PropertyRegistry.Register(CipherSuites.dwos, false);
        PropertyRegistry.Register(CipherSuites.dwou, false);
        PropertyRegistry.Register(CipherSuites.dwov, false);
        PropertyRegistry.Register(CipherSuites.dwow, false);
        PropertyRegistry.Register(CipherSuites.dwox, false);
        PropertyRegistry.Register(CipherSuites.dwoy, false);
        PropertyRegistry.Register(CipherSuites.dwoz, false);
        PropertyRegistry.Register(CipherSuites.dwpa, false);
        PropertyRegistry.Register(CipherSuites.dwpb, false);
        PropertyRegistry.Register(StyleIdentifiers.boby, true);
        PropertyRegistry.Register(ListTypes.ewsi, false);
        PropertyRegistry.Register(ListTypes.ewsj, false);
        PropertyRegistry.Register(Algorithms.agfy, true);
        PropertyRegistry.Register(Algorithms.agfz, true);
        PropertyRegistry.Register(Algorithms.agga, true);
        PropertyRegistry.Register(ArrayTypes.aeoh, true);
        PropertyRegistry.Register(ArrayTypes.aeog, true);
        PropertyRegistry.Register(ArrayTypes.aeoi, true);
        // Only entries whose dcln() is non-null become aliases, keyed by dclm(); a key already
        // present throws.
        foreach (CacheEntryData entry in (System.Collections.Generic.IEnumerable<CacheEntryData>) CacheEntryData.dcle.Values)
        {
            ResourceKey2 target = entry.dcln();
            if (target != null)
                PropertyRegistry.aliases.Add(entry.dclm(), target);
        }
        // Same rule for CipherSource: eyue() gives the target and eyud() the key, and null targets
        // are skipped.
        foreach (CipherSource source in (System.Collections.Generic.IEnumerable<CipherSource>) CipherSource.eytv.Values)
        {
            ResourceKey2 target = source.eyue();
            if (target != null)
                PropertyRegistry.aliases.Add(source.eyud(), target);
        }

    }

    /// <summary>
    /// Protected on a sealed class, so instances can be made only inside the class, as Instance is.
    /// </summary>
    protected PropertyRegistry()
    {
    }

    /// <summary>
    /// Dictionary.Add rejects a second registration of the same key, so each key may be registered
    /// only once.
    /// </summary>
    private static void Register(ResourceKey2 key, bool useEmptyFactory) => PropertyRegistry.chains.Add(key, new CertificateChain(key, useEmptyFactory ? (NodeBase2) EmptyBufferFactory.Instance : (NodeBase2) null));

    /// <summary>
    /// A registered key returns its shared chain. Any other key gets a new CertificateChain on
    /// every call, so such results are neither cached nor shared.
    /// </summary>
    public CertificateChain ResolveByKey(ResourceKey2 key)
    {
        if (key == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077795515));
        CertificateChain chain;
        return PropertyRegistry.chains.TryGetValue(key, out chain) ? chain : new CertificateChain(key);
    }

    /// <summary>
    /// Tries the case-insensitive name table first, then ResourceKey2.eocj; when neither yields a
    /// key the result is null rather than an exception. A null name throws from TryGetValue before
    /// eocj is reached.
    /// </summary>
    public CertificateChain ResolveByName(string name)
    {
        ResourceKey2 key;
        return !PropertyRegistry.namedKeys.TryGetValue(name, out key) && !ResourceKey2.eocj(name, out key) ? (CertificateChain) null : this.ResolveByKey(key);
    }
}
