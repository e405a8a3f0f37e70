/// <summary>
/// Maps status, error, warning, fault and notice kinds to message text, and maps a width and height
/// pair to a PointCode. The static constructor fills seven dictionaries once from StringTable2
/// entries, and the code here only reads them afterwards. Each GetMessage overload tries its own
/// table and returns a fixed fallback text when the kind is absent or mapped to null.
/// LookupPointCode first tries a key built from converted sizes, then a key built from rounded
/// sizes, and returns PointCode 0 when neither matches.
/// </summary>
internal static class MessageLookup
{
    /// <summary>
    /// Holds keys 0 through 4. The entry for 0 and the fallback in GetMessage(StatusCode2) use the
    /// same StringTable2 id, so an unknown status reads the same as status 0.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<StatusCode2, string> statusMessages;
    /// <summary>
    /// Holds keys 0 through 7. Entry 0 uses the same id as the fallback of both the ErrorKind and
    /// WarningKind overloads.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<ErrorKind, string> errorMessages;
    /// <summary>
    /// Holds keys 0 through 4. Entries 1, 3 and 4 use the same ids as ErrorKind 2, 5 and 6, so
    /// those kinds share text.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<WarningKind, string> warningMessages;
    /// <summary>
    /// Holds keys 0 through 13. Entry 12 shares its id with StatusCode2 2, and entry 0 shares its
    /// id with the status, fault and notice fallback.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<FaultKind, string> faultMessages;
    /// <summary>
    /// Holds keys 0 through 18 with no gaps. Entry 0 is the same id as the NoticeKind fallback, so
    /// a missing kind and kind 0 give the same text.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<NoticeKind, string> noticeMessages;
    /// <summary>
    /// Keyed by the string that LookupPointCode builds in its first step; it holds 25 entries. The
    /// key must match that output character for character, because the default comparer is ordinal
    /// and case-sensitive.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, int> exactPointCodes;
    /// <summary>
    /// Keyed by the string built from whole-number sizes in LookupPointCode's second step; it holds
    /// 37 entries. No code appears in both tables, and neither table maps to 0.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, int> roundedPointCodes;
    /// <summary>
    /// Add throws on a repeated key. If two lookups in one table produced equal strings, type
    /// initialization would fail, and every later use of MessageLookup would throw
    /// TypeInitializationException.
    /// </summary>
    static MessageLookup()
    {
        MessageLookup.statusMessages = new System.Collections.Generic.Dictionary<StatusCode2, string>();
        MessageLookup.errorMessages = new System.Collections.Generic.Dictionary<ErrorKind, string>();
        MessageLookup.warningMessages = new System.Collections.Generic.Dictionary<WarningKind, string>();
        MessageLookup.faultMessages = new System.Collections.Generic.Dictionary<FaultKind, string>();
        MessageLookup.noticeMessages = new System.Collections.Generic.Dictionary<NoticeKind, string>();
        MessageLookup.exactPointCodes = new System.Collections.Generic.Dictionary<string, int>();
        MessageLookup.roundedPointCodes = new System.Collections.Generic.Dictionary<string, int>();
        // The casts name enum members by number, so renumbering any of these enums would silently
        // attach a different text to each member. The order in which entries are added does not
        // affect lookups.
        MessageLookup.statusMessages.Add((StatusCode2)2, StringTable2.Lookup(-2076907319));
        MessageLookup.statusMessages.Add((StatusCode2)4, StringTable2.Lookup(-2076684492));
        MessageLookup.statusMessages.Add((StatusCode2)0, StringTable2.Lookup(-2076936680));
        MessageLookup.statusMessages.Add((StatusCode2)1, StringTable2.Lookup(-2076997559));
        MessageLookup.statusMessages.Add((StatusCode2)3, StringTable2.Lookup(-2076684451));
        MessageLookup.errorMessages.Add((ErrorKind)2, StringTable2.Lookup(-2076873741));
        MessageLookup.errorMessages.Add((ErrorKind)3, StringTable2.Lookup(-2076684474));
        MessageLookup.errorMessages.Add((ErrorKind)6, StringTable2.Lookup(-2076684433));
        MessageLookup.errorMessages.Add((ErrorKind)7, StringTable2.Lookup(-2076715305));
        MessageLookup.errorMessages.Add((ErrorKind)0, StringTable2.Lookup(-2076762906));
        MessageLookup.errorMessages.Add((ErrorKind)5, StringTable2.Lookup(-2076434121));
        MessageLookup.errorMessages.Add((ErrorKind)1, StringTable2.Lookup(-2076939395));
        MessageLookup.errorMessages.Add((ErrorKind)4, StringTable2.Lookup(-2076799633));
        // A repeated text across tables is allowed; only repeated keys within one table would
        // throw.
        MessageLookup.warningMessages.Add((WarningKind)0, StringTable2.Lookup(-2076799589));
        MessageLookup.warningMessages.Add((WarningKind)1, StringTable2.Lookup(-2076873741));
        MessageLookup.warningMessages.Add((WarningKind)4, StringTable2.Lookup(-2076684433));
        MessageLookup.warningMessages.Add((WarningKind)3, StringTable2.Lookup(-2076434121));
        MessageLookup.warningMessages.Add((WarningKind)2, StringTable2.Lookup(-2076939414));
        MessageLookup.faultMessages.Add((FaultKind)4, StringTable2.Lookup(-2076799846));
        MessageLookup.faultMessages.Add((FaultKind)7, StringTable2.Lookup(-2076669578));
        MessageLookup.faultMessages.Add((FaultKind)9, StringTable2.Lookup(-2076997520));
        MessageLookup.faultMessages.Add((FaultKind)11, StringTable2.Lookup(-2076799406));
        MessageLookup.faultMessages.Add((FaultKind)12, StringTable2.Lookup(-2076907319));
        MessageLookup.faultMessages.Add((FaultKind)13, StringTable2.Lookup(-2076684387));
        MessageLookup.faultMessages.Add((FaultKind)2, StringTable2.Lookup(-2076433708));
        MessageLookup.faultMessages.Add((FaultKind)5, StringTable2.Lookup(-2076684406));
        MessageLookup.faultMessages.Add((FaultKind)8, StringTable2.Lookup(-2076684354));
        MessageLookup.faultMessages.Add((FaultKind)10, StringTable2.Lookup(-2076684377));
        MessageLookup.faultMessages.Add((FaultKind)0, StringTable2.Lookup(-2076936680));
        MessageLookup.faultMessages.Add((FaultKind)6, StringTable2.Lookup(-2076684332));
        MessageLookup.faultMessages.Add((FaultKind)3, StringTable2.Lookup(-2076997564));
        MessageLookup.faultMessages.Add((FaultKind)1, StringTable2.Lookup(-2076433721));
        MessageLookup.noticeMessages.Add((NoticeKind)0, StringTable2.Lookup(-2076936680));
        MessageLookup.noticeMessages.Add((NoticeKind)1, StringTable2.Lookup(-2076799836));
        MessageLookup.noticeMessages.Add((NoticeKind)2, StringTable2.Lookup(-2076684295));
        MessageLookup.noticeMessages.Add((NoticeKind)3, StringTable2.Lookup(-2076900039));
        MessageLookup.noticeMessages.Add((NoticeKind)4, StringTable2.Lookup(-2076886691));
        MessageLookup.noticeMessages.Add((NoticeKind)5, StringTable2.Lookup(-2076684312));
        MessageLookup.noticeMessages.Add((NoticeKind)6, StringTable2.Lookup(-2076684781));
        MessageLookup.noticeMessages.Add((NoticeKind)7, StringTable2.Lookup(-2076684800));
        MessageLookup.noticeMessages.Add((NoticeKind)8, StringTable2.Lookup(-2076684751));
        MessageLookup.noticeMessages.Add((NoticeKind)9, StringTable2.Lookup(-2076684756));
        MessageLookup.noticeMessages.Add((NoticeKind)10, StringTable2.Lookup(-2076684707));
        MessageLookup.noticeMessages.Add((NoticeKind)11, StringTable2.Lookup(-2076684733));
        MessageLookup.noticeMessages.Add((NoticeKind)12, StringTable2.Lookup(-2076684683));
        MessageLookup.noticeMessages.Add((NoticeKind)13, StringTable2.Lookup(-2076684647));
        MessageLookup.noticeMessages.Add((NoticeKind)14, StringTable2.Lookup(-2076684663));
        MessageLookup.noticeMessages.Add((NoticeKind)15, StringTable2.Lookup(-2076684613));
        MessageLookup.noticeMessages.Add((NoticeKind)16, StringTable2.Lookup(-2076684629));
        MessageLookup.noticeMessages.Add((NoticeKind)17, StringTable2.Lookup(-2076684584));
        MessageLookup.noticeMessages.Add((NoticeKind)18, StringTable2.Lookup(-2076684598));
        // Each key is compared exactly against the output of the format step in LookupPointCode.
        // Any change to that format string, or to NumberFormatter3.dxgm, changes which entries can
        // match.
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076684549), 1);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076684554), 5);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076684575), 6);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688109), 7);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688125), 14);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688066), 16);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688086), 17);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688090), 19);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688044), 20);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688060), 21);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688021), 22);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688027), 23);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076687984), 24);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076687988), 25);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076687944), 26);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076687948), 37);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076687964), 38);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076687916), 40);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076687929), 44);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076687876), 45);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076687896), 50);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688359), 51);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688374), 52);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688325), 54);
        MessageLookup.exactPointCodes.Add(StringTable2.Lookup(-2076688332), 59);
        // These keys come from sizes already turned into integers, so they only need to match the
        // formatter's output for whole values.
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688348), 8);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688298), 9);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688320), 11);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688270), 12);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688276), 13);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688226), 15);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688248), 27);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688198), 28);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688204), 29);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688218), 30);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688176), 31);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688190), 32);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688132), 36);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076688146), 42);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687592), 47);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687606), 53);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687612), 57);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687562), 58);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687584), 60);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687534), 63);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687540), 64);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687490), 65);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687512), 66);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687462), 70);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687468), 82);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687482), 88);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687440), 93);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687454), 94);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687395), 96);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687409), 97);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687367), 98);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687381), 99);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687387), 101);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687849), 102);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687871), 103);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687821), 258);
        MessageLookup.roundedPointCodes.Add(StringTable2.Lookup(-2076687827), 271);
    }
    /// <summary>
    /// A missing key and a stored null both take the fallback path, which returns the same text as
    /// status 0.
    /// </summary>
    internal static string GetMessage(StatusCode2 code)
    {
        string result;
        if (!MessageLookup.statusMessages.TryGetValue(code, out result) || result == null)
        {
            return StringTable2.Lookup(-2076936680);
        }
        return result;
    }
    /// <summary>
    /// Falls back to the text stored for ErrorKind 0 when the kind is absent or maps to null.
    /// </summary>
    internal static string GetMessage(ErrorKind kind)
    {
        string result;
        if (!MessageLookup.errorMessages.TryGetValue(kind, out result) || result == null)
        {
            return StringTable2.Lookup(-2076762906);
        }
        return result;
    }
    /// <summary>
    /// Falls back to the text of ErrorKind 0, which uses a different id from the entry stored for
    /// WarningKind 0.
    /// </summary>
    internal static string GetMessage(WarningKind kind)
    {
        string result;
        if (!MessageLookup.warningMessages.TryGetValue(kind, out result) || result == null)
        {
            return StringTable2.Lookup(-2076762906);
        }
        return result;
    }
    /// <summary>
    /// Falls back to the shared id that also backs status 0, fault 0 and notice 0.
    /// </summary>
    internal static string GetMessage(FaultKind kind)
    {
        string result;
        if (!MessageLookup.faultMessages.TryGetValue(kind, out result) || result == null)
        {
            return StringTable2.Lookup(-2076936680);
        }
        return result;
    }
    /// <summary>
    /// Every NoticeKind from 0 to 18 has an entry, so the fallback applies only to values outside
    /// that range.
    /// </summary>
    internal static string GetMessage(NoticeKind kind)
    {
        string result;
        if (!MessageLookup.noticeMessages.TryGetValue(kind, out result) || result == null)
        {
            return StringTable2.Lookup(-2076936680);
        }
        return result;
    }
    /// <summary>
    /// Tries two keys in turn and returns the first code found. Width is always the first format
    /// argument and height the second, so swapping the sizes yields a different key unless a table
    /// holds both orders.
    /// </summary>
    internal static PointCode LookupPointCode(double width, double height)
    {
        // Both sizes pass through the same conversion and formatter. The same format string is
        // used in both steps, so keys in both tables share one layout.
        double num = UnitConverter.dpqu(width);
        double num2 = UnitConverter.dpqu(height);
        string arg = System.String.Format(StringTable2.Lookup(-2076687777), NumberFormatter3.dxgm(num), NumberFormatter3.dxgm(num2));
        int result;
        // An exact match returns at once, so the rounded table is consulted only for sizes with no
        // exact entry.
        if (MessageLookup.exactPointCodes.TryGetValue(arg, out result))
        {
            return (PointCode)result;
        }
        // Second attempt: the sizes pass through dpsc and are then turned into int by efpo, so any
        // sizes that efpo maps to the same integers share one key.
        int num3 = MathUtil.efpo(UnitConverter.dpsc(width));
        int num4 = MathUtil.efpo(UnitConverter.dpsc(height));
        // The integers are cast back to double only so that dxgm can format them.
        string arg2 = System.String.Format(StringTable2.Lookup(-2076687777), NumberFormatter3.dxgm((double)num3), NumberFormatter3.dxgm((double)num4));
        int result2;
        if (MessageLookup.roundedPointCodes.TryGetValue(arg2, out result2))
        {
            return (PointCode)result2;
        }
        // Reached when neither table matches. Since no entry maps to 0, callers can treat
        // PointCode 0 as the no-match result.
        return (PointCode)0;
    }
}
