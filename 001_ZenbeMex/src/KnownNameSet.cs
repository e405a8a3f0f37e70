/// <summary>
/// Fixed set of 93 names obtained through StringTable2 lookups, used to answer whether a given
/// string is one of them. The array is filled once during type initialization, and IsKnownName only
/// searches it without changing it.
/// </summary>
internal static class KnownNameSet
{
    /// <summary>
    /// Every entry comes from a StringTable2.Lookup call made during type initialization, so a
    /// lookup that throws surfaces as a TypeInitializationException on the first use of this class.
    /// </summary>
    private static readonly string[] knownNames = new string[]
    {
        StringTable2.Lookup(-2076887082), StringTable2.Lookup(-2076191517), StringTable2.Lookup(-2076432875), StringTable2.Lookup(-2076432851), StringTable2.Lookup(-2076323038), StringTable2.Lookup(-2076873746), StringTable2.Lookup(-2076798992), StringTable2.Lookup(-2076244611), StringTable2.Lookup(-2076849670), StringTable2.Lookup(-2076431336),
        StringTable2.Lookup(-2076431274), StringTable2.Lookup(-2076873809), StringTable2.Lookup(-2076802111), StringTable2.Lookup(-2076442001), StringTable2.Lookup(-2076432808), StringTable2.Lookup(-2076743103), StringTable2.Lookup(-2076956521), StringTable2.Lookup(-2076357894), StringTable2.Lookup(-2076432826), StringTable2.Lookup(-2076849706),
        StringTable2.Lookup(-2076874210), StringTable2.Lookup(-2076432772), StringTable2.Lookup(-2076432789), StringTable2.Lookup(-2076406570), StringTable2.Lookup(-2076873786), StringTable2.Lookup(-2076432751), StringTable2.Lookup(-2076798499), StringTable2.Lookup(-2076398002), StringTable2.Lookup(-2076431348), StringTable2.Lookup(-2076431301),
        StringTable2.Lookup(-2076431310), StringTable2.Lookup(-2076431319), StringTable2.Lookup(-2076431328), StringTable2.Lookup(-2076431265), StringTable2.Lookup(-2076910653), StringTable2.Lookup(-2076906007), StringTable2.Lookup(-2076875024), StringTable2.Lookup(-2076873754), StringTable2.Lookup(-2076432711), StringTable2.Lookup(-2076940194),
        StringTable2.Lookup(-2076940112), StringTable2.Lookup(-2076357940), StringTable2.Lookup(-2076244507), StringTable2.Lookup(-2076432716), StringTable2.Lookup(-2076358316), StringTable2.Lookup(-2076325595), StringTable2.Lookup(-2076441969), StringTable2.Lookup(-2076936386), StringTable2.Lookup(-2076441298), StringTable2.Lookup(-2076259602),
        StringTable2.Lookup(-2076999572), StringTable2.Lookup(-2076440749), StringTable2.Lookup(-2076937201), StringTable2.Lookup(-2076244543), StringTable2.Lookup(-2076244626), StringTable2.Lookup(-2076936445), StringTable2.Lookup(-2076441968), StringTable2.Lookup(-2076940140), StringTable2.Lookup(-2076887490), StringTable2.Lookup(-2076744535),
        StringTable2.Lookup(-2076936282), StringTable2.Lookup(-2076887498), StringTable2.Lookup(-2076256696), StringTable2.Lookup(-2076244869), StringTable2.Lookup(-2076244916), StringTable2.Lookup(-2076244821), StringTable2.Lookup(-2076887514), StringTable2.Lookup(-2076432683), StringTable2.Lookup(-2076984789), StringTable2.Lookup(-2076940135),
        StringTable2.Lookup(-2076798995), StringTable2.Lookup(-2076940222), StringTable2.Lookup(-2076316669), StringTable2.Lookup(-2076426420), StringTable2.Lookup(-2076937115), StringTable2.Lookup(-2076358169), StringTable2.Lookup(-2076431338), StringTable2.Lookup(-2076873820), StringTable2.Lookup(-2076432644), StringTable2.Lookup(-2076873776),
        StringTable2.Lookup(-2076432664), StringTable2.Lookup(-2076190439), StringTable2.Lookup(-2076873777), StringTable2.Lookup(-2076190443), StringTable2.Lookup(-2076873805), StringTable2.Lookup(-2076874521), StringTable2.Lookup(-2076896311), StringTable2.Lookup(-2076887466), StringTable2.Lookup(-2076441959), StringTable2.Lookup(-2076725846),
        StringTable2.Lookup(-2076244906), StringTable2.Lookup(-2076895158), StringTable2.Lookup(-2076441256)
    };

    /// <summary>
    /// Returns true when ArrayUtil2.ctkr reports an index of zero or more for d and false for a
    /// negative result; how matching works, including case and null input, is decided inside ctkr.
    /// </summary>
    internal static bool IsKnownName(string d)
    {
        return ArrayUtil2.ctkr(knownNames, d) >= 0;
    }
}
