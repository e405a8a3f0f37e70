/*
 * Maps names to ResourceKey2 values and resolves each name to a CertificateChain. A static
 * constructor fills three tables once: name aliases to keys, names to default argument nodes, and
 * keys to prebuilt chains. ResolveKey falls back to a new key built from the name. ResolveBinding
 * tries a prebuilt chain for the key, then a default argument for the name, and finally a chain
 * with an empty buffer factory.
 */
using System;
using System.Collections.Generic;

internal sealed class SourceFactory
{
    /// <summary>
    /// Case-insensitive table from name to key, where several names can share a key: two names map
    /// to Algorithms.ages, and four each to Algorithms.agev and Algorithms.agfe.
    /// </summary>
    private static readonly Dictionary<string, ResourceKey2> keyMap;
    /// <summary>
    /// Lookup here uses the caller's original name, not the resolved key, and ignores case just as
    /// keyMap does.
    /// </summary>
    private static readonly Dictionary<string, NodeBase2> defaultArguments;
    /// <summary>
    /// Keyed by ResourceKey2 with that type's own equality; only keys passed to RegisterBinding,
    /// directly or through Register with true, are present.
    /// </summary>
    private static readonly Dictionary<ResourceKey2, CertificateChain> bindings;

    /// <summary>
    /// Runs once before first use. A duplicate name (ignoring case) or a duplicate key makes
    /// Dictionary.Add throw, which fails the type initializer and turns later use into
    /// TypeInitializationException.
    /// </summary>
    static SourceFactory()
    {
        keyMap = new Dictionary<string, ResourceKey2>(System.StringComparer.OrdinalIgnoreCase);
        defaultArguments = new System.Collections.Generic.Dictionary<string, NodeBase2>(System.StringComparer.OrdinalIgnoreCase);
        bindings = new System.Collections.Generic.Dictionary<ResourceKey2, CertificateChain>();
        // Many of the keys in this first alias block get no prebuilt chain, so ResolveBinding for
        // their names falls through to the default-argument or empty case.
        keyMap.Add(StringTable2.Lookup(-2077756864), Algorithms.ages);
        keyMap.Add(StringTable2.Lookup(-2077756819), Algorithms.ages);
        keyMap.Add(StringTable2.Lookup(-2077756772), Algorithms.ageu);
        keyMap.Add(StringTable2.Lookup(-2077756743), Algorithms.ageu);
        keyMap.Add(StringTable2.Lookup(-2077756760), Algorithms.agev);
        keyMap.Add(StringTable2.Lookup(-2077756716), Algorithms.agev);
        keyMap.Add(StringTable2.Lookup(-2077756681), Algorithms.agev);
        keyMap.Add(StringTable2.Lookup(-2077756699), Algorithms.agev);
        keyMap.Add(StringTable2.Lookup(-2077756150), Algorithms.agfe);
        keyMap.Add(StringTable2.Lookup(-2077756108), Algorithms.agfe);
        keyMap.Add(StringTable2.Lookup(-2077756075), Algorithms.agfe);
        keyMap.Add(StringTable2.Lookup(-2077756039), Algorithms.agfe);
        keyMap.Add(StringTable2.Lookup(-2077756052), Algorithms.agfb);
        keyMap.Add(StringTable2.Lookup(-2077756018), Algorithms.agfb);
        keyMap.Add(StringTable2.Lookup(-2077755985), Algorithms.agfb);
        keyMap.Add(StringTable2.Lookup(-2077755949), Algorithms.agfb);
        keyMap.Add(StringTable2.Lookup(-2077755962), Algorithms.agfc);
        keyMap.Add(StringTable2.Lookup(-2077755936), Algorithms.agfc);
        keyMap.Add(StringTable2.Lookup(-2077756415), Algorithms.agfc);
        keyMap.Add(StringTable2.Lookup(-2077756363), Algorithms.agfc);
        keyMap.Add(StringTable2.Lookup(-2077756328), Algorithms.agfd);
        keyMap.Add(StringTable2.Lookup(-2077756294), Algorithms.agfd);
        keyMap.Add(StringTable2.Lookup(-2077756261), Algorithms.agfd);
        keyMap.Add(StringTable2.Lookup(-2077756273), Algorithms.agfd);
        keyMap.Add(StringTable2.Lookup(-2077756238), Algorithms.agff);
        keyMap.Add(StringTable2.Lookup(-2077756201), Algorithms.agff);
        keyMap.Add(StringTable2.Lookup(-2077756181), Algorithms.agff);
        keyMap.Add(StringTable2.Lookup(-2077755630), Algorithms.agff);
        keyMap.Add(StringTable2.Lookup(-2077755592), Algorithms.agfg);
        keyMap.Add(StringTable2.Lookup(-2077755555), Algorithms.agfg);
        keyMap.Add(StringTable2.Lookup(-2077755535), Algorithms.agfg);
        keyMap.Add(StringTable2.Lookup(-2077755496), Algorithms.agfg);
        // Each of CipherSuites dwrc through dwrf gets two names here.
        keyMap.Add(StringTable2.Lookup(-2077755514), CipherSuites.dwrc);
        keyMap.Add(StringTable2.Lookup(-2077755482), CipherSuites.dwrd);
        keyMap.Add(StringTable2.Lookup(-2077755450), CipherSuites.dwre);
        keyMap.Add(StringTable2.Lookup(-2077755418), CipherSuites.dwrf);
        keyMap.Add(StringTable2.Lookup(-2077755898), CipherSuites.dwrc);
        keyMap.Add(StringTable2.Lookup(-2077755864), CipherSuites.dwrd);
        keyMap.Add(StringTable2.Lookup(-2077755822), CipherSuites.dwre);
        keyMap.Add(StringTable2.Lookup(-2077755836), CipherSuites.dwrf);
        keyMap.Add(StringTable2.Lookup(-2077755794), Algorithms.agfa);
        keyMap.Add(StringTable2.Lookup(-2077755755), Algorithms.agfa);
        keyMap.Add(StringTable2.Lookup(-2077755726), Algorithms.agfa);
        keyMap.Add(StringTable2.Lookup(-2077755681), Algorithms.agfa);
        keyMap.Add(StringTable2.Lookup(-2077755708), Algorithms.agfa);
        keyMap.Add(StringTable2.Lookup(-2077755679), ArrayTypes.aeol);
        keyMap.Add(StringTable2.Lookup(-2077759232), ArrayTypes.aeol);
        keyMap.Add(StringTable2.Lookup(-2077759191), ArrayTypes.aeom);
        keyMap.Add(StringTable2.Lookup(-2077759160), ArrayTypes.aeom);
        keyMap.Add(StringTable2.Lookup(-2077759119), ArrayTypes.aeon);
        keyMap.Add(StringTable2.Lookup(-2077759088), ArrayTypes.aeon);
        // Most keys named from here on are also passed to RegisterBinding below, so their names
        // resolve to a shared prebuilt chain; ExtendedTypes efyh and efym are not.
        keyMap.Add(StringTable2.Lookup(-2077759047), ArrayKind.dcev);
        keyMap.Add(StringTable2.Lookup(-2077759057), ArrayKind.dcev);
        keyMap.Add(StringTable2.Lookup(-2077759011), CipherSuites.dwqq);
        keyMap.Add(StringTable2.Lookup(-2077759039), CipherSuites.dwqr);
        keyMap.Add(StringTable2.Lookup(-2077758987), CipherSuites.dwqs);
        keyMap.Add(StringTable2.Lookup(-2077759463), CipherSuites.dwqt);
        keyMap.Add(StringTable2.Lookup(-2077759475), ArrayKind.dcdi);
        keyMap.Add(StringTable2.Lookup(-2077759439), ArrayKind.dcdi);
        keyMap.Add(StringTable2.Lookup(-2077759451), ArrayKind.dcdm);
        keyMap.Add(StringTable2.Lookup(-2077759409), ArrayKind.dcdn);
        keyMap.Add(StringTable2.Lookup(-2077759375), ArrayKind.dcdo);
        keyMap.Add(StringTable2.Lookup(-2077759333), ArrayKind.dcdp);
        keyMap.Add(StringTable2.Lookup(-2077759347), ExtendedTypes.efyh);
        keyMap.Add(StringTable2.Lookup(-2077759317), ExtendedTypes.efyi);
        keyMap.Add(StringTable2.Lookup(-2077759273), ExtendedTypes.efyj);
        keyMap.Add(StringTable2.Lookup(-2077759245), ExtendedTypes.efyk);
        keyMap.Add(StringTable2.Lookup(-2077758689), ExtendedTypes.efyl);
        keyMap.Add(StringTable2.Lookup(-2077758661), ExtendedTypes.efym);
        keyMap.Add(StringTable2.Lookup(-2077758684), StyleIdentifiers.bocl);
        keyMap.Add(StringTable2.Lookup(-2077758655), StyleIdentifiers.bocl);
        keyMap.Add(StringTable2.Lookup(-2077758621), StyleIdentifiers.bocm);
        keyMap.Add(StringTable2.Lookup(-2077758578), StyleIdentifiers.bocm);
        keyMap.Add(StringTable2.Lookup(-2077758548), StyleIdentifiers.bocm);
        keyMap.Add(StringTable2.Lookup(-2077758516), ListTypes.ewso);
        keyMap.Add(StringTable2.Lookup(-2077758490), ListTypes.ewso);
        keyMap.Add(StringTable2.Lookup(-2077758921), ListTypes.ewsp);
        keyMap.Add(StringTable2.Lookup(-2077758903), ListTypes.ewsp);
        keyMap.Add(StringTable2.Lookup(-2077758822), DateTypes.aibp);
        keyMap.Add(StringTable2.Lookup(-2077758847), DateTypes.aibq);
        keyMap.Add(StringTable2.Lookup(-2077758808), DateTypes.aibp);
        keyMap.Add(StringTable2.Lookup(-2077758773), DateTypes.aibq);
        keyMap.Add(StringTable2.Lookup(-2077758730), DateTypes.aibr);
        keyMap.Add(StringTable2.Lookup(-2077758178), DateTypes.aibs);
        // BoolKinds.euyb gets a chain here even though no name above maps to it.
        RegisterBinding(ArrayKind.dcev);
        RegisterBinding(BoolKinds.euyb);
        RegisterBinding(CipherSuites.dwqq);
        RegisterBinding(CipherSuites.dwqr);
        RegisterBinding(CipherSuites.dwqs);
        RegisterBinding(CipherSuites.dwqt);
        RegisterBinding(ArrayKind.dcdi);
        RegisterBinding(ArrayKind.dcdm);
        RegisterBinding(ArrayKind.dcdn);
        RegisterBinding(ArrayKind.dcdo);
        RegisterBinding(ArrayKind.dcdp);
        RegisterBinding(ExtendedTypes.efyi);
        RegisterBinding(ExtendedTypes.efyj);
        RegisterBinding(ExtendedTypes.efyk);
        RegisterBinding(ExtendedTypes.efyl);
        RegisterBinding(StyleIdentifiers.bocl);
        RegisterBinding(StyleIdentifiers.bocm);
        RegisterBinding(ListTypes.ewso);
        RegisterBinding(ListTypes.ewsp);
        RegisterBinding(DateTypes.aibp);
        RegisterBinding(DateTypes.aibq);
        RegisterBinding(DateTypes.aibr);
        RegisterBinding(DateTypes.aibs);
        // Each default argument is stored under a name that keyMap maps to Algorithms.agfa. It
        // pairs a chain for a key with that key's size (20, 28, 32, 48 or 64), the same sizes
        // KeySizeTable holds for those keys.
        CertificateChain chain20 = new CertificateChain(BoolKinds.euya, EmptyBufferFactory.Instance);
        defaultArguments.Add(StringTable2.Lookup(-2077755794), CreateArgument(chain20, 20));
        CertificateChain chain28 = new CertificateChain(CipherSuites.dwot, EmptyBufferFactory.Instance);
        defaultArguments.Add(StringTable2.Lookup(-2077755755), CreateArgument(chain28, 28));
        CertificateChain chain32 = new CertificateChain(CipherSuites.dwoq, EmptyBufferFactory.Instance);
        defaultArguments.Add(StringTable2.Lookup(-2077755726), CreateArgument(chain32, 32));
        CertificateChain chain48 = new CertificateChain(CipherSuites.dwor, EmptyBufferFactory.Instance);
        defaultArguments.Add(StringTable2.Lookup(-2077755681), CreateArgument(chain48, 48));
        CertificateChain chain64 = new CertificateChain(CipherSuites.dwos, EmptyBufferFactory.Instance);
        defaultArguments.Add(StringTable2.Lookup(-2077755708), CreateArgument(chain64, 64));
        // Every Register call here passes true, so each named key also gets a prebuilt chain.
        Register(StringTable2.Lookup(-2077758202), CipherSuites.dwqu, true);
        Register(StringTable2.Lookup(-2077758168), CipherSuites.dwqv, true);
        Register(StringTable2.Lookup(-2077758126), CipherSuites.dwqw, true);
        Register(StringTable2.Lookup(-2077758140), CipherSuites.dwqx, true);
        Register(StringTable2.Lookup(-2077758098), CipherSuites.dwqy, true);
        Register(StringTable2.Lookup(-2077758058), CipherSuites.dwqz, true);
        Register(StringTable2.Lookup(-2077758018), CipherSuites.dwra, true);
        Register(StringTable2.Lookup(-2077758042), CipherSuites.dwrb, true);
        Register(StringTable2.Lookup(-2077758002), ExtendedTypes.efyn, true);
        Register(StringTable2.Lookup(-2077757976), ExtendedTypes.efyo, true);
        Register(StringTable2.Lookup(-2077758454), ExtendedTypes.efyp, true);
        Register(StringTable2.Lookup(-2077758412), ExtendedTypes.efyq, true);
        Register(StringTable2.Lookup(-2077758378), TextTypes.equb, true);
        Register(StringTable2.Lookup(-2077758342), TextTypes.eqtz, true);
        Register(StringTable2.Lookup(-2077969233), NamedStyles.QuaternaryStyle, true);
        Register(StringTable2.Lookup(-2077758359), NamedStyles.aitr, true);
        // Entries from two other static tables are added last; any name or key in them that is
        // already present above makes Add throw.
        foreach (CacheEntryData entry in CacheEntryData.dcle.Values)
            Register(entry.dcll(), entry.dclm(), true);

        foreach (CipherSource source in CipherSource.eytv.Values)
            Register(source.eyuc(), source.eyud(), true);
    }

    public SourceFactory()
    {
    }

    /// <summary>
    /// Null name or key throws ArgumentNullException. The name is added to keyMap before the chain,
    /// so a duplicate key throws only after its name is stored.
    /// </summary>
    private static void Register(string name, ResourceKey2 key, bool bind)
    {
        if (name == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077758363));

        if (key == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077758318));

        keyMap.Add(name, key);
        if (bind)
            RegisterBinding(key);
    }

    /// <summary>
    /// Builds the chain from the key alone; Dictionary.Add throws if the key is already bound.
    /// </summary>
    private static void RegisterBinding(ResourceKey2 key)
    {
        bindings.Add(key, new CertificateChain(key));
    }

    /// <summary>
    /// Wraps the chain in an ArgumentAccessor, with a second chain for Algorithms.agey built over
    /// the first, a HeaderBlock of the given size and HeaderBlock.ewhc.
    /// </summary>
    private static ArgumentAccessor CreateArgument(CertificateChain chain, int size)
    {
        return new ArgumentAccessor(chain, new CertificateChain(Algorithms.agey, chain), new HeaderBlock(size), HeaderBlock.ewhc);
    }

    /// <summary>
    /// Unknown names give a new ResourceKey2 built from the name, so a non-null name never yields
    /// null; a null name throws from TryGetValue.
    /// </summary>
    internal static ResourceKey2 ResolveKey(string name)
    {
        if (keyMap.TryGetValue(name, out ResourceKey2 key))
            return key;

        return new ResourceKey2(name);
    }

    /// <summary>
    /// A name mapped to agfa has no prebuilt chain, so the second step builds a chain from agfa and
    /// its stored argument. A name missing from keyMap gets a new key and reaches the last case
    /// unless that key equals a bound one.
    /// </summary>
    internal static CertificateChain ResolveBinding(string name)
    {
        ResourceKey2 key = ResolveKey(name);
        if (bindings.TryGetValue(key, out CertificateChain chain))
            return chain;
        else if (defaultArguments.TryGetValue(name, out NodeBase2 argument))
            return new CertificateChain(key, argument);

        return new CertificateChain(key, EmptyBufferFactory.Instance);
    }
}
