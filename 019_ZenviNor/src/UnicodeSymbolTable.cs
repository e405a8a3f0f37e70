/// <summary>
/// Builds one shared table during type initialization by passing 203 resource strings, each with a
/// single-element int array, to bdea. It then answers queries by char or by string through
/// base-class methods. The table is reached only through GetInstance. Each query method repeats its
/// base lookup on every call, so looping over GetSymbolPart or GetCodeUnitAt repeats the lookup for
/// each index. Methods that take an index expect it to be below the result of the matching count
/// method.
/// </summary>
internal sealed class UnicodeSymbolTable : ehk, ClassifierBase
{
    /// <summary>
    /// Created once by the static constructor and never reassigned, so every caller shares the same
    /// table.
    /// </summary>
    private static readonly UnicodeSymbolTable instance;

    /// <summary>
    /// The runtime runs this once, before the type is first used, and holds other threads until it
    /// finishes, so GetInstance never returns a partly built table.
    /// </summary>
    static UnicodeSymbolTable()
    {
        instance = new UnicodeSymbolTable();
    }

    /// <summary>
    /// Private, so the static constructor is the only place a table is built. All bdea calls finish
    /// before the instance field is assigned.
    /// </summary>
    private UnicodeSymbolTable()
    {
        // This call and the next pass the same resource string with two different ints, 32 and
        // 160.
        bdea(ResourceStrings2.GetString(-923455288), new int[1] { 32 });
        bdea(ResourceStrings2.GetString(-923455288), new int[1] { 160 });
        // From here the ints mostly climb by one, starting at 9985. A few calls put a much lower
        // value where the next number of the run would be.
        bdea(ResourceStrings2.GetString(-923444530), new int[1] { 9985 });
        bdea(ResourceStrings2.GetString(-923444523), new int[1] { 9986 });
        bdea(ResourceStrings2.GetString(-923444516), new int[1] { 9987 });
        bdea(ResourceStrings2.GetString(-923444575), new int[1] { 9988 });
        // Where the run would reach 9989, this call passes 9742 instead. The run resumes at 9990,
        // and 9989 is never passed.
        bdea(ResourceStrings2.GetString(-923444568), new int[1] { 9742 });
        bdea(ResourceStrings2.GetString(-923444545), new int[1] { 9990 });
        bdea(ResourceStrings2.GetString(-923444602), new int[1] { 9991 });
        bdea(ResourceStrings2.GetString(-923444597), new int[1] { 9992 });
        bdea(ResourceStrings2.GetString(-923444592), new int[1] { 9993 });
        // These two calls pass 9755 and 9758 where the run would be at 9994 and 9995. The run
        // resumes at 9996.
        bdea(ResourceStrings2.GetString(-923444635), new int[1] { 9755 });
        bdea(ResourceStrings2.GetString(-923444629), new int[1] { 9758 });
        bdea(ResourceStrings2.GetString(-923444623), new int[1] { 9996 });
        bdea(ResourceStrings2.GetString(-923444665), new int[1] { 9997 });
        bdea(ResourceStrings2.GetString(-923444659), new int[1] { 9998 });
        bdea(ResourceStrings2.GetString(-923444653), new int[1] { 9999 });
        bdea(ResourceStrings2.GetString(-923444647), new int[1] { 10000 });
        bdea(ResourceStrings2.GetString(-923444690), new int[1] { 10001 });
        bdea(ResourceStrings2.GetString(-923444684), new int[1] { 10002 });
        bdea(ResourceStrings2.GetString(-923444678), new int[1] { 10003 });
        bdea(ResourceStrings2.GetString(-923444736), new int[1] { 10004 });
        bdea(ResourceStrings2.GetString(-923444714), new int[1] { 10005 });
        bdea(ResourceStrings2.GetString(-923444708), new int[1] { 10006 });
        bdea(ResourceStrings2.GetString(-923444254), new int[1] { 10007 });
        bdea(ResourceStrings2.GetString(-923444248), new int[1] { 10008 });
        bdea(ResourceStrings2.GetString(-923444226), new int[1] { 10009 });
        bdea(ResourceStrings2.GetString(-923444284), new int[1] { 10010 });
        bdea(ResourceStrings2.GetString(-923444278), new int[1] { 10011 });
        bdea(ResourceStrings2.GetString(-923444272), new int[1] { 10012 });
        bdea(ResourceStrings2.GetString(-923444314), new int[1] { 10013 });
        bdea(ResourceStrings2.GetString(-923444307), new int[1] { 10014 });
        bdea(ResourceStrings2.GetString(-923444300), new int[1] { 10015 });
        bdea(ResourceStrings2.GetString(-923444293), new int[1] { 10016 });
        bdea(ResourceStrings2.GetString(-923444350), new int[1] { 10017 });
        bdea(ResourceStrings2.GetString(-923444344), new int[1] { 10018 });
        bdea(ResourceStrings2.GetString(-923444322), new int[1] { 10019 });
        bdea(ResourceStrings2.GetString(-923444380), new int[1] { 10020 });
        bdea(ResourceStrings2.GetString(-923444374), new int[1] { 10021 });
        bdea(ResourceStrings2.GetString(-923444368), new int[1] { 10022 });
        bdea(ResourceStrings2.GetString(-923444410), new int[1] { 10023 });
        // 9733 takes the place where 10024 would fall in the run, and 10024 is never passed.
        bdea(ResourceStrings2.GetString(-923444404), new int[1] { 9733 });
        bdea(ResourceStrings2.GetString(-923444398), new int[1] { 10025 });
        bdea(ResourceStrings2.GetString(-923444392), new int[1] { 10026 });
        bdea(ResourceStrings2.GetString(-923444434), new int[1] { 10027 });
        bdea(ResourceStrings2.GetString(-923444428), new int[1] { 10028 });
        bdea(ResourceStrings2.GetString(-923444422), new int[1] { 10029 });
        bdea(ResourceStrings2.GetString(-923444480), new int[1] { 10030 });
        bdea(ResourceStrings2.GetString(-923444458), new int[1] { 10031 });
        bdea(ResourceStrings2.GetString(-923444452), new int[1] { 10032 });
        bdea(ResourceStrings2.GetString(-923443998), new int[1] { 10033 });
        bdea(ResourceStrings2.GetString(-923443992), new int[1] { 10034 });
        bdea(ResourceStrings2.GetString(-923443970), new int[1] { 10035 });
        bdea(ResourceStrings2.GetString(-923444028), new int[1] { 10036 });
        bdea(ResourceStrings2.GetString(-923444022), new int[1] { 10037 });
        bdea(ResourceStrings2.GetString(-923444016), new int[1] { 10038 });
        bdea(ResourceStrings2.GetString(-923444058), new int[1] { 10039 });
        bdea(ResourceStrings2.GetString(-923444052), new int[1] { 10040 });
        bdea(ResourceStrings2.GetString(-923444046), new int[1] { 10041 });
        bdea(ResourceStrings2.GetString(-923444040), new int[1] { 10042 });
        bdea(ResourceStrings2.GetString(-923444082), new int[1] { 10043 });
        bdea(ResourceStrings2.GetString(-923444076), new int[1] { 10044 });
        bdea(ResourceStrings2.GetString(-923444070), new int[1] { 10045 });
        bdea(ResourceStrings2.GetString(-923444128), new int[1] { 10046 });
        bdea(ResourceStrings2.GetString(-923444106), new int[1] { 10047 });
        bdea(ResourceStrings2.GetString(-923444100), new int[1] { 10048 });
        bdea(ResourceStrings2.GetString(-923444158), new int[1] { 10049 });
        bdea(ResourceStrings2.GetString(-923444152), new int[1] { 10050 });
        bdea(ResourceStrings2.GetString(-923444130), new int[1] { 10051 });
        bdea(ResourceStrings2.GetString(-923444188), new int[1] { 10052 });
        bdea(ResourceStrings2.GetString(-923444182), new int[1] { 10053 });
        bdea(ResourceStrings2.GetString(-923444176), new int[1] { 10054 });
        bdea(ResourceStrings2.GetString(-923444218), new int[1] { 10055 });
        bdea(ResourceStrings2.GetString(-923444212), new int[1] { 10056 });
        bdea(ResourceStrings2.GetString(-923444206), new int[1] { 10057 });
        bdea(ResourceStrings2.GetString(-923444200), new int[1] { 10058 });
        bdea(ResourceStrings2.GetString(-923443730), new int[1] { 10059 });
        // Between 10060 and 10071 the run is broken five times: 9679, 9632, the group 9650, 9660
        // and 9670, and 9687. They stand in for 10060, 10062, 10067 to 10069, and 10071.
        bdea(ResourceStrings2.GetString(-923443724), new int[1] { 9679 });
        bdea(ResourceStrings2.GetString(-923443718), new int[1] { 10061 });
        bdea(ResourceStrings2.GetString(-923443776), new int[1] { 9632 });
        bdea(ResourceStrings2.GetString(-923443754), new int[1] { 10063 });
        bdea(ResourceStrings2.GetString(-923443748), new int[1] { 10064 });
        bdea(ResourceStrings2.GetString(-923443807), new int[1] { 10065 });
        bdea(ResourceStrings2.GetString(-923443785), new int[1] { 10066 });
        bdea(ResourceStrings2.GetString(-923443780), new int[1] { 9650 });
        bdea(ResourceStrings2.GetString(-923443838), new int[1] { 9660 });
        bdea(ResourceStrings2.GetString(-923443832), new int[1] { 9670 });
        bdea(ResourceStrings2.GetString(-923443810), new int[1] { 10070 });
        bdea(ResourceStrings2.GetString(-923443868), new int[1] { 9687 });
        bdea(ResourceStrings2.GetString(-923443862), new int[1] { 10072 });
        bdea(ResourceStrings2.GetString(-923443856), new int[1] { 10073 });
        bdea(ResourceStrings2.GetString(-923443898), new int[1] { 10074 });
        bdea(ResourceStrings2.GetString(-923443892), new int[1] { 10075 });
        bdea(ResourceStrings2.GetString(-923443886), new int[1] { 10076 });
        bdea(ResourceStrings2.GetString(-923443880), new int[1] { 10077 });
        // After 10078 the run jumps to 10088. 10079 and 10080 are never passed, and 10081 to 10087
        // come later, after 10101.
        bdea(ResourceStrings2.GetString(-923443922), new int[1] { 10078 });
        bdea(ResourceStrings2.GetString(-923443917), new int[1] { 10088 });
        bdea(ResourceStrings2.GetString(-923443911), new int[1] { 10089 });
        bdea(ResourceStrings2.GetString(-923443953), new int[1] { 10090 });
        bdea(ResourceStrings2.GetString(-923443947), new int[1] { 10091 });
        bdea(ResourceStrings2.GetString(-923443941), new int[1] { 10092 });
        bdea(ResourceStrings2.GetString(-923443487), new int[1] { 10093 });
        bdea(ResourceStrings2.GetString(-923443465), new int[1] { 10094 });
        bdea(ResourceStrings2.GetString(-923443460), new int[1] { 10095 });
        bdea(ResourceStrings2.GetString(-923443518), new int[1] { 10096 });
        bdea(ResourceStrings2.GetString(-923443497), new int[1] { 10097 });
        bdea(ResourceStrings2.GetString(-923443491), new int[1] { 10098 });
        bdea(ResourceStrings2.GetString(-923443549), new int[1] { 10099 });
        bdea(ResourceStrings2.GetString(-923443543), new int[1] { 10100 });
        bdea(ResourceStrings2.GetString(-923443521), new int[1] { 10101 });
        // The postponed values 10081 to 10087 are passed here, in ascending order.
        bdea(ResourceStrings2.GetString(-923443579), new int[1] { 10081 });
        bdea(ResourceStrings2.GetString(-923443574), new int[1] { 10082 });
        bdea(ResourceStrings2.GetString(-923443553), new int[1] { 10083 });
        bdea(ResourceStrings2.GetString(-923443612), new int[1] { 10084 });
        bdea(ResourceStrings2.GetString(-923443607), new int[1] { 10085 });
        bdea(ResourceStrings2.GetString(-923443586), new int[1] { 10086 });
        bdea(ResourceStrings2.GetString(-923443645), new int[1] { 10087 });
        // These four values, 9827, 9830, 9829 and 9824, are not in numeric order, so the list as a
        // whole is not sorted by value.
        bdea(ResourceStrings2.GetString(-923443640), new int[1] { 9827 });
        bdea(ResourceStrings2.GetString(-923443619), new int[1] { 9830 });
        bdea(ResourceStrings2.GetString(-923443678), new int[1] { 9829 });
        bdea(ResourceStrings2.GetString(-923443657), new int[1] { 9824 });
        // Ten consecutive values, 9312 to 9321, form a separate run before the main run continues.
        bdea(ResourceStrings2.GetString(-923443652), new int[1] { 9312 });
        bdea(ResourceStrings2.GetString(-923443711), new int[1] { 9313 });
        bdea(ResourceStrings2.GetString(-923443690), new int[1] { 9314 });
        bdea(ResourceStrings2.GetString(-923443685), new int[1] { 9315 });
        bdea(ResourceStrings2.GetString(-923443232), new int[1] { 9316 });
        bdea(ResourceStrings2.GetString(-923443211), new int[1] { 9317 });
        bdea(ResourceStrings2.GetString(-923443206), new int[1] { 9318 });
        bdea(ResourceStrings2.GetString(-923443249), new int[1] { 9319 });
        bdea(ResourceStrings2.GetString(-923443244), new int[1] { 9320 });
        bdea(ResourceStrings2.GetString(-923443239), new int[1] { 9321 });
        // The main run resumes at 10102 and climbs by one through 10132.
        bdea(ResourceStrings2.GetString(-923443282), new int[1] { 10102 });
        bdea(ResourceStrings2.GetString(-923443277), new int[1] { 10103 });
        bdea(ResourceStrings2.GetString(-923443272), new int[1] { 10104 });
        bdea(ResourceStrings2.GetString(-923443315), new int[1] { 10105 });
        bdea(ResourceStrings2.GetString(-923443310), new int[1] { 10106 });
        bdea(ResourceStrings2.GetString(-923443353), new int[1] { 10107 });
        bdea(ResourceStrings2.GetString(-923443348), new int[1] { 10108 });
        bdea(ResourceStrings2.GetString(-923443343), new int[1] { 10109 });
        bdea(ResourceStrings2.GetString(-923443386), new int[1] { 10110 });
        bdea(ResourceStrings2.GetString(-923443381), new int[1] { 10111 });
        bdea(ResourceStrings2.GetString(-923443376), new int[1] { 10112 });
        bdea(ResourceStrings2.GetString(-923443419), new int[1] { 10113 });
        bdea(ResourceStrings2.GetString(-923443414), new int[1] { 10114 });
        bdea(ResourceStrings2.GetString(-923443393), new int[1] { 10115 });
        bdea(ResourceStrings2.GetString(-923443452), new int[1] { 10116 });
        bdea(ResourceStrings2.GetString(-923443447), new int[1] { 10117 });
        bdea(ResourceStrings2.GetString(-923443426), new int[1] { 10118 });
        bdea(ResourceStrings2.GetString(-923447069), new int[1] { 10119 });
        bdea(ResourceStrings2.GetString(-923447064), new int[1] { 10120 });
        bdea(ResourceStrings2.GetString(-923447043), new int[1] { 10121 });
        bdea(ResourceStrings2.GetString(-923447102), new int[1] { 10122 });
        bdea(ResourceStrings2.GetString(-923447081), new int[1] { 10123 });
        bdea(ResourceStrings2.GetString(-923447076), new int[1] { 10124 });
        bdea(ResourceStrings2.GetString(-923447135), new int[1] { 10125 });
        bdea(ResourceStrings2.GetString(-923447114), new int[1] { 10126 });
        bdea(ResourceStrings2.GetString(-923447109), new int[1] { 10127 });
        bdea(ResourceStrings2.GetString(-923447168), new int[1] { 10128 });
        bdea(ResourceStrings2.GetString(-923447147), new int[1] { 10129 });
        bdea(ResourceStrings2.GetString(-923447142), new int[1] { 10130 });
        bdea(ResourceStrings2.GetString(-923447185), new int[1] { 10131 });
        bdea(ResourceStrings2.GetString(-923447180), new int[1] { 10132 });
        // 8594, 8596 and 8597 stand where 10133 to 10135 would fall. 8595 is not among them, and
        // the run resumes at 10136.
        bdea(ResourceStrings2.GetString(-923447175), new int[1] { 8594 });
        bdea(ResourceStrings2.GetString(-923447218), new int[1] { 8596 });
        bdea(ResourceStrings2.GetString(-923447213), new int[1] { 8597 });
        bdea(ResourceStrings2.GetString(-923447208), new int[1] { 10136 });
        bdea(ResourceStrings2.GetString(-923447251), new int[1] { 10137 });
        bdea(ResourceStrings2.GetString(-923447246), new int[1] { 10138 });
        bdea(ResourceStrings2.GetString(-923447289), new int[1] { 10139 });
        bdea(ResourceStrings2.GetString(-923447284), new int[1] { 10140 });
        bdea(ResourceStrings2.GetString(-923447279), new int[1] { 10141 });
        bdea(ResourceStrings2.GetString(-923446810), new int[1] { 10142 });
        bdea(ResourceStrings2.GetString(-923446805), new int[1] { 10143 });
        bdea(ResourceStrings2.GetString(-923446800), new int[1] { 10144 });
        bdea(ResourceStrings2.GetString(-923446843), new int[1] { 10145 });
        bdea(ResourceStrings2.GetString(-923446838), new int[1] { 10146 });
        bdea(ResourceStrings2.GetString(-923446817), new int[1] { 10147 });
        bdea(ResourceStrings2.GetString(-923446876), new int[1] { 10148 });
        bdea(ResourceStrings2.GetString(-923446871), new int[1] { 10149 });
        bdea(ResourceStrings2.GetString(-923446850), new int[1] { 10150 });
        bdea(ResourceStrings2.GetString(-923446909), new int[1] { 10151 });
        bdea(ResourceStrings2.GetString(-923446904), new int[1] { 10152 });
        bdea(ResourceStrings2.GetString(-923446883), new int[1] { 10153 });
        bdea(ResourceStrings2.GetString(-923446942), new int[1] { 10154 });
        bdea(ResourceStrings2.GetString(-923446921), new int[1] { 10155 });
        bdea(ResourceStrings2.GetString(-923446916), new int[1] { 10156 });
        bdea(ResourceStrings2.GetString(-923446975), new int[1] { 10157 });
        bdea(ResourceStrings2.GetString(-923446954), new int[1] { 10158 });
        bdea(ResourceStrings2.GetString(-923446949), new int[1] { 10159 });
        // The run goes from 10159 straight to 10161, so 10160 is never passed.
        bdea(ResourceStrings2.GetString(-923447008), new int[1] { 10161 });
        bdea(ResourceStrings2.GetString(-923446987), new int[1] { 10162 });
        bdea(ResourceStrings2.GetString(-923446982), new int[1] { 10163 });
        bdea(ResourceStrings2.GetString(-923447025), new int[1] { 10164 });
        bdea(ResourceStrings2.GetString(-923447020), new int[1] { 10165 });
        bdea(ResourceStrings2.GetString(-923447015), new int[1] { 10166 });
        bdea(ResourceStrings2.GetString(-923446546), new int[1] { 10167 });
        bdea(ResourceStrings2.GetString(-923446541), new int[1] { 10168 });
        bdea(ResourceStrings2.GetString(-923446536), new int[1] { 10169 });
        bdea(ResourceStrings2.GetString(-923446579), new int[1] { 10170 });
        bdea(ResourceStrings2.GetString(-923446574), new int[1] { 10171 });
        bdea(ResourceStrings2.GetString(-923446617), new int[1] { 10172 });
        bdea(ResourceStrings2.GetString(-923446612), new int[1] { 10173 });
        // The last call passes 10174, the highest value in the list.
        bdea(ResourceStrings2.GetString(-923446607), new int[1] { 10174 });
    }

    /// <summary>
    /// Returns the single table built by the static constructor. No locking is needed, because type
    /// initialization has already completed.
    /// </summary>
    public static UnicodeSymbolTable GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Counts the strings the base lookup returns for the symbol. Valid indexes for GetSymbolPart
    /// run from 0 to this count minus one. A null array from the lookup would throw
    /// NullReferenceException here rather than give 0.
    /// </summary>
    public int GetSymbolLength(char symbol)
    {
        return base.__n42eb313af58fabadc7585238(symbol).Length;
    }

    /// <summary>
    /// Repeats the lookup and indexes into its result. A negative index, or one at or past
    /// GetSymbolLength(symbol), throws IndexOutOfRangeException.
    /// </summary>
    public string GetSymbolPart(char symbol, int index)
    {
        return base.__n42eb313af58fabadc7585238(symbol)[index];
    }

    /// <summary>
    /// Returns the base lookup's string for the symbol without further handling.
    /// </summary>
    public string GetSymbolText(char symbol)
    {
        return base.__n41f1a64b7c97654741e56062(symbol);
    }

    /// <summary>
    /// The indexed element is cast to char. In the default unchecked context, a value above 65535
    /// keeps only its low 16 bits, so 70000 (0x11170) would come back as 0x1170, which is 4464. The
    /// index must be below GetCodeUnitCount(text).
    /// </summary>
    public char GetCodeUnitAt(string text, int index)
    {
        return (char)base.__nb60b29dca250e0ce4471985c(text)[index];
    }

    /// <summary>
    /// Gives the element count of the same array GetCodeUnitAt indexes, which makes it the
    /// exclusive upper bound for that method's index.
    /// </summary>
    public int GetCodeUnitCount(string text)
    {
        return base.__nb60b29dca250e0ce4471985c(text).Length;
    }

    /// <summary>
    /// Applies the same char cast as GetCodeUnitAt, but to a single value from a different base
    /// method rather than to an array element.
    /// </summary>
    public char GetFirstCodeUnit(string text)
    {
        return (char)base.__n5b1d2e2b2ffb416204ab72c1(text);
    }
}
