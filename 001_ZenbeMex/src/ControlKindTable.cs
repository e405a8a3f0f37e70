/*
 * Builds, once in the static constructor, a fixed table linking ImageFormat3 codes to a
 * description, a display name and an alternate name, plus two reverse maps from those names back
 * to codes. Register is the only method that fills the five collections; the public methods only
 * read them. Forward lookups index the lists by the integer value of the code. Reverse lookups go
 * through the maps and return default(ImageFormat3) for invalid input. When a code or a name is
 * registered more than once, the earlier entry is kept, so the order of the Register calls decides
 * the answers.
 */
using System;

internal static class ControlKindTable
{
    /// <summary>
    /// Description per code, indexed by the code's integer value; every Register call offers a
    /// description, whatever its name arguments are.
    /// </summary>
    private static readonly IndexedList2<string> descriptions;

    /// <summary>
    /// Reverse map from each non-null name passed to Register to a code; a name registered under
    /// several codes keeps the first of them.
    /// </summary>
    private static readonly ItemMap<ImageFormat3> codesByName;

    /// <summary>
    /// Reverse map for alternate names, searched by LookupCodeByAlternateName after its prefix
    /// handling; it follows the same first-wins rule as codesByName.
    /// </summary>
    private static readonly ItemMap<ImageFormat3> codesByAlternateName;

    /// <summary>
    /// Display name per code. The codes bayu, ajkt and ajxp are registered only with a null name,
    /// so they get no entry here.
    /// </summary>
    private static readonly IndexedList2<string> names;

    /// <summary>
    /// Alternate name per code. Both alot calls pass a null alternate name, so alot is the only
    /// code with no entry here.
    /// </summary>
    private static readonly IndexedList2<string> alternateNames;
    static ControlKindTable()
    {
        descriptions = new IndexedList2<string>(50);
        codesByName = new ItemMap<ImageFormat3>(false);
        codesByAlternateName = new ItemMap<ImageFormat3>(false);
        names = new IndexedList2<string>();
        alternateNames = new IndexedList2<string>();
        // The two alot calls share a description but give different names: both names map back to
        // alot in codesByName, while names keeps only the first one for GetDisplayName.
        Register(ImageFormat3.alot, StringTable2.Lookup(-2076875372), StringTable2.Lookup(-2076875390), null);
        Register(ImageFormat3.alot, StringTable2.Lookup(-2076875372), StringTable2.Lookup(-2076875341), null);
        Register(ImageFormat3.alow, StringTable2.Lookup(-2076875355), StringTable2.Lookup(-2076875310), StringTable2.Lookup(-2076875327));
        // A null name with a new alternate name only adds another alternate spelling that resolves
        // to alow; the name and description from the previous call stay.
        Register(ImageFormat3.alow, StringTable2.Lookup(-2076875355), null, StringTable2.Lookup(-2076875265));
        Register(ImageFormat3.aloz, StringTable2.Lookup(-2076875276), StringTable2.Lookup(-2076875294), StringTable2.Lookup(-2076875758));
        Register(ImageFormat3.amny, StringTable2.Lookup(-2076875768), StringTable2.Lookup(-2076875770), StringTable2.Lookup(-2076875722));
        Register(ImageFormat3.amob, StringTable2.Lookup(-2076875732), StringTable2.Lookup(-2076875687), StringTable2.Lookup(-2076875704));
        Register(ImageFormat3.amob, StringTable2.Lookup(-2076875732), null, StringTable2.Lookup(-2076875707));
        Register(ImageFormat3.amkv, StringTable2.Lookup(-2076875661), StringTable2.Lookup(-2076875671), StringTable2.Lookup(-2076875617));
        Register(ImageFormat3.amlf, StringTable2.Lookup(-2076875627), StringTable2.Lookup(-2076875645), StringTable2.Lookup(-2076875599));
        Register(ImageFormat3.amld, StringTable2.Lookup(-2076875601), StringTable2.Lookup(-2076875612), StringTable2.Lookup(-2076875575));
        Register(ImageFormat3.amld, StringTable2.Lookup(-2076875601), null, StringTable2.Lookup(-2076875578));
        Register(ImageFormat3.ajgh, StringTable2.Lookup(-2076875524), StringTable2.Lookup(-2076875542), StringTable2.Lookup(-2076874982));
        Register(ImageFormat3.ajgn, StringTable2.Lookup(-2076874992), StringTable2.Lookup(-2076874995), StringTable2.Lookup(-2076874948));
        Register(ImageFormat3.ajpy, StringTable2.Lookup(-2076874967), StringTable2.Lookup(-2076874969), StringTable2.Lookup(-2076874886));
        Register(ImageFormat3.ajpf, StringTable2.Lookup(-2076874896), StringTable2.Lookup(-2076874899), StringTable2.Lookup(-2076874858));
        Register(ImageFormat3.ajhd, StringTable2.Lookup(-2076874877), StringTable2.Lookup(-2076874823), StringTable2.Lookup(-2076874845));
        Register(ImageFormat3.ajph, StringTable2.Lookup(-2076874791), StringTable2.Lookup(-2076874800), StringTable2.Lookup(-2076874765));
        Register(ImageFormat3.ajgq, StringTable2.Lookup(-2076874774), StringTable2.Lookup(-2076874784), StringTable2.Lookup(-2076875242));
        Register(ImageFormat3.ajnu, StringTable2.Lookup(-2076875252), StringTable2.Lookup(-2076875206), StringTable2.Lookup(-2076875220));
        Register(ImageFormat3.ajih, StringTable2.Lookup(-2076875174), StringTable2.Lookup(-2076875184), StringTable2.Lookup(-2076875196));
        Register(ImageFormat3.ajjm, StringTable2.Lookup(-2076875150), StringTable2.Lookup(-2076875153), StringTable2.Lookup(-2076875116));
        Register(ImageFormat3.ajkv, StringTable2.Lookup(-2076875135), StringTable2.Lookup(-2076875074), StringTable2.Lookup(-2076875042));
        Register(ImageFormat3.ajmn, StringTable2.Lookup(-2076875061), StringTable2.Lookup(-2076875072), StringTable2.Lookup(-2076875024));
        Register(ImageFormat3.ajmn, StringTable2.Lookup(-2076875061), null, StringTable2.Lookup(-2076875027));
        Register(ImageFormat3.ajmn, StringTable2.Lookup(-2076875061), null, StringTable2.Lookup(-2076894949));
        // ajkt reuses the alternate-name key of the first ajmn call, so LookupCodeByAlternateName
        // on it yields ajmn, while alternateNames still records it for ajkt.
        Register(ImageFormat3.ajkt, StringTable2.Lookup(-2076894953), null, StringTable2.Lookup(-2076875024));
        Register(ImageFormat3.ajre, StringTable2.Lookup(-2076894969), StringTable2.Lookup(-2076894915), StringTable2.Lookup(-2076894932));
        Register(ImageFormat3.ajxb, StringTable2.Lookup(-2076894886), StringTable2.Lookup(-2076894895), StringTable2.Lookup(-2076894907));
        Register(ImageFormat3.ajxb, StringTable2.Lookup(-2076894886), null, StringTable2.Lookup(-2076894852));
        Register(ImageFormat3.ajxb, StringTable2.Lookup(-2076894886), null, StringTable2.Lookup(-2076894867));
        Register(ImageFormat3.ajxb, StringTable2.Lookup(-2076894886), null, StringTable2.Lookup(-2076894824));
        Register(ImageFormat3.ajxb, StringTable2.Lookup(-2076894886), null, StringTable2.Lookup(-2076894828));
        Register(ImageFormat3.ajxb, StringTable2.Lookup(-2076894886), null, StringTable2.Lookup(-2076894847));
        Register(ImageFormat3.ajxb, StringTable2.Lookup(-2076894886), null, StringTable2.Lookup(-2076894786));
        Register(ImageFormat3.ajxl, StringTable2.Lookup(-2076894796), StringTable2.Lookup(-2076894814), StringTable2.Lookup(-2076894775));
        // ajxa reuses ajxl's name key, so a name lookup resolves it to ajxl, yet
        // GetDisplayName(ajxa) still returns it.
        Register(ImageFormat3.ajxa, StringTable2.Lookup(-2076894777), StringTable2.Lookup(-2076894814), StringTable2.Lookup(-2076894723));
        Register(ImageFormat3.ajxp, StringTable2.Lookup(-2076894741), null, StringTable2.Lookup(-2076894775));
        Register(ImageFormat3.ajbt, StringTable2.Lookup(-2076895208), StringTable2.Lookup(-2076895210), StringTable2.Lookup(-2076895176));
        // This name key was already registered for alot, so codesByName keeps alot for it. names
        // still stores it for ajis, whose display name therefore does not lead back to ajis
        // through LookupCodeByName.
        Register(ImageFormat3.ajis, StringTable2.Lookup(-2076895178), StringTable2.Lookup(-2076875390), StringTable2.Lookup(-2076895199));
        Register(ImageFormat3.ajis, StringTable2.Lookup(-2076895178), null, StringTable2.Lookup(-2076895137));
        Register(ImageFormat3.ajis, StringTable2.Lookup(-2076895178), null, StringTable2.Lookup(-2076895158));
        Register(ImageFormat3.aker, StringTable2.Lookup(-2076895168), StringTable2.Lookup(-2076895108), StringTable2.Lookup(-2076895132));
        Register(ImageFormat3.aker, StringTable2.Lookup(-2076895168), null, StringTable2.Lookup(-2076895086));
        Register(ImageFormat3.aker, StringTable2.Lookup(-2076895168), null, StringTable2.Lookup(-2076895090));
        Register(ImageFormat3.aker, StringTable2.Lookup(-2076895168), null, StringTable2.Lookup(-2076895045));
        Register(ImageFormat3.aker, StringTable2.Lookup(-2076895168), null, StringTable2.Lookup(-2076895055));
        Register(ImageFormat3.ajqy, StringTable2.Lookup(-2076895057), StringTable2.Lookup(-2076895068), StringTable2.Lookup(-2076894977));
        Register(ImageFormat3.ajqy, StringTable2.Lookup(-2076895057), null, StringTable2.Lookup(-2076894988));
        Register(ImageFormat3.ajir, StringTable2.Lookup(-2076895006), StringTable2.Lookup(-2076894440), StringTable2.Lookup(-2076894402));
        Register(ImageFormat3.ajpn, StringTable2.Lookup(-2076894412), StringTable2.Lookup(-2076894431), StringTable2.Lookup(-2076894317));
        Register(ImageFormat3.ajnk, StringTable2.Lookup(-2076894328), StringTable2.Lookup(-2076894331), StringTable2.Lookup(-2076894258));
        Register(ImageFormat3.ajne, StringTable2.Lookup(-2076894213), StringTable2.Lookup(-2076894224), StringTable2.Lookup(-2076894686));
        Register(ImageFormat3.ajmg, StringTable2.Lookup(-2076894625), StringTable2.Lookup(-2076894636), StringTable2.Lookup(-2076894563));
        Register(ImageFormat3.ajnx, StringTable2.Lookup(-2076894582), StringTable2.Lookup(-2076894592), StringTable2.Lookup(-2076894510));
        Register(ImageFormat3.ajnv, StringTable2.Lookup(-2076894520), StringTable2.Lookup(-2076894522), StringTable2.Lookup(-2076893937));
        // ajoh, bcea, ajoi and bcft share one alternate-name key; only ajoh, registered first,
        // comes back from LookupCodeByAlternateName for it.
        Register(ImageFormat3.ajoh, StringTable2.Lookup(-2076893947), StringTable2.Lookup(-2076893897), StringTable2.Lookup(-2076893851));
        Register(ImageFormat3.bcea, StringTable2.Lookup(-2076893806), StringTable2.Lookup(-2076893768), StringTable2.Lookup(-2076893851));
        Register(ImageFormat3.ajoi, StringTable2.Lookup(-2076893701), StringTable2.Lookup(-2076893715), StringTable2.Lookup(-2076893851));
        Register(ImageFormat3.bcft, StringTable2.Lookup(-2076894122), StringTable2.Lookup(-2076894092), StringTable2.Lookup(-2076893851));
        Register(ImageFormat3.ajni, StringTable2.Lookup(-2076894033), StringTable2.Lookup(-2076893992), StringTable2.Lookup(-2076894011));
        Register(ImageFormat3.ajon, StringTable2.Lookup(-2076893966), StringTable2.Lookup(-2076893992), StringTable2.Lookup(-2076893977));
        // ajnp reuses alot's second name key and ajni's alternate-name key, so both reverse
        // lookups give those earlier codes instead of ajnp.
        Register(ImageFormat3.ajnp, StringTable2.Lookup(-2076893424), StringTable2.Lookup(-2076875341), StringTable2.Lookup(-2076894011));
        Register(ImageFormat3.bdxe, StringTable2.Lookup(-2076893440), StringTable2.Lookup(-2076893397), StringTable2.Lookup(-2076893357));
        Register(ImageFormat3.bdyy, StringTable2.Lookup(-2076893367), StringTable2.Lookup(-2076893369), StringTable2.Lookup(-2076893324));
        Register(ImageFormat3.bgmt, StringTable2.Lookup(-2076893342), StringTable2.Lookup(-2076893282), StringTable2.Lookup(-2076893229));
        Register(ImageFormat3.aokn, StringTable2.Lookup(-2076893233), StringTable2.Lookup(-2076893244), StringTable2.Lookup(-2076893636));
        Register(ImageFormat3.bayu, StringTable2.Lookup(-2076893655), null, StringTable2.Lookup(-2076893657));
        Register(ImageFormat3.aokd, StringTable2.Lookup(-2076893603), StringTable2.Lookup(-2076893617), StringTable2.Lookup(-2076893584));
        Register(ImageFormat3.aoka, StringTable2.Lookup(-2076893587), StringTable2.Lookup(-2076893541), StringTable2.Lookup(-2076893565));
        Register(ImageFormat3.aojx, StringTable2.Lookup(-2076893511), StringTable2.Lookup(-2076893521), StringTable2.Lookup(-2076893491));
    }

    public static ImageFormat3 LookupCodeByName(string name)
    {
        // Any name that StringHelper.IsValid rejects returns default(ImageFormat3) without
        // touching the map; dgrv is handed the same default as its second argument.
        if (!StringHelper.IsValid(name))
        {
            return default(ImageFormat3);
        }

        return codesByName.dgrv(name, default(ImageFormat3));
    }

    public static ImageFormat3 LookupCodeByAlternateName(string name)
    {
        if (!StringHelper.IsValid(name))
        {
            return default(ImageFormat3);
        }

        // StartsWith compares ordinally, character by character. Substring(1) then drops exactly
        // one character whatever the length of the prefix text, and the remainder is what gets
        // looked up.
        if (name.StartsWith(StringTable2.Lookup(-2076844885), StringComparison.Ordinal))
        {
            name = name.Substring(1);
        }

        return codesByAlternateName.dgrv(name, default(ImageFormat3));
    }

    public static string GetDisplayName(ImageFormat3 code)
    {
        // Indexes by the raw integer value of the code; for codes registered without a name, such
        // as bayu, the result depends on how IndexedList2 handles an unset index.
        return names[(int)code];
    }

    public static string GetAlternateName(ImageFormat3 code)
    {
        // alot never receives an alternate name, so this call relies on how IndexedList2 handles
        // an unset index for it.
        return alternateNames[(int)code];
    }

    public static string GetDescription(ImageFormat3 code)
    {
        return descriptions[(int)code];
    }

    /// <summary>
    /// Called only from the static constructor. A null name or a null alternateName skips that half
    /// of the work, so one code can be given several extra spellings by repeated calls.
    /// </summary>
    private static void Register(ImageFormat3 code, string description, string name, string alternateName)
    {
        // Each list write is made only when afnr is false for that index, so the description from
        // the first call for a code stays; the six extra ajxb calls change nothing here.
        if (!descriptions.afnr((int)code))
        {
            descriptions.afnn((int)code, description);
        }

        // A null name skips both the names list and codesByName; this is how later calls add only
        // alternate spellings for an existing code.
        if (name != null)
        {
            if (!names.afnr((int)code))
            {
                names.afnn((int)code, name);
            }

            // ContainsKey guards Add, so a name shared by two codes keeps the first code instead
            // of raising a duplicate-key error. The names list is still filled for the second
            // code, so one name can be the display name of two codes.
            if (!codesByName.ContainsKey(name))
            {
                codesByName.Add(name, code);
            }
        }

        if (alternateName != null)
        {
            if (!alternateNames.afnr((int)code))
            {
                alternateNames.afnn((int)code, alternateName);
            }

            // Same guard for alternate names; the first code registered under a key is the one
            // returned from that key.
            if (!codesByAlternateName.ContainsKey(alternateName))
            {
                codesByAlternateName.Add(alternateName, code);
            }
        }
    }
}
