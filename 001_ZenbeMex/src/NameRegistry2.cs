/*
 * Resolves names and aliases, ignoring case, to canonical names and builds objects from them. The
 * static constructor fills three dictionaries: one from names and aliases to canonical generator
 * names, one for alternate names, and one from canonical names to integer codes. CreateFromName
 * and GetCodeFromName resolve a name with ResolveName, find its code with FindCode and throw
 * RenderException2 when either step fails; CreateFromName then picks a generator class.
 * CreateAlternateFromName resolves with ResolveAlternateName and walks a fixed chain of
 * comparisons to pick a value-holder class, throwing when none matches.
 */
using System;
using System.Collections.Generic;

internal static partial class NameRegistry2
{
    /// <summary>
    /// Maps every registered name and alias to its canonical name, ignoring case; RegisterName and
    /// RegisterPrefixedName fill it.
    /// </summary>
    private static readonly IDictionary<string, string> nameMap = new Dictionary<string, string>(
        StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Holds the same kind of mapping for CreateAlternateFromName; only RegisterAlternateName fills
    /// it.
    /// </summary>
    private static readonly IDictionary<string, string> alternateNameMap = new Dictionary<string, string>(
        StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Maps canonical names to the int code handed to key generators; only RegisterCode fills it.
    /// </summary>
    private static readonly IDictionary<string, int> codeMap = new Dictionary<string, int>(
        StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Runs once before the class is first used, filling the name and alias tables before the
    /// codes. An exception thrown here, such as from a duplicate code entry or a null alias,
    /// surfaces as a TypeInitializationException on every later use of the class.
    /// </summary>
    static NameRegistry2()
    {
        // Each call makes its first string canonical and points that string and every listed alias
        // at it; here the only alias is one string.
        RegisterName(StringTable2.Lookup(-2076846778), new object[1]
        {
            StringTable2.Lookup(
                -2077968729)
        });

        // Three parallel entries each take one lookup key and eight cipher-suite constants as
        // aliases, nine in all, keyed by their ToString text.
        RegisterName(StringTable2.Lookup(-2077796285), new object[9]
        {
            LookupKeys.PrimaryKey, CipherSuites.GroupBSuiteB, CipherSuites.GroupBSuiteG, CipherSuites.GroupBSuiteD, CipherSuites.GroupBSuiteA, CipherSuites.GroupBSuiteF, CipherSuites.GroupBSuiteC, CipherSuites.GroupBSuiteE,
            CipherSuites.GroupBSuiteH
        });

        RegisterName(StringTable2.Lookup(-2077796226), new object[9]
        {
            LookupKeys.SecondaryKey, CipherSuites.GroupCSuiteB, CipherSuites.GroupCSuiteG, CipherSuites.GroupCSuiteD, CipherSuites.GroupCSuiteA, CipherSuites.GroupCSuiteF, CipherSuites.GroupCSuiteC, CipherSuites.GroupCSuiteE,
            CipherSuites.GroupCSuiteH
        });

        RegisterName(StringTable2.Lookup(-2077796247), new object[9]
        {
            LookupKeys.TertiaryKey, CipherSuites.GroupDSuiteB, CipherSuites.GroupDSuiteG, CipherSuites.GroupDSuiteD, CipherSuites.GroupDSuiteA, CipherSuites.GroupDSuiteF, CipherSuites.GroupDSuiteC, CipherSuites.GroupDSuiteE,
            CipherSuites.GroupDSuiteH
        });

        // Aliases of mixed types are allowed because each one is stored by its ToString text; here
        // they are a string and a property key.
        RegisterName(StringTable2.Lookup(-2077796270), new object[2]
        {
            StringTable2.Lookup(-2077803488),
            PropertyKeys.LayoutSectionEnd
        });

        RegisterName(StringTable2.Lookup(-2077992507), new object[1]
        {
            StringTable2.Lookup(
                -2077968687)
        });

        // An empty alias array registers only the canonical name itself.
        RegisterName(StringTable2.Lookup(-2078001956), Array.Empty<object>());

        // Three parallel style entries, each with ten style constants as aliases.
        RegisterName(StringTable2.Lookup(-2077805798), new object[10]
        {
            StyleCatalog.GroupBStyleB, StyleCatalog.GroupDStyleA, StyleCatalog.GroupBStyleC, StyleCatalog.GroupBStyleE, StyleCatalog.GroupBStyleA, StyleCatalog.GroupCStyleG, StyleCatalog.GroupDStyleD,
            StyleCatalog.GroupDStyleG, StyleCatalog.GroupCStyleD, StyleCatalog.GroupBStyleD
        });

        RegisterName(StringTable2.Lookup(-2077805804), new object[10]
        {
            StyleCatalog.GroupBStyleG, StyleCatalog.GroupDStyleB, StyleCatalog.GroupBStyleH, StyleCatalog.GroupBStyleJ, StyleCatalog.GroupBStyleF, StyleCatalog.GroupCStyleH, StyleCatalog.GroupDStyleE,
            StyleCatalog.GroupDStyleH, StyleCatalog.GroupCStyleE, StyleCatalog.GroupBStyleI
        });

        RegisterName(StringTable2.Lookup(-2077805818), new object[10]
        {
            StyleCatalog.GroupBStyleL, StyleCatalog.GroupDStyleC, StyleCatalog.GroupBStyleM, StyleCatalog.GroupBStyleO, StyleCatalog.GroupBStyleK, StyleCatalog.GroupCStyleI, StyleCatalog.GroupDStyleF,
            StyleCatalog.GroupDStyleI, StyleCatalog.GroupCStyleF, StyleCatalog.GroupBStyleN
        });

        // Three pairs of well-known names, each pair sharing one canonical name.
        RegisterName(StringTable2.Lookup(-2077805776), new object[2]
        {
            WellKnownNames.FirstName,
            WellKnownNames.FourthName
        });

        RegisterName(StringTable2.Lookup(-2077805786), new object[2]
        {
            WellKnownNames.SecondName,
            WellKnownNames.FifthName
        });

        RegisterName(StringTable2.Lookup(-2077805740), new object[2]
        {
            WellKnownNames.ThirdName,
            WellKnownNames.SixthName
        });

        // This canonical name is in the code-128 list, so a name that resolves here gets code 128.
        RegisterName(StringTable2.Lookup(-2077968406), new object[1] { PropertyKeys.StatisticsWords });

        RegisterName(StringTable2.Lookup(-2078004759), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077805702), Array.Empty<object>());

        // Two looked-up strings and an algorithm constant all point at this canonical name.
        RegisterName(StringTable2.Lookup(-2077803421), new object[3]
        {
            StringTable2.Lookup(-2077803406),
            StringTable2.Lookup(-2077803374),
            Algorithms.AlgorithmN
        });

        // CreateFromName turns this canonical name into a SmallKeyGenerator; it is registered
        // below with code 64.
        RegisterName(
            StringTable2.Lookup(-2076455742),
            new object[4] { BoolKinds.KindB, BoolKinds.KindD, BoolKinds.KindA, BoolKinds.KindC });

        // Together with the algorithm pair registered next, this name leads CreateFromName to an
        // ExtendedKeyGenerator.
        RegisterName(StringTable2.Lookup(-2077968446), new object[3]
        {
            StringTable2.Lookup(-2077805707),
            StringTable2.Lookup(-2077784004),
            BoolKinds.KindE
        });

        RegisterName(StringTable2.Lookup(-2077796252), new object[2]
        {
            Algorithms.AlgorithmB,
            Algorithms.AlgorithmL
        });

        // Two looked-up strings and a style identifier map to this name, which has code 256.
        RegisterName(StringTable2.Lookup(-2077803096), new object[3]
        {
            StringTable2.Lookup(-2077803085),
            StringTable2.Lookup(-2077803048),
            StyleIdentifiers.IdentifierA
        });

        RegisterName(StringTable2.Lookup(-2077805724), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077805680), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077968387), new object[1] { PropertyKeys.Security });

        RegisterName(StringTable2.Lookup(-2077805684), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2076455688), new object[2]
        {
            Algorithms.AlgorithmC,
            Algorithms.AlgorithmM
        });

        RegisterName(
            StringTable2.Lookup(-2076455041),
            new object[2] { StringTable2.Lookup(-2077804284), Algorithms.AlgorithmD });

        RegisterName(StringTable2.Lookup(-2077803026), new object[1]
        {
            StringTable2.Lookup(
                -2078005402)
        });

        // Every name registered from here up to the prefixed entries also appears in a
        // RegisterCode list, so each has a code.
        RegisterName(StringTable2.Lookup(-2078005343), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2078005268), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077805634), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077805649), Array.Empty<object>());

        // The two registry keys are listed B before A; order does not matter, since each alias
        // just points at the same name.
        RegisterName(
            StringTable2.Lookup(-2077992504),
            new object[2] { KeyRegistry.KeyB, KeyRegistry.KeyA });

        RegisterName(StringTable2.Lookup(-2077805607), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077762307), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077763003), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077762038), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077805621), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077805569), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077805597), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077806058), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077806080), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077765152), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077765458), Array.Empty<object>());

        RegisterName(StringTable2.Lookup(-2077764860), Array.Empty<object>());

        // A prefixed entry stores the first prefix plus the base as the canonical name and maps
        // two other prefixed spellings and any aliases onto it; the method does not add the bare
        // base as a key.
        RegisterPrefixedName(StringTable2.Lookup(-2076897823), Array.Empty<object>());

        RegisterPrefixedName(StringTable2.Lookup(-2076676784), Array.Empty<object>());

        // Object identifiers can be aliases too, stored by their ToString text.
        RegisterPrefixedName(StringTable2.Lookup(-2076898273), new object[1]
        {
            OidRegistry.RootChildEChildAChildAChildAChildA
        });

        RegisterPrefixedName(StringTable2.Lookup(-2076897897), new object[2]
        {
            Algorithms.AlgorithmE,
            OidRegistry.RootChildEChildAChildAChildB
        });

        RegisterPrefixedName(StringTable2.Lookup(-2076897908), new object[1]
        {
            Algorithms.AlgorithmF
        });

        RegisterPrefixedName(StringTable2.Lookup(-2076897857), new object[1]
        {
            Algorithms.AlgorithmG
        });

        RegisterPrefixedName(StringTable2.Lookup(-2076897878), new object[1]
        {
            Algorithms.AlgorithmH
        });

        RegisterPrefixedName(StringTable2.Lookup(-2076897883), new object[1]
        {
            Algorithms.AlgorithmI
        });

        RegisterPrefixedName(StringTable2.Lookup(-2077795568), new object[1]
        {
            Algorithms.AlgorithmJ
        });

        // A prefixed name without aliases answers only to its three prefixed spellings.
        RegisterPrefixedName(StringTable2.Lookup(-2077796127), Array.Empty<object>());

        RegisterPrefixedName(StringTable2.Lookup(-2077795530), new object[1]
        {
            Algorithms.AlgorithmK
        });

        RegisterPrefixedName(StringTable2.Lookup(-2077795577), Array.Empty<object>());

        RegisterPrefixedName(StringTable2.Lookup(-2077802785), Array.Empty<object>());

        RegisterPrefixedName(StringTable2.Lookup(-2077802754), Array.Empty<object>());

        RegisterPrefixedName(StringTable2.Lookup(-2077806307), Array.Empty<object>());

        RegisterPrefixedName(StringTable2.Lookup(-2077806276), Array.Empty<object>());

        RegisterPrefixedName(StringTable2.Lookup(-2077806253), Array.Empty<object>());

        // Four entries each add one cipher-suite constant as the alias of a prefixed name.
        RegisterPrefixedName(StringTable2.Lookup(-2077973387), new object[1]
        {
            CipherSuites.GroupASuiteA
        });

        RegisterPrefixedName(StringTable2.Lookup(-2077973402), new object[1]
        {
            CipherSuites.GroupASuiteB
        });

        RegisterPrefixedName(StringTable2.Lookup(-2077973353), new object[1]
        {
            CipherSuites.GroupASuiteC
        });

        RegisterPrefixedName(StringTable2.Lookup(-2077973376), new object[1]
        {
            CipherSuites.GroupASuiteD
        });

        RegisterPrefixedName(StringTable2.Lookup(-2077972720), Array.Empty<object>());

        RegisterPrefixedName(StringTable2.Lookup(-2077982031), new object[1]
        {
            OidRegistry.RootChildEChildAChildAChildD
        });

        RegisterPrefixedName(StringTable2.Lookup(-2077806030), new object[1]
        {
            OidRegistry.RootChildEChildAChildAChildC
        });

        RegisterPrefixedName(StringTable2.Lookup(-2077972624), new object[1]
        {
            ListTypes.TypeA
        });

        RegisterPrefixedName(StringTable2.Lookup(-2077972602), new object[1]
        {
            ListTypes.TypeB
        });

        // Alternate names live in their own map, so the same text can mean different things to
        // CreateFromName and CreateAlternateFromName.
        RegisterAlternateName(StringTable2.Lookup(-2077817477), new object[1]
        {
            StringTable2.Lookup(-2077817486)
        });

        RegisterAlternateName(StringTable2.Lookup(-2077968485), Array.Empty<object>());

        // Ten kind constants, two from ArrayKind and eight from StyleKinds, map to this name;
        // CreateAlternateFromName tests it with TypeNameFormatter2.Matches rather than plain
        // equality.
        RegisterAlternateName(StringTable2.Lookup(-2077763907), new object[10]
        {
            ArrayKind.KindA, StyleKinds.KindA, StyleKinds.KindB, StyleKinds.KindC, StyleKinds.KindD, ArrayKind.KindB,
            StyleKinds.KindE, StyleKinds.KindF, StyleKinds.KindG, StyleKinds.KindH
        });

        RegisterAlternateName(StringTable2.Lookup(-2077967013), new object[1]
        {
            StringTable2.Lookup(-2077803267)
        });

        RegisterAlternateName(StringTable2.Lookup(-2077760557), Array.Empty<object>());

        // Five kinds, one from ArrayKind and four from StyleKinds, map to another alternate name.
        RegisterAlternateName(StringTable2.Lookup(-2077760561), new object[5]
        {
            ArrayKind.KindC, StyleKinds.KindI, StyleKinds.KindJ, StyleKinds.KindK, StyleKinds.KindL
        });

        RegisterAlternateName(StringTable2.Lookup(-2077967635), Array.Empty<object>());

        RegisterAlternateName(
            StringTable2.Lookup(-2077972671),
            new object[2]
            {
                StringTable2.Lookup(-2077806034),
                StringTable2.Lookup(-2077805988)
            });

        RegisterAlternateName(StringTable2.Lookup(-2077806009), new object[1]
        {
            StringTable2.Lookup(-2077805975)
        });

        // Two strings and a named style share this alternate name, which CreateAlternateFromName
        // turns into a SourceFactory2.
        RegisterAlternateName(StringTable2.Lookup(-2077969233), new object[3]
        {
            StringTable2.Lookup(-2077782635),
            StringTable2.Lookup(-2077782984),
            NamedStyles.QuaternaryStyle
        });

        // One string and one named style map to the name that yields a CursorFactory.
        RegisterAlternateName(
            StringTable2.Lookup(-2077758359),
            new object[2]
            {
                StringTable2.Lookup(-2077782197),
                NamedStyles.QuinaryStyle
            });

        RegisterAlternateName(StringTable2.Lookup(-2077805924), Array.Empty<object>());

        RegisterAlternateName(
            StringTable2.Lookup(-2077972656),
            new object[2]
            {
                StringTable2.Lookup(-2077805938),
                StringTable2.Lookup(-2077805890)
            });

        RegisterAlternateName(StringTable2.Lookup(-2077805917), Array.Empty<object>());

        RegisterAlternateName(StringTable2.Lookup(-2077805858), Array.Empty<object>());

        // This name and the alias-free one registered next both produce a SharedValueHolder.
        RegisterAlternateName(
            StringTable2.Lookup(-2076537408),
            new object[1] { Algorithms.AlgorithmA });

        RegisterAlternateName(StringTable2.Lookup(-2077805879), Array.Empty<object>());

        RegisterAlternateName(StringTable2.Lookup(-2077805832), Array.Empty<object>());

        // The next two entries each map a single named style to the name that builds
        // SecondaryStyleHolder or TertiaryStyleHolder.
        RegisterAlternateName(StringTable2.Lookup(-2077818175), new object[1]
        {
            NamedStyles.SecondaryStyle
        });

        RegisterAlternateName(StringTable2.Lookup(-2077818116), new object[1]
        {
            NamedStyles.TertiaryStyle
        });

        // Every name in a list shares that list's code; the codes used here are all positive, so
        // none collides with the -1 that FindCode returns for a missing name.
        RegisterCode(
            64,
            new string[1]
            {
                StringTable2.Lookup(-2076455742)
            });

        RegisterCode(80, new string[1]
        {
            StringTable2.Lookup(-2077762307)
        });

        // The largest group: twenty-four names share code 128, among them a canonical name that
        // yields an ExtendedKeyGenerator.
        RegisterCode(
            128,
            new string[24]
            {
                StringTable2.Lookup(-2077796285),
                StringTable2.Lookup(-2077805798),
                StringTable2.Lookup(-2077796270),
                StringTable2.Lookup(-2077805776),
                StringTable2.Lookup(-2077968406),
                StringTable2.Lookup(-2077805702),
                StringTable2.Lookup(-2077968446),
                StringTable2.Lookup(-2077805724),
                StringTable2.Lookup(-2077805846),
                StringTable2.Lookup(-2077805852),
                StringTable2.Lookup(-2077805290),
                StringTable2.Lookup(-2077805312),
                StringTable2.Lookup(-2077968387),
                StringTable2.Lookup(-2077805684),
                StringTable2.Lookup(-2076455688),
                StringTable2.Lookup(-2076455041),
                StringTable2.Lookup(-2077803026),
                StringTable2.Lookup(-2077805649),
                StringTable2.Lookup(-2077992504),
                StringTable2.Lookup(-2077763003),
                StringTable2.Lookup(-2077762038),
                StringTable2.Lookup(-2077764860),
                StringTable2.Lookup(-2077765152),
                StringTable2.Lookup(-2077765458)
            });

        RegisterCode(
            160,
            new string[2]
            {
                StringTable2.Lookup(-2077805260),
                StringTable2.Lookup(-2077795470)
            });

        RegisterCode(
            192,
            new string[9]
            {
                StringTable2.Lookup(-2076846778),
                StringTable2.Lookup(-2077796226),
                StringTable2.Lookup(-2077805804),
                StringTable2.Lookup(-2077805786),
                StringTable2.Lookup(-2077796252),
                StringTable2.Lookup(-2077805224),
                StringTable2.Lookup(-2077805634),
                StringTable2.Lookup(-2077805607),
                StringTable2.Lookup(-2077806058)
            });

        RegisterCode(
            224,
            new string[5]
            {
                StringTable2.Lookup(-2077795331),
                StringTable2.Lookup(-2077805240),
                StringTable2.Lookup(-2077795485),
                StringTable2.Lookup(-2077805188),
                StringTable2.Lookup(-2077795417)
            });

        RegisterCode(
            256,
            new string[19]
            {
                StringTable2.Lookup(-2077796247),
                StringTable2.Lookup(-2078001956),
                StringTable2.Lookup(-2077805818),
                StringTable2.Lookup(-2077992507),
                StringTable2.Lookup(-2077805740),
                StringTable2.Lookup(-2078004759),
                StringTable2.Lookup(-2077803421),
                StringTable2.Lookup(-2077803096),
                StringTable2.Lookup(-2077805680),
                StringTable2.Lookup(-2077805209),
                StringTable2.Lookup(-2077795358),
                StringTable2.Lookup(-2077805181),
                StringTable2.Lookup(-2077795438),
                StringTable2.Lookup(-2077805129),
                StringTable2.Lookup(-2077795382),
                StringTable2.Lookup(-2078005343),
                StringTable2.Lookup(-2078005268),
                StringTable2.Lookup(-2077805621),
                StringTable2.Lookup(-2077806080)
            });

        RegisterCode(
            288,
            new string[1]
            {
                StringTable2.Lookup(-2077805094)
            });

        RegisterCode(
            384,
            new string[3]
            {
                StringTable2.Lookup(-2077795817),
                StringTable2.Lookup(-2077805106),
                StringTable2.Lookup(-2077795455)
            });

        RegisterCode(
            512,
            new string[5]
            {
                StringTable2.Lookup(-2077805070),
                StringTable2.Lookup(-2077795836),
                StringTable2.Lookup(-2077805538),
                StringTable2.Lookup(-2077795408),
                StringTable2.Lookup(-2077805569)
            });

        // The highest code, 1024, goes to one name only.
        RegisterCode(
            1024,
            new string[1]
            {
                StringTable2.Lookup(-2077805597)
            });
    }

    /// <summary>
    /// Add is used rather than the indexer, so a duplicate name, compared without case, throws
    /// ArgumentException instead of quietly taking a new code.
    /// </summary>
    private static void RegisterCode(int d, string[] e)
    {
        foreach (string @as in e)
        {
            codeMap.Add(@as, d);
        }
    }

    /// <summary>
    /// The indexer overwrites, so an alias registered again later points at the newest canonical
    /// name; a null alias throws when ToString is called.
    /// </summary>
    private static void RegisterName(string d, object[] e)
    {
        nameMap[d] = d;
        foreach (object @as in e)
        {
            nameMap[@as.ToString()] = d;
        }
    }

    private static void RegisterAlternateName(string d, object[] e)
    {
        alternateNameMap[d] = d;
        foreach (object @as in e)
        {
            alternateNameMap[@as.ToString()] = d;
        }
    }

    private static void RegisterPrefixedName(string d, object[] e)
    {
        // Example: for base B the canonical key is first-prefix+B, and second-prefix+B and
        // third-prefix+B both map to it.
        string x = StringTable2.Lookup(-2077805566) + d;
        nameMap[x] = x;
        nameMap[StringTable2.Lookup(-2077805505) + d] = x;
        nameMap[StringTable2.Lookup(-2077805525) + d] = x;
        foreach (object by in e)
        {
            nameMap[by.ToString()] = x;
        }
    }

    /// <summary>
    /// Takes the name from the descriptor and follows the same path as CreateFromName.
    /// </summary>
    public static KeyGeneratorBase CreateFromDescriptor(ResourceKey2 d)
    {
        return CreateFromName(d.GetName());
    }

    /// <summary>
    /// Resolves the name, looks up its code and picks the generator class by canonical name.
    /// Example: if ResolveName returns the name registered with code 64, the result is a
    /// SmallKeyGenerator built with 64.
    /// </summary>
    public static KeyGeneratorBase CreateFromName(string d)
    {
        string e = ResolveName(d);
        // An unknown name and a known name without a code raise RenderException2 with different
        // messages; the second also quotes the resolved name.
        if (e == null)
        {
            throw new RenderException2(StringTable2.Lookup(-2077805529) + d + StringTable2.Lookup(-2077817518));
        }

        int x = FindCode(e);
        if (x == -1)
        {
            throw new RenderException2(StringTable2.Lookup(-2077805529) + d + StringTable2.Lookup(-2076773361) + e + StringTable2.Lookup(
                -2077805493));
        }

        // These comparisons are ordinal and case-sensitive, unlike the maps, so they match only
        // when the resolved name has exactly the registered spelling.
        if (e == StringTable2.Lookup(-2076455742))
        {
            return new SmallKeyGenerator(x);
        }

        if ((e == StringTable2.Lookup(-2077968446)) || (e == StringTable2.Lookup(-2077796252)))
        {
            return new ExtendedKeyGenerator(x);
        }

        // Any other name that has a code gets the base generator.
        return new KeyGeneratorBase(x);
    }

    public static IValueHolder4 CreateAlternateFromDescriptor(ResourceKey2 d)
    {
        return CreateAlternateFromName(d.GetName());
    }

    /// <summary>
    /// Resolves through ResolveAlternateName; the checks below run in order and the first match
    /// decides the holder type.
    /// </summary>
    public static IValueHolder4 CreateAlternateFromName(string d)
    {
        string e = ResolveAlternateName(d);
        if (e == null)
        {
            throw new RenderException2(StringTable2.Lookup(-2077805444) + d + StringTable2.Lookup(-2077817518));
        }

        if (e == StringTable2.Lookup(-2077817477))
        {
            return new LayoutSourceProvider();
        }

        if (e == StringTable2.Lookup(-2077968485))
        {
            return new RangeSplitter();
        }

        // This check uses TypeNameFormatter2.Matches instead of equality and hands the resolved
        // name to the holder.
        if (TypeNameFormatter2.Matches(e, StringTable2.Lookup(-2077763907)))
        {
            return new StyleKindHolder(e);
        }

        if (e == StringTable2.Lookup(-2077969233))
        {
            return new SourceFactory2();
        }

        if (e == StringTable2.Lookup(-2077758359))
        {
            return new CursorFactory();
        }

        if (e == StringTable2.Lookup(-2077805924))
        {
            return new ReaderAdapter();
        }

        if (e == StringTable2.Lookup(-2077972656))
        {
            return new SeedGenerator();
        }

        if (e == StringTable2.Lookup(-2077805917))
        {
            return new DefaultValueHolder();
        }

        if (e == StringTable2.Lookup(-2077805858))
        {
            return new SimpleValueHolder();
        }

        if ((e == StringTable2.Lookup(-2076537408)) || (e == StringTable2.Lookup(-2077805879)))
        {
            return new SharedValueHolder();
        }

        if (e == StringTable2.Lookup(-2077805832))
        {
            return new PlainValueHolder();
        }

        if (e == StringTable2.Lookup(-2077818175))
        {
            return new SecondaryStyleHolder();
        }

        if (e == StringTable2.Lookup(-2077818116))
        {
            return new TertiaryStyleHolder();
        }

        // A resolved name that matches no branch above throws, quoting both the input and the
        // resolved name.
        throw new RenderException2(StringTable2.Lookup(-2077805444) + d + StringTable2.Lookup(-2076773361) + e + StringTable2.Lookup(-2077805493));
    }

    internal static int GetCodeFromDescriptor(ResourceKey2 d)
    {
        return GetCodeFromName(d.GetName());
    }

    /// <summary>
    /// Resolves the name and raises the same errors as CreateFromName, but returns the code itself
    /// instead of a generator.
    /// </summary>
    internal static int GetCodeFromName(string d)
    {
        string e = ResolveName(d);
        if (e == null)
        {
            throw new RenderException2(StringTable2.Lookup(-2077805529) + d + StringTable2.Lookup(-2077817518));
        }

        int x = FindCode(e);
        if (x == -1)
        {
            throw new RenderException2(StringTable2.Lookup(-2077805529) + d + StringTable2.Lookup(-2076773361) + e + StringTable2.Lookup(
                -2077805493));
        }

        return x;
    }

    /// <summary>
    /// Returns -1 when the name has no code; like the rest of codeMap, the lookup ignores case.
    /// </summary>
    private static int FindCode(string d)
    {
        int e;
        if (!codeMap.TryGetValue(d, out e))
        {
            return -1;
        }

        return e;
    }
}
