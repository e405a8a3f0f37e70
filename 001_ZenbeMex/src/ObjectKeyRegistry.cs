/*
 * Maps between text names and ResourceKey2 keys, and chooses how a CertificateChain is built for a
 * key. Three static tables are filled once in the static constructor and are only read afterwards.
 * NameToKey matches names ignoring case and lets several aliases lead to one key. KeyToName gives
 * one chosen name per key, and KeysWithoutParameters picks the CertificateChain constructor.
 * ResolveType and ResolveName fall back to the key itself when a table has no entry.
 */
using ZenbeMex;
using ZenbeMex.Tables;
using System.Collections.Generic;

internal sealed class ObjectKeyRegistry
{
    /// <summary>
    /// Case-insensitive, so two aliases that differ only in letter case cannot both be added:
    /// Dictionary.Add would throw and the type would fail to initialize.
    /// </summary>
    static readonly Dictionary<string, ResourceKey2> NameToKey = new Dictionary<string, ResourceKey2>(System.StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// One entry per key, and each name here is also an alias in NameToKey. For the BoolKinds keys,
    /// though, that alias belongs to a different key.
    /// </summary>
    static readonly Dictionary<ResourceKey2, string> KeyToName = new Dictionary<ResourceKey2, string>();
    static readonly HashSet<ResourceKey2> KeysWithoutParameters = new HashSet<ResourceKey2>();

    static ObjectKeyRegistry()
    {
        // Keys get one, two or four alias names here; ArrayKind.dcdm to dcdp and both CipherSuites
        // keys get one each.
        NameToKey.Add(StringTable2.Lookup(-2077756864), Algorithms.ages);
        NameToKey.Add(StringTable2.Lookup(-2077756819), Algorithms.ages);
        NameToKey.Add(StringTable2.Lookup(-2077756772), Algorithms.ageu);
        NameToKey.Add(StringTable2.Lookup(-2077756743), Algorithms.ageu);
        NameToKey.Add(StringTable2.Lookup(-2077756760), Algorithms.agev);
        NameToKey.Add(StringTable2.Lookup(-2077756716), Algorithms.agev);
        NameToKey.Add(StringTable2.Lookup(-2077756681), Algorithms.agev);
        NameToKey.Add(StringTable2.Lookup(-2077756699), Algorithms.agev);
        NameToKey.Add(StringTable2.Lookup(-2077756150), Algorithms.agfe);
        NameToKey.Add(StringTable2.Lookup(-2077756108), Algorithms.agfe);
        NameToKey.Add(StringTable2.Lookup(-2077756075), Algorithms.agfe);
        NameToKey.Add(StringTable2.Lookup(-2077756039), Algorithms.agfe);
        NameToKey.Add(StringTable2.Lookup(-2077756052), Algorithms.agfb);
        NameToKey.Add(StringTable2.Lookup(-2077756018), Algorithms.agfb);
        NameToKey.Add(StringTable2.Lookup(-2077755985), Algorithms.agfb);
        NameToKey.Add(StringTable2.Lookup(-2077755949), Algorithms.agfb);
        NameToKey.Add(StringTable2.Lookup(-2077755962), Algorithms.agfc);
        NameToKey.Add(StringTable2.Lookup(-2077755936), Algorithms.agfc);
        NameToKey.Add(StringTable2.Lookup(-2077756415), Algorithms.agfc);
        NameToKey.Add(StringTable2.Lookup(-2077756363), Algorithms.agfc);
        NameToKey.Add(StringTable2.Lookup(-2077756328), Algorithms.agfd);
        NameToKey.Add(StringTable2.Lookup(-2077756294), Algorithms.agfd);
        NameToKey.Add(StringTable2.Lookup(-2077756261), Algorithms.agfd);
        NameToKey.Add(StringTable2.Lookup(-2077756273), Algorithms.agfd);
        NameToKey.Add(StringTable2.Lookup(-2077756238), Algorithms.agff);
        NameToKey.Add(StringTable2.Lookup(-2077756201), Algorithms.agff);
        NameToKey.Add(StringTable2.Lookup(-2077756181), Algorithms.agff);
        NameToKey.Add(StringTable2.Lookup(-2077755630), Algorithms.agff);
        NameToKey.Add(StringTable2.Lookup(-2077755592), Algorithms.agfg);
        NameToKey.Add(StringTable2.Lookup(-2077755555), Algorithms.agfg);
        NameToKey.Add(StringTable2.Lookup(-2077755535), Algorithms.agfg);
        NameToKey.Add(StringTable2.Lookup(-2077755496), Algorithms.agfg);
        NameToKey.Add(StringTable2.Lookup(-2077755679), ArrayTypes.aeol);
        NameToKey.Add(StringTable2.Lookup(-2077759232), ArrayTypes.aeol);
        NameToKey.Add(StringTable2.Lookup(-2077759191), ArrayTypes.aeom);
        NameToKey.Add(StringTable2.Lookup(-2077759160), ArrayTypes.aeom);
        NameToKey.Add(StringTable2.Lookup(-2077759119), ArrayTypes.aeon);
        NameToKey.Add(StringTable2.Lookup(-2077759088), ArrayTypes.aeon);
        NameToKey.Add(StringTable2.Lookup(-2077759047), ArrayKind.dcev);
        NameToKey.Add(StringTable2.Lookup(-2077759057), ArrayKind.dcev);
        NameToKey.Add(StringTable2.Lookup(-2077759011), CipherSuites.dwqq);
        NameToKey.Add(StringTable2.Lookup(-2077759039), CipherSuites.dwqr);
        NameToKey.Add(StringTable2.Lookup(-2077759475), ArrayKind.dcdi);
        NameToKey.Add(StringTable2.Lookup(-2077759439), ArrayKind.dcdi);
        NameToKey.Add(StringTable2.Lookup(-2077759451), ArrayKind.dcdm);
        NameToKey.Add(StringTable2.Lookup(-2077759409), ArrayKind.dcdn);
        NameToKey.Add(StringTable2.Lookup(-2077759375), ArrayKind.dcdo);
        NameToKey.Add(StringTable2.Lookup(-2077759333), ArrayKind.dcdp);
        NameToKey.Add(StringTable2.Lookup(-2077758684), StyleIdentifiers.bocl);
        NameToKey.Add(StringTable2.Lookup(-2077758655), StyleIdentifiers.bocl);

        // The chosen reverse name is not always the first alias: for Algorithms.agev it is the
        // third of its four names, and ResolveName(agev) returns that one.
        KeyToName.Add(Algorithms.ages, StringTable2.Lookup(-2077756819));
        KeyToName.Add(Algorithms.ageu, StringTable2.Lookup(-2077756743));
        KeyToName.Add(Algorithms.agev, StringTable2.Lookup(-2077756681));
        KeyToName.Add(Algorithms.agfe, StringTable2.Lookup(-2077756075));
        KeyToName.Add(Algorithms.agfb, StringTable2.Lookup(-2077755985));
        KeyToName.Add(Algorithms.agfc, StringTable2.Lookup(-2077756415));
        KeyToName.Add(Algorithms.agfd, StringTable2.Lookup(-2077756261));
        KeyToName.Add(Algorithms.agff, StringTable2.Lookup(-2077756181));
        KeyToName.Add(Algorithms.agfg, StringTable2.Lookup(-2077755535));
        KeyToName.Add(ArrayTypes.aeol, StringTable2.Lookup(-2077759232));
        KeyToName.Add(ArrayTypes.aeom, StringTable2.Lookup(-2077759160));
        KeyToName.Add(ArrayTypes.aeon, StringTable2.Lookup(-2077759088));
        KeyToName.Add(ArrayKind.dcev, StringTable2.Lookup(-2077759047));
        KeyToName.Add(CipherSuites.dwqq, StringTable2.Lookup(-2077759011));
        KeyToName.Add(CipherSuites.dwqr, StringTable2.Lookup(-2077759039));
        KeyToName.Add(ArrayKind.dcdi, StringTable2.Lookup(-2077759475));
        KeyToName.Add(ArrayKind.dcdm, StringTable2.Lookup(-2077759451));
        KeyToName.Add(ArrayKind.dcdn, StringTable2.Lookup(-2077759409));
        KeyToName.Add(ArrayKind.dcdo, StringTable2.Lookup(-2077759375));
        KeyToName.Add(ArrayKind.dcdp, StringTable2.Lookup(-2077759333));
        KeyToName.Add(StyleIdentifiers.bocl, StringTable2.Lookup(-2077758684));
        // These three reuse names bound to Algorithms.ageu, Algorithms.agev and ArrayKind.dcev. So
        // ResolveType(ResolveName(BoolKinds.euxt)) yields Algorithms.ageu, not euxt; only the keys
        // registered above round-trip.
        KeyToName.Add(BoolKinds.euxt, StringTable2.Lookup(-2077756743));
        KeyToName.Add(BoolKinds.euyc, StringTable2.Lookup(-2077756681));
        KeyToName.Add(BoolKinds.euyb, StringTable2.Lookup(-2077759047));

        // Keys in this set get the one-argument CertificateChain. Every other key, registered or
        // not, also gets EmptyBufferFactory.Instance; BoolKinds.euyb is in the set, while euxt and
        // euyc are not.
        KeysWithoutParameters.Add(ArrayKind.dcdi);
        KeysWithoutParameters.Add(ArrayKind.dcdm);
        KeysWithoutParameters.Add(ArrayKind.dcdn);
        KeysWithoutParameters.Add(ArrayKind.dcdo);
        KeysWithoutParameters.Add(ArrayKind.dcdp);
        KeysWithoutParameters.Add(ArrayKind.dcev);

        KeysWithoutParameters.Add(BoolKinds.euyb);

        KeysWithoutParameters.Add(CipherSuites.dwqq);
        KeysWithoutParameters.Add(CipherSuites.dwqr);
    }

    /// <summary>
    /// Returns the registered key for a known name or alias in any letter case; any other name
    /// becomes a new ResourceKey2 built from it. A null name throws, since Dictionary.TryGetValue
    /// rejects null keys.
    /// </summary>
    internal static ResourceKey2 ResolveType(string name)
    {
        ResourceKey2 key;
        if (NameToKey.TryGetValue(name, out key))
        {
            return key;
        }

        return new ResourceKey2(name);
    }

    /// <summary>
    /// Looks up the chosen name for a key; a key without an entry falls back to its own eock()
    /// result.
    /// </summary>
    internal static string ResolveName(ResourceKey2 key)
    {
        string name;
        if (KeyToName.TryGetValue(key, out name))
        {
            return name;
        }

        return key.eock();
    }

    /// <summary>
    /// The constructor is picked only by membership in KeysWithoutParameters, so adding a key there
    /// changes how chains for it are built.
    /// </summary>
    internal static CertificateChain CreateWrapper(ResourceKey2 key)
    {
        if (KeysWithoutParameters.Contains(key))
        {
            return new CertificateChain(key);
        }

        return new CertificateChain(key, EmptyBufferFactory.Instance);
    }
}
