/*
 * Builds, when the type is first used, a fixed name-to-ResourceKey2 table and turns a name into a
 * CertificateChain on request. The static constructor fills several static collections: names to
 * keys, a set of keys whose chains get no parameter node, parameter nodes stored per name, a
 * key-to-key relation map, and one further key set. Create resolves the name (ignoring case) to
 * its key. It then returns a bare chain for a parameterless key, a chain with the name's own
 * parameter node where one was stored, and otherwise a chain with EmptyBufferFactory.Instance. The
 * collections are written only during type initialization, so every Create call reads the same
 * unchanging table through the stateless shared Instance.
 */
using ZenbeMex;
using System;

internal sealed class EntryRegistry : IFactory
{
    /// <summary>
    /// Shared instance; it is created first in the static constructor, which is harmless because
    /// the constructor body touches none of the static collections.
    /// </summary>
    public static readonly EntryRegistry Instance;
    /// <summary>
    /// Primary table read by Create. Many names may map to one key; for example, nine names map to
    /// Algorithms.agfa. Because the comparer ignores case, two names differing only in case count
    /// as one, and the second Add would throw.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, ResourceKey2> keysByName;
    /// <summary>
    /// Keys for which Create builds a chain with no parameter node. This set is checked before
    /// parametersByName, so a key in it ignores any per-name parameters.
    /// </summary>
    private static readonly System.Collections.Generic.HashSet<ResourceKey2> parameterlessKeys;
    /// <summary>
    /// Parameter nodes keyed by the same name strings used in keysByName, also compared without
    /// regard to case; names absent here fall back to EmptyBufferFactory.Instance in Create.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, NodeBase2> parametersByName;
    /// <summary>
    /// A further fixed key set filled in the static constructor; like the other collections, it is
    /// written only during type initialization.
    /// </summary>
    private static readonly System.Collections.Generic.HashSet<ResourceKey2> secondaryKeys;
    /// <summary>
    /// Maps a key to one related key. A key can be a source only once, since Dictionary.Add rejects
    /// duplicates, while many sources may share a target: ArrayKind.dcev, BoolKinds.euyb,
    /// ArrayKind.dcdi and Algorithms.agev all point to BoolKinds.euya.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<ResourceKey2, ResourceKey2> relatedKeys;
    /// <summary>
    /// Fills everything in a fixed order: plain name registrations, the parameterless set, the
    /// secondary set, the parameter nodes, the relations, then the flagged registrations and the
    /// two external sources. Any duplicate name or duplicate relation source makes an Add throw
    /// here. That surfaces as a TypeInitializationException and leaves the type unusable.
    /// </summary>
    static EntryRegistry()
    {
        Instance = new EntryRegistry();
        // OrdinalIgnoreCase compares by character value after case folding, independent of the
        // current culture, so Create finds a name whatever its casing.
        keysByName = new System.Collections.Generic.Dictionary<string, ResourceKey2>((System.Collections
                .Generic
                .IEqualityComparer<string>)System.StringComparer.OrdinalIgnoreCase);
        parameterlessKeys = new System.Collections.Generic.HashSet<ResourceKey2>();
        parametersByName = new System.Collections.Generic.Dictionary<string, NodeBase2>((System.Collections.Generic.IEqualityComparer<string>)System.StringComparer.OrdinalIgnoreCase);
        secondaryKeys = new System.Collections.Generic.HashSet<ResourceKey2>();
        relatedKeys = new System.Collections.Generic.Dictionary<ResourceKey2, ResourceKey2>();
        // Each call maps one string-table name to a key; consecutive calls repeating a key give
        // that key several accepted names.
        Register(StringTable2.Lookup(-2077795799), PropertyKeys.Media);
        // Algorithms.ages gets two names. It is neither parameterless nor given stored parameters,
        // so both names yield chains with EmptyBufferFactory.Instance.
        Register(StringTable2.Lookup(-2077756864), Algorithms.ages);
        Register(StringTable2.Lookup(-2077756819), Algorithms.ages);
        Register(StringTable2.Lookup(-2077756772), Algorithms.ageu);
        Register(StringTable2.Lookup(-2077756743), Algorithms.ageu);
        Register(StringTable2.Lookup(-2077756760), Algorithms.agev);
        Register(StringTable2.Lookup(-2077756716), Algorithms.agev);
        Register(StringTable2.Lookup(-2077756681), Algorithms.agev);
        Register(StringTable2.Lookup(-2077756699), Algorithms.agev);
        Register(StringTable2.Lookup(-2077756150), Algorithms.agfe);
        Register(StringTable2.Lookup(-2077756108), Algorithms.agfe);
        Register(StringTable2.Lookup(-2077756075), Algorithms.agfe);
        Register(StringTable2.Lookup(-2077756039), Algorithms.agfe);
        Register(StringTable2.Lookup(-2077756052), Algorithms.agfb);
        Register(StringTable2.Lookup(-2077756018), Algorithms.agfb);
        Register(StringTable2.Lookup(-2077755985), Algorithms.agfb);
        Register(StringTable2.Lookup(-2077755949), Algorithms.agfb);
        Register(StringTable2.Lookup(-2077755962), Algorithms.agfc);
        Register(StringTable2.Lookup(-2077755936), Algorithms.agfc);
        Register(StringTable2.Lookup(-2077756415), Algorithms.agfc);
        Register(StringTable2.Lookup(-2077756363), Algorithms.agfc);
        Register(StringTable2.Lookup(-2077756328), Algorithms.agfd);
        Register(StringTable2.Lookup(-2077756294), Algorithms.agfd);
        Register(StringTable2.Lookup(-2077756261), Algorithms.agfd);
        Register(StringTable2.Lookup(-2077756273), Algorithms.agfd);
        Register(StringTable2.Lookup(-2077756238), Algorithms.agff);
        Register(StringTable2.Lookup(-2077756201), Algorithms.agff);
        Register(StringTable2.Lookup(-2077756181), Algorithms.agff);
        Register(StringTable2.Lookup(-2077755630), Algorithms.agff);
        Register(StringTable2.Lookup(-2077755592), Algorithms.agfg);
        Register(StringTable2.Lookup(-2077755555), Algorithms.agfg);
        Register(StringTable2.Lookup(-2077755535), Algorithms.agfg);
        Register(StringTable2.Lookup(-2077755496), Algorithms.agfg);
        // These nine names all resolve to Algorithms.agfa, but parameter nodes are later added
        // under the same names. As a result, Create returns differently parameterised chains for
        // this one key.
        Register(StringTable2.Lookup(-2077755794), Algorithms.agfa);
        Register(StringTable2.Lookup(-2077755755), Algorithms.agfa);
        Register(StringTable2.Lookup(-2077755726), Algorithms.agfa);
        Register(StringTable2.Lookup(-2077755681), Algorithms.agfa);
        Register(StringTable2.Lookup(-2077755708), Algorithms.agfa);
        Register(StringTable2.Lookup(-2077795751), Algorithms.agfa);
        Register(StringTable2.Lookup(-2077795772), Algorithms.agfa);
        Register(StringTable2.Lookup(-2077795737), Algorithms.agfa);
        Register(StringTable2.Lookup(-2077795710), Algorithms.agfa);
        Register(StringTable2.Lookup(-2077755679), ArrayTypes.aeol);
        Register(StringTable2.Lookup(-2077759232), ArrayTypes.aeol);
        Register(StringTable2.Lookup(-2077759191), ArrayTypes.aeom);
        Register(StringTable2.Lookup(-2077759160), ArrayTypes.aeom);
        Register(StringTable2.Lookup(-2077759119), ArrayTypes.aeon);
        Register(StringTable2.Lookup(-2077759088), ArrayTypes.aeon);
        Register(StringTable2.Lookup(-2077759047), ArrayKind.dcev);
        Register(StringTable2.Lookup(-2077795667), ArrayKind.dcev);
        Register(StringTable2.Lookup(-2077759057), ArrayKind.dcev);
        // The eight keys CipherSuites.dwqq to dwqx get one name each and are all parameterless;
        // below, each relates to one of the chain base keys dwot, dwoq, dwor, dwos, dwow, dwox,
        // dwoy, dwoz.
        Register(StringTable2.Lookup(-2077759011), CipherSuites.dwqq);
        Register(StringTable2.Lookup(-2077759039), CipherSuites.dwqr);
        Register(StringTable2.Lookup(-2077758987), CipherSuites.dwqs);
        Register(StringTable2.Lookup(-2077759463), CipherSuites.dwqt);
        Register(StringTable2.Lookup(-2077758202), CipherSuites.dwqu);
        Register(StringTable2.Lookup(-2077758168), CipherSuites.dwqv);
        Register(StringTable2.Lookup(-2077758126), CipherSuites.dwqw);
        Register(StringTable2.Lookup(-2077758140), CipherSuites.dwqx);
        Register(StringTable2.Lookup(-2077759475), ArrayKind.dcdi);
        Register(StringTable2.Lookup(-2077759439), ArrayKind.dcdi);
        Register(StringTable2.Lookup(-2077759451), ArrayKind.dcdm);
        Register(StringTable2.Lookup(-2077759409), ArrayKind.dcdn);
        Register(StringTable2.Lookup(-2077759375), ArrayKind.dcdo);
        Register(StringTable2.Lookup(-2077759333), ArrayKind.dcdp);
        Register(StringTable2.Lookup(-2077758098), CipherSuites.dwqy);
        Register(StringTable2.Lookup(-2077758058), CipherSuites.dwqz);
        Register(StringTable2.Lookup(-2077758018), CipherSuites.dwra);
        Register(StringTable2.Lookup(-2077758042), CipherSuites.dwrb);
        // CipherSuites.dwrc to dwrf are registered under two runs of four names each. They are not
        // parameterless and have no stored parameters, so Create attaches
        // EmptyBufferFactory.Instance.
        Register(StringTable2.Lookup(-2077755898), CipherSuites.dwrc);
        Register(StringTable2.Lookup(-2077755864), CipherSuites.dwrd);
        Register(StringTable2.Lookup(-2077755822), CipherSuites.dwre);
        Register(StringTable2.Lookup(-2077755836), CipherSuites.dwrf);
        Register(StringTable2.Lookup(-2077755514), CipherSuites.dwrc);
        Register(StringTable2.Lookup(-2077755482), CipherSuites.dwrd);
        Register(StringTable2.Lookup(-2077755450), CipherSuites.dwre);
        Register(StringTable2.Lookup(-2077755418), CipherSuites.dwrf);
        Register(StringTable2.Lookup(-2077758684), StyleIdentifiers.bocl);
        Register(StringTable2.Lookup(-2077758655), StyleIdentifiers.bocl);
        Register(StringTable2.Lookup(-2077758621), StyleIdentifiers.bocm);
        Register(StringTable2.Lookup(-2077758578), StyleIdentifiers.bocm);
        Register(StringTable2.Lookup(-2077758548), StyleIdentifiers.bocm);
        // Ten names alternate between the two ListTypes keys; both keys are in parameterlessKeys,
        // so all ten names yield bare chains.
        Register(StringTable2.Lookup(-2077795630), ListTypes.ewso);
        Register(StringTable2.Lookup(-2077795596), ListTypes.ewsp);
        Register(StringTable2.Lookup(-2077795058), ListTypes.ewso);
        Register(StringTable2.Lookup(-2077795038), ListTypes.ewsp);
        Register(StringTable2.Lookup(-2077758490), ListTypes.ewso);
        Register(StringTable2.Lookup(-2077758903), ListTypes.ewsp);
        Register(StringTable2.Lookup(-2077795002), ListTypes.ewso);
        Register(StringTable2.Lookup(-2077794927), ListTypes.ewsp);
        Register(StringTable2.Lookup(-2077758516), ListTypes.ewso);
        Register(StringTable2.Lookup(-2077758921), ListTypes.ewsp);
        Register(StringTable2.Lookup(-2077794900), KeyPaths.esps);
        Register(StringTable2.Lookup(-2077794860), KeyPaths.espt);
        Register(StringTable2.Lookup(-2077794830), KeyPaths.espu);
        Register(StringTable2.Lookup(-2077795304), KeyPaths.SubKeyCBD);
        Register(StringTable2.Lookup(-2077795322), KeyPaths.espw);
        // KeySource.dvju to dvkg are each registered twice, under two runs of eight names, and
        // KeySource.dvlb under two names.
        Register(StringTable2.Lookup(-2077795284), KeySource.dvjs);
        Register(StringTable2.Lookup(-2077795249), KeySource.dvjr);
        Register(StringTable2.Lookup(-2077795212), ExtendedTypes.efyh);
        Register(StringTable2.Lookup(-2077795182), ExtendedTypes.efyi);
        Register(StringTable2.Lookup(-2077795138), ExtendedTypes.efyj);
        Register(StringTable2.Lookup(-2077795110), ExtendedTypes.efyk);
        Register(StringTable2.Lookup(-2077795130), ExtendedTypes.efyl);
        Register(StringTable2.Lookup(-2077795102), ExtendedTypes.efym);
        Register(StringTable2.Lookup(-2077758002), ExtendedTypes.efyn);
        Register(StringTable2.Lookup(-2077757976), ExtendedTypes.efyo);
        Register(StringTable2.Lookup(-2077758454), ExtendedTypes.efyp);
        Register(StringTable2.Lookup(-2077758412), ExtendedTypes.efyq);
        // DateTypes.aibp and aibq each have two names, aibr and aibs one each; all four keys are
        // parameterless.
        Register(StringTable2.Lookup(-2077758822), DateTypes.aibp);
        Register(StringTable2.Lookup(-2077758847), DateTypes.aibq);
        Register(StringTable2.Lookup(-2077758808), DateTypes.aibp);
        Register(StringTable2.Lookup(-2077758773), DateTypes.aibq);
        Register(StringTable2.Lookup(-2077758730), DateTypes.aibr);
        Register(StringTable2.Lookup(-2077758178), DateTypes.aibs);
        Register(StringTable2.Lookup(-2077758378), TextTypes.equb);
        Register(StringTable2.Lookup(-2077758342), TextTypes.eqtz);
        Register(StringTable2.Lookup(-2077794557), KeySource.dvju);
        Register(StringTable2.Lookup(-2077794506), KeySource.dvjv);
        Register(StringTable2.Lookup(-2077794471), KeySource.dvjw);
        Register(StringTable2.Lookup(-2077794494), KeySource.dvjx);
        Register(StringTable2.Lookup(-2077794453), KeySource.dvkd);
        Register(StringTable2.Lookup(-2077794404), KeySource.dvke);
        Register(StringTable2.Lookup(-2077794427), KeySource.dvkf);
        Register(StringTable2.Lookup(-2077794388), KeySource.dvkg);
        Register(StringTable2.Lookup(-2077794357), KeySource.dvju);
        Register(StringTable2.Lookup(-2077794313), KeySource.dvjv);
        Register(StringTable2.Lookup(-2077794797), KeySource.dvjw);
        Register(StringTable2.Lookup(-2077794765), KeySource.dvjx);
        Register(StringTable2.Lookup(-2077794733), KeySource.dvkd);
        Register(StringTable2.Lookup(-2077794691), KeySource.dvke);
        Register(StringTable2.Lookup(-2077794657), KeySource.dvkf);
        Register(StringTable2.Lookup(-2077794627), KeySource.dvkg);
        Register(StringTable2.Lookup(-2077794605), Algorithms.aghv);
        Register(StringTable2.Lookup(-2077794615), ods.dcrz);
        Register(StringTable2.Lookup(-2077794618), KeySource.dvjy);
        Register(StringTable2.Lookup(-2077794572), KeySource.dvjz);
        Register(StringTable2.Lookup(-2077798118), KeySource.dvka);
        Register(StringTable2.Lookup(-2077798130), KeySource.dvkb);
        Register(StringTable2.Lookup(-2077798094), ods.dcsa);
        Register(StringTable2.Lookup(-2077798099), KeySource.dvkh);
        Register(StringTable2.Lookup(-2077798063), KeySource.dvki);
        Register(StringTable2.Lookup(-2077798075), KeySource.dvkj);
        Register(StringTable2.Lookup(-2077798033), KeySource.dvkk);
        Register(StringTable2.Lookup(-2077797999), KeySource.dvlb);
        Register(StringTable2.Lookup(-2077798014), KeySource.dvlb);
        Register(StringTable2.Lookup(-2077797968), KeySource.dvnx);
        Register(StringTable2.Lookup(-2077797977), KeySource.dvny);
        Register(StringTable2.Lookup(-2077797930), KeySource.dvnz);
        Register(StringTable2.Lookup(-2077797947), KeySource.dvoa);
        Register(StringTable2.Lookup(-2077797912), KeySource.dvob);
        Register(StringTable2.Lookup(-2077798381), KeySource.dvoc);
        Register(StringTable2.Lookup(-2077798394), KeySource.dvnu);
        Register(StringTable2.Lookup(-2077798347), KeySource.dvnv);
        Register(StringTable2.Lookup(-2077798309), KeySource.dvnp);
        Register(StringTable2.Lookup(-2077798314), KeySource.dvnq);
        Register(StringTable2.Lookup(-2077798273), KeySource.dvns);
        Register(StringTable2.Lookup(-2077798298), KeySource.dvnr);
        // Keys listed here get a chain with no parameter node from Create. Some, such as
        // BoolKinds.euyb or KeySource.dvlc, have no name registered above, so they affect Create
        // only if some name maps to them. HashSet.Add ignores a repeated key.
        parameterlessKeys.Add(ArrayKind.dcev);
        parameterlessKeys.Add(CipherSuites.dwqq);
        parameterlessKeys.Add(CipherSuites.dwqr);
        parameterlessKeys.Add(CipherSuites.dwqs);
        parameterlessKeys.Add(CipherSuites.dwqt);
        parameterlessKeys.Add(CipherSuites.dwqu);
        parameterlessKeys.Add(CipherSuites.dwqv);
        parameterlessKeys.Add(CipherSuites.dwqw);
        parameterlessKeys.Add(CipherSuites.dwqx);
        parameterlessKeys.Add(ArrayKind.dcdi);
        parameterlessKeys.Add(BoolKinds.euyb);
        parameterlessKeys.Add(ArrayKind.dcdm);
        parameterlessKeys.Add(ArrayKind.dcdn);
        parameterlessKeys.Add(ArrayKind.dcdo);
        parameterlessKeys.Add(ArrayKind.dcdp);
        parameterlessKeys.Add(CipherSuites.dwqy);
        parameterlessKeys.Add(CipherSuites.dwqz);
        parameterlessKeys.Add(CipherSuites.dwra);
        parameterlessKeys.Add(CipherSuites.dwrb);
        parameterlessKeys.Add(ExtendedTypes.efyi);
        parameterlessKeys.Add(ExtendedTypes.efyj);
        parameterlessKeys.Add(ExtendedTypes.efyk);
        parameterlessKeys.Add(ExtendedTypes.efyl);
        parameterlessKeys.Add(ExtendedTypes.efyn);
        parameterlessKeys.Add(ExtendedTypes.efyo);
        parameterlessKeys.Add(ExtendedTypes.efyp);
        parameterlessKeys.Add(ExtendedTypes.efyq);
        parameterlessKeys.Add(StyleIdentifiers.bocl);
        parameterlessKeys.Add(StyleIdentifiers.bocm);
        parameterlessKeys.Add(ListTypes.ewso);
        parameterlessKeys.Add(ListTypes.ewsp);
        parameterlessKeys.Add(KeySource.dvjr);
        parameterlessKeys.Add(KeySource.dvjs);
        parameterlessKeys.Add(KeySource.dvlb);
        parameterlessKeys.Add(KeySource.dvlc);
        parameterlessKeys.Add(KeySource.dvld);
        parameterlessKeys.Add(KeySource.dvle);
        parameterlessKeys.Add(KeySource.dvlf);
        parameterlessKeys.Add(KeySource.dvlg);
        parameterlessKeys.Add(KeySource.dvlh);
        parameterlessKeys.Add(KeySource.dvli);
        parameterlessKeys.Add(KeySource.dvlj);
        parameterlessKeys.Add(KeySource.dvlk);
        parameterlessKeys.Add(KeySource.dvll);
        parameterlessKeys.Add(KeySource.dvlm);
        parameterlessKeys.Add(KeySource.dvln);
        parameterlessKeys.Add(KeySource.dvlo);
        parameterlessKeys.Add(KeySource.dvlp);
        parameterlessKeys.Add(KeySource.dvlq);
        parameterlessKeys.Add(KeySource.dvlr);
        parameterlessKeys.Add(KeySource.dvls);
        parameterlessKeys.Add(KeySource.dvlt);
        parameterlessKeys.Add(KeySource.dvnw);
        parameterlessKeys.Add(KeySource.dvnx);
        parameterlessKeys.Add(KeySource.dvny);
        parameterlessKeys.Add(KeySource.dvnz);
        parameterlessKeys.Add(KeySource.dvoa);
        parameterlessKeys.Add(KeySource.dvob);
        parameterlessKeys.Add(KeySource.dvoc);
        parameterlessKeys.Add(KeySource.dvnt);
        parameterlessKeys.Add(KeySource.dvnu);
        parameterlessKeys.Add(KeySource.dvnv);
        parameterlessKeys.Add(KeySource.dvnp);
        parameterlessKeys.Add(KeySource.dvnq);
        parameterlessKeys.Add(KeySource.dvns);
        parameterlessKeys.Add(KeySource.dvnr);
        parameterlessKeys.Add(KeySource.dvju);
        parameterlessKeys.Add(KeySource.dvjv);
        parameterlessKeys.Add(KeySource.dvjw);
        parameterlessKeys.Add(KeySource.dvjx);
        parameterlessKeys.Add(KeySource.dvkd);
        parameterlessKeys.Add(KeySource.dvke);
        parameterlessKeys.Add(KeySource.dvkf);
        parameterlessKeys.Add(KeySource.dvkg);
        parameterlessKeys.Add(KeySource.dvjy);
        parameterlessKeys.Add(KeySource.dvjz);
        parameterlessKeys.Add(KeySource.dvka);
        parameterlessKeys.Add(KeySource.dvkb);
        parameterlessKeys.Add(KeySource.dvkh);
        parameterlessKeys.Add(KeySource.dvki);
        parameterlessKeys.Add(KeySource.dvkj);
        parameterlessKeys.Add(KeySource.dvkk);
        parameterlessKeys.Add(ods.dcrz);
        parameterlessKeys.Add(ods.dcsa);
        parameterlessKeys.Add(KeySource.dvkz);
        parameterlessKeys.Add(KeySource.dvla);
        parameterlessKeys.Add(TextTypes.equb);
        parameterlessKeys.Add(TextTypes.eqtz);
        parameterlessKeys.Add(DateTypes.aibp);
        parameterlessKeys.Add(DateTypes.aibq);
        parameterlessKeys.Add(DateTypes.aibr);
        parameterlessKeys.Add(DateTypes.aibs);
        // Every key in this set also receives a relation below; for example, Algorithms.agfe
        // relates to CipherSuites.dwot.
        secondaryKeys.Add(Algorithms.agev);
        secondaryKeys.Add(Algorithms.agfe);
        secondaryKeys.Add(Algorithms.agfb);
        secondaryKeys.Add(Algorithms.agfc);
        secondaryKeys.Add(Algorithms.agfd);
        secondaryKeys.Add(Algorithms.agff);
        secondaryKeys.Add(Algorithms.agfg);
        secondaryKeys.Add(ArrayTypes.aeom);
        secondaryKeys.Add(ArrayTypes.aeol);
        secondaryKeys.Add(ArrayTypes.aeon);
        secondaryKeys.Add(CipherSuites.dwrc);
        secondaryKeys.Add(CipherSuites.dwrd);
        secondaryKeys.Add(CipherSuites.dwre);
        secondaryKeys.Add(CipherSuites.dwrf);
        // Each pair below builds a chain from a base key with an empty parameter buffer, wraps it
        // with CreateParameters at a given size, and stores the result under one of the
        // Algorithms.agfa names. Sizes run 20, 28, 32, 48, 64 for the first five and 28, 32, 48,
        // 64 for the last four.
        CertificateChain chain20 = new CertificateChain(BoolKinds.euya, (NodeBase2)EmptyBufferFactory.Instance);
        AddParameters(StringTable2.Lookup(-2077755794), (NodeBase2)CreateParameters(chain20, 20));
        // Base keys dwot, dwoq, dwor and dwos pair with sizes 28, 32, 48 and 64. They are the
        // targets that Algorithms.agfe, agfb, agfc and agfd relate to below.
        CertificateChain chain28 = new CertificateChain(CipherSuites.dwot, (NodeBase2)EmptyBufferFactory.Instance);
        AddParameters(StringTable2.Lookup(-2077755755), (NodeBase2)CreateParameters(chain28, 28));
        CertificateChain chain32 = new CertificateChain(CipherSuites.dwoq, (NodeBase2)EmptyBufferFactory.Instance);
        AddParameters(StringTable2.Lookup(-2077755726), (NodeBase2)CreateParameters(chain32, 32));
        CertificateChain chain48 = new CertificateChain(CipherSuites.dwor, (NodeBase2)EmptyBufferFactory.Instance);
        AddParameters(StringTable2.Lookup(-2077755681), (NodeBase2)CreateParameters(chain48, 48));
        CertificateChain chain64 = new CertificateChain(CipherSuites.dwos, (NodeBase2)EmptyBufferFactory.Instance);
        AddParameters(StringTable2.Lookup(-2077755708), (NodeBase2)CreateParameters(chain64, 64));
        // The second series uses CipherSuites.dwow to dwoz with sizes 28 to 64; those keys are the
        // relation targets of CipherSuites.dwrc to dwrf.
        CertificateChain otherChain28 = new CertificateChain(CipherSuites.dwow, (NodeBase2)EmptyBufferFactory.Instance);
        AddParameters(StringTable2.Lookup(-2077795751), (NodeBase2)CreateParameters(otherChain28, 28));
        CertificateChain otherChain32 = new CertificateChain(CipherSuites.dwox, (NodeBase2)EmptyBufferFactory.Instance);
        AddParameters(StringTable2.Lookup(-2077795772), (NodeBase2)CreateParameters(otherChain32, 32));
        CertificateChain otherChain48 = new CertificateChain(CipherSuites.dwoy, (NodeBase2)EmptyBufferFactory.Instance);
        AddParameters(StringTable2.Lookup(-2077795737), (NodeBase2)CreateParameters(otherChain48, 48));
        CertificateChain otherChain64 = new CertificateChain(CipherSuites.dwoz, (NodeBase2)EmptyBufferFactory.Instance);
        AddParameters(StringTable2.Lookup(-2077795710), (NodeBase2)CreateParameters(otherChain64, 64));
        // Relations do not depend on the parameter nodes added just above. AddRelation throws if a
        // source key already has a target, so each source key appears only once in this list.
        AddRelation(Algorithms.agfe, CipherSuites.dwot);
        AddRelation(Algorithms.agfb, CipherSuites.dwoq);
        AddRelation(Algorithms.agfc, CipherSuites.dwor);
        AddRelation(Algorithms.agfd, CipherSuites.dwos);
        AddRelation(Algorithms.agff, CipherSuites.dwou);
        AddRelation(Algorithms.agfg, CipherSuites.dwov);
        AddRelation(CipherSuites.dwrc, CipherSuites.dwow);
        AddRelation(CipherSuites.dwrd, CipherSuites.dwox);
        AddRelation(CipherSuites.dwre, CipherSuites.dwoy);
        AddRelation(CipherSuites.dwrf, CipherSuites.dwoz);
        AddRelation(Algorithms.ages, Algorithms.agfy);
        AddRelation(Algorithms.aget, Algorithms.agfz);
        AddRelation(Algorithms.ageu, Algorithms.agga);
        AddRelation(Algorithms.agev, BoolKinds.euya);
        AddRelation(ArrayTypes.aeom, ArrayTypes.aeoh);
        AddRelation(ArrayTypes.aeol, ArrayTypes.aeog);
        AddRelation(ArrayTypes.aeon, ArrayTypes.aeoi);
        AddRelation(StyleIdentifiers.bocl, StyleIdentifiers.boby);
        AddRelation(StyleIdentifiers.bocm, StyleIdentifiers.boby);
        AddRelation(ListTypes.ewso, ListTypes.ewsi);
        AddRelation(ListTypes.ewsp, ListTypes.ewsj);
        AddRelation(ArrayKind.dcev, BoolKinds.euya);
        AddRelation(BoolKinds.euyb, BoolKinds.euya);
        AddRelation(CipherSuites.dwqq, CipherSuites.dwot);
        AddRelation(CipherSuites.dwqr, CipherSuites.dwoq);
        AddRelation(CipherSuites.dwqs, CipherSuites.dwor);
        AddRelation(CipherSuites.dwqt, CipherSuites.dwos);
        AddRelation(CipherSuites.dwqu, CipherSuites.dwow);
        AddRelation(CipherSuites.dwqv, CipherSuites.dwox);
        AddRelation(CipherSuites.dwqw, CipherSuites.dwoy);
        AddRelation(CipherSuites.dwqx, CipherSuites.dwoz);
        AddRelation(ArrayKind.dcdi, BoolKinds.euya);
        AddRelation(ArrayKind.dcdm, CipherSuites.dwot);
        AddRelation(ArrayKind.dcdn, CipherSuites.dwoq);
        AddRelation(ArrayKind.dcdo, CipherSuites.dwor);
        AddRelation(ArrayKind.dcdp, CipherSuites.dwos);
        AddRelation(CipherSuites.dwqy, CipherSuites.dwow);
        AddRelation(CipherSuites.dwqz, CipherSuites.dwox);
        AddRelation(CipherSuites.dwra, CipherSuites.dwoy);
        AddRelation(CipherSuites.dwrb, CipherSuites.dwoz);
        // The KeySource keys relate in groups of four: two to CipherSuites.dwoq, then two to
        // CipherSuites.dwpb.
        AddRelation(KeySource.dvlc, CipherSuites.dwoq);
        AddRelation(KeySource.dvld, CipherSuites.dwoq);
        AddRelation(KeySource.dvle, CipherSuites.dwpb);
        AddRelation(KeySource.dvlf, CipherSuites.dwpb);
        AddRelation(KeySource.dvli, CipherSuites.dwoq);
        AddRelation(KeySource.dvlj, CipherSuites.dwoq);
        AddRelation(KeySource.dvlk, CipherSuites.dwpb);
        AddRelation(KeySource.dvll, CipherSuites.dwpb);
        AddRelation(KeySource.dvlo, CipherSuites.dwoq);
        AddRelation(KeySource.dvlp, CipherSuites.dwoq);
        AddRelation(KeySource.dvlq, CipherSuites.dwpb);
        AddRelation(KeySource.dvlr, CipherSuites.dwpb);
        AddRelation(KeySource.dvlu, CipherSuites.dwoq);
        AddRelation(KeySource.dvlv, CipherSuites.dwoq);
        AddRelation(KeySource.dvlw, CipherSuites.dwpb);
        AddRelation(KeySource.dvlx, CipherSuites.dwpb);
        AddRelation(KeySource.dvma, CipherSuites.dwoq);
        AddRelation(KeySource.dvmb, CipherSuites.dwoq);
        AddRelation(KeySource.dvmc, CipherSuites.dwpb);
        AddRelation(KeySource.dvmd, CipherSuites.dwpb);
        AddRelation(KeySource.dvmg, CipherSuites.dwoq);
        AddRelation(KeySource.dvmh, CipherSuites.dwoq);
        AddRelation(KeySource.dvmi, CipherSuites.dwpb);
        AddRelation(KeySource.dvmj, CipherSuites.dwpb);
        AddRelation(TextTypes.equb, CipherSuites.dwoq);
        AddRelation(TextTypes.eqtz, TextTypes.eqtx);
        // The DateTypes keys alternate between CipherSuites.dwpa and dwpb.
        AddRelation(DateTypes.aibp, CipherSuites.dwpa);
        AddRelation(DateTypes.aibq, CipherSuites.dwpb);
        AddRelation(DateTypes.aibr, CipherSuites.dwpa);
        AddRelation(DateTypes.aibs, CipherSuites.dwpb);
        // These go through the checked overload with no related key and the parameterless flag
        // set, so Create returns a bare chain for both names.
        Register(StringTable2.Lookup(-2077969233), NamedStyles.QuaternaryStyle, (ResourceKey2)null, true);
        Register(StringTable2.Lookup(-2077758359), NamedStyles.aitr, (ResourceKey2)null, true);
        // Each CacheEntryData in dcle supplies a name, a key and a related key that is recorded
        // only when not null. A name already used above, or a key already holding a relation,
        // makes an Add throw and fails type initialization.
        foreach (CacheEntryData entry in CacheEntryData.dcle.Values)
        {
            Register(entry.dcll(), entry.dclm(), entry.dcln(), true);
        }
        // The same registration is applied to each CipherSource in eytv. These run last, so their
        // names must differ, ignoring case, from every name added earlier.
        foreach (CipherSource source in CipherSource.eytv.Values)
        {
            Register(source.eyuc(), source.eyud(), source.eyue(), true);
        }
    }

    /// <summary>
    /// Empty: all state is static, so every instance, Instance included, reads the same tables.
    /// </summary>
    protected EntryRegistry()
    {
    }

    /// <summary>
    /// Plain registration without checks. Dictionary.Add throws ArgumentNullException for a null
    /// name and ArgumentException for a name already present under the case-insensitive comparer.
    /// </summary>
    private static void Register(string name, ResourceKey2 key)
    {
        keysByName.Add(name, key);
    }

    /// <summary>
    /// Checked registration used for the flagged entries. Name and key are validated before
    /// anything is written, so a null argument leaves all collections untouched. It then registers
    /// the name and optionally records the relation and the parameterless flag.
    /// </summary>
    private static void Register(string name, ResourceKey2 key, ResourceKey2 relatedKey, bool parameterless)
    {
        if (name == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077798259));
        }

        if (key == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077798214));
        }

        Register(name, key);
        // A null related key is allowed and records no relation.
        if (relatedKey != null)
        {
            AddRelation(key, relatedKey);
        }

        if (parameterless)
        {
            parameterlessKeys.Add(key);
        }
    }

    /// <summary>
    /// Records one relation; it throws ArgumentException when the source key already has one, while
    /// a target may be shared by any number of sources.
    /// </summary>
    private static void AddRelation(ResourceKey2 key, ResourceKey2 relatedKey)
    {
        relatedKeys.Add(key, relatedKey);
    }

    /// <summary>
    /// A null node is rejected with ArgumentException before the dictionary is touched; a repeated
    /// name throws from Dictionary.Add.
    /// </summary>
    private static void AddParameters(string name, NodeBase2 parameters)
    {
        if (parameters == null)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077798217), StringTable2.Lookup(-2077798204));
        }

        parametersByName.Add(name, parameters);
    }

    /// <summary>
    /// Builds an ArgumentAccessor from four parts: the given chain, a second chain keyed
    /// Algorithms.agey that carries the first chain as its parameters, a HeaderBlock of the given
    /// size, and HeaderBlock.ewhc. For example, chain28 with 28 yields an accessor whose header
    /// block has size 28.
    /// </summary>
    private static ArgumentAccessor CreateParameters(CertificateChain chain, int size)
    {
        return new ArgumentAccessor(chain, new CertificateChain(Algorithms.agey, (NodeBase2)chain), new HeaderBlock(size), HeaderBlock.ewhc);
    }

    /// <summary>
    /// Resolves a name in three steps. A name registered to ArrayKind.dcev hits the parameterless
    /// set and returns new CertificateChain(dcev). One registered to Algorithms.ages finds no
    /// stored parameters and gets EmptyBufferFactory.Instance. The first Algorithms.agfa name gets
    /// its size-20 accessor.
    /// </summary>
    public CertificateChain Create(string name)
    {
        ResourceKey2 key;
        // An unknown name throws ArgumentException with the name appended to the message; a null
        // name throws ArgumentNullException from TryGetValue.
        if (!keysByName.TryGetValue(name, out key))
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077798159) + name, StringTable2.Lookup(-2077797614));
        }

        // The parameterless check comes first, so a key in this set never receives per-name
        // parameters, even if some were stored.
        if (parameterlessKeys.Contains(key))
        {
            return new CertificateChain(key);
        }

        NodeBase2 parameters;
        // Parameters are looked up by the caller's name, not by the key; this is how the nine
        // names sharing Algorithms.agfa get distinct nodes.
        if (!parametersByName.TryGetValue(name, out parameters))
        {
            parameters = EmptyBufferFactory.Instance;
        }

        return new CertificateChain(key, parameters);
    }
}
