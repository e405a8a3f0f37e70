/// <summary>
/// Builds three alternative Hashtables that map strings from StringTable.GetString to
/// AttributeValue records, and sets inherited margin and scale members to go with each one. Each
/// Create method first writes leftMargin, calls SetScale(2048f), then writes topMargin and
/// bottomMargin, and only then builds and returns a new Hashtable. The methods differ in leftMargin
/// (1139, 1012 or 1241), in which ids they include, and in the number and second string stored for
/// each id. The scale, top and bottom values are the same in all three. Because the methods share
/// these instance members, the method called last decides the current margins.
/// </summary>
internal sealed class ItemTableSource : NameFilter2
{
    /// <summary>
    /// Takes no parameters and has an empty body, so only the implicit NameFilter2 base constructor
    /// runs. The margins and scale keep whatever values that base gives them until one of the
    /// Create methods is called.
    /// </summary>
    public ItemTableSource()
    {
    }

    /// <summary>
    /// Overwrites the inherited margins and scale, then returns a new Hashtable for the default
    /// variant. Every entry follows one shape. The key is StringTable.GetString(id). The value is
    /// an AttributeValue whose first argument is usually the same lookup, whose second is a float
    /// literal, and whose third is either string.Empty or another GetString lookup. Callers must
    /// cast each value back to AttributeValue, because Hashtable stores object. Each call rebuilds
    /// the table from scratch, so two calls return separate tables with separate AttributeValue
    /// instances.
    /// </summary>
    public System.Collections.Hashtable CreateDefaultTable()
    {
        // leftMargin is the only setup value that differs between the three Create methods: 1139
        // here, 1012 in CreateCompactTable and 1241 in CreateExtendedTable. It is written before
        // the table is built. If building the table later throws, this field and the three writes
        // below have already changed and stay changed.
        leftMargin = 1139f;
        // All three methods pass the same 2048 here, so switching tables never changes the scale.
        // The call sits between the leftMargin write and the two vertical writes, in the same
        // order in every method. If SetScale reads or resets any of these members, moving it would
        // change the outcome in all three methods alike.
        SetScale(2048f);
        // topMargin and bottomMargin are the same in all three methods: 1638 and -410. Their span
        // is 1638 - (-410) = 2048, which equals the value passed to SetScale just above.
        topMargin = 1638f;
        // This is the last state write before any table entry is built. Once it runs, all four
        // inherited values hold the default variant's settings. No member of this class records
        // which variant was set last, so callers that need to know must track it themselves.
        bottomMargin = -410f;
        // The collection initializer turns each { key, value } pair into a Hashtable.Add call, in
        // order. Add throws ArgumentException when a key is already present, so if GetString
        // returned equal strings for two key ids, construction would fail at the second. A null
        // key throws ArgumentNullException. No comparer is passed, so keys compare with string
        // equality, which is ordinal and case-sensitive. Key and stored name can differ: the fifth
        // entry is keyed by id 1522569579 but its AttributeValue takes its first argument from
        // 1522569566. Lookups must therefore use the key, not the stored name.
        return new System.Collections.Hashtable {
                {
                    StringTable.GetString(1522931482), new AttributeValue(StringTable.GetString(1522931482), 569f, string.Empty)
                }, {
                    StringTable.GetString(1522570954), new AttributeValue(StringTable.GetString(1522570954), 569f, string.Empty)
                }, {
                    StringTable.GetString(1522570937), new AttributeValue(StringTable.GetString(1522570937), 569f, string.Empty)
                }, {
                    StringTable.GetString(1522904456), new AttributeValue(StringTable.GetString(1522904456), 569f, StringTable.GetString(1522570924))
                }, {
                    StringTable.GetString(1522569579), new AttributeValue(StringTable.GetString(1522569566), 727f, StringTable.GetString(1522569538))
                }, {
                    StringTable.GetString(1522945851), new AttributeValue(StringTable.GetString(1522945851), 0f, StringTable.GetString(1522569714))
                }, {
                    StringTable.GetString(1522664311), new AttributeValue(StringTable.GetString(1522664311), 0f, StringTable.GetString(1522569253))
                }, {
                    StringTable.GetString(1522929370), new AttributeValue(StringTable.GetString(1522929370), 1821f, StringTable.GetString(1522569800))
                }, {
                    StringTable.GetString(1522568638), new AttributeValue(StringTable.GetString(1522568638), 1366f, StringTable.GetString(1522568621))
                }, {
                    StringTable.GetString(1522931961), new AttributeValue(StringTable.GetString(1522931961), 391f, StringTable.GetString(1522569119))
                }, {
                    StringTable.GetString(1522931819), new AttributeValue(StringTable.GetString(1522931819), 682f, StringTable.GetString(1522568800))
                }, {
                    StringTable.GetString(1522931795), new AttributeValue(StringTable.GetString(1522931795), 682f, StringTable.GetString(1522568920))
                }, {
                    StringTable.GetString(1522930764), new AttributeValue(StringTable.GetString(1522930764), 797f, StringTable.GetString(1522567475))
                }, {
                    StringTable.GetString(1522907485), new AttributeValue(StringTable.GetString(1522907485), 1196f, StringTable.GetString(1522567272))
                }, {
                    StringTable.GetString(1522929999), new AttributeValue(StringTable.GetString(1522929999), 569f, StringTable.GetString(1522567190))
                }, {
                    StringTable.GetString(1522985990), new AttributeValue(StringTable.GetString(1522985990), 682f, StringTable.GetString(1522567374))
                }, {
                    StringTable.GetString(1522932884), new AttributeValue(StringTable.GetString(1522932884), 569f, StringTable.GetString(1522567337))
                }, {
                    StringTable.GetString(1522870010), new AttributeValue(StringTable.GetString(1522870010), 569f, StringTable.GetString(1522567305))
                }, {
                    StringTable.GetString(1522932355), new AttributeValue(StringTable.GetString(1522932355), 0f, StringTable.GetString(1522568018))
                }, {
                    StringTable.GetString(1522928618), new AttributeValue(StringTable.GetString(1522928618), 0f, StringTable.GetString(1522567736))
                }, {
                    StringTable.GetString(1522929846), new AttributeValue(StringTable.GetString(1522929846), 0f, StringTable.GetString(1522567902))
                }, {
                    StringTable.GetString(1522685393), new AttributeValue(StringTable.GetString(1522685393), 0f, StringTable.GetString(1522566583))
                }, {
                    StringTable.GetString(1522683104), new AttributeValue(StringTable.GetString(1522683104), 0f, StringTable.GetString(1522566974))
                }, {
                    StringTable.GetString(1522687968), new AttributeValue(StringTable.GetString(1522687968), 0f, StringTable.GetString(1522567124))
                }, {
                    StringTable.GetString(1522738390), new AttributeValue(StringTable.GetString(1522738390), 0f, StringTable.GetString(1522566855))
                }, {
                    StringTable.GetString(1522737459), new AttributeValue(StringTable.GetString(1522737459), 0f, StringTable.GetString(1522565168))
                }, {
                    StringTable.GetString(1522738762), new AttributeValue(StringTable.GetString(1522738762), 0f, StringTable.GetString(1522565296))
                }, {
                    StringTable.GetString(1522687784), new AttributeValue(StringTable.GetString(1522687784), 0f, StringTable.GetString(1522565870))
                }, {
                    StringTable.GetString(1522931419), new AttributeValue(StringTable.GetString(1522931419), 569f, StringTable.GetString(1522580545))
                }, {
                    StringTable.GetString(1522883709), new AttributeValue(StringTable.GetString(1522883709), 569f, StringTable.GetString(1522580506))
                }, {
                    StringTable.GetString(1522580631), new AttributeValue(StringTable.GetString(1522580631), 569f, StringTable.GetString(1522580506))
                }, {
                    StringTable.GetString(1522580613), new AttributeValue(StringTable.GetString(1522580613), 1196f, StringTable.GetString(1522580616))
                }, {
                    StringTable.GetString(1522673545), new AttributeValue(StringTable.GetString(1522673545), 1196f, StringTable.GetString(1522581315))
                }, {
                    StringTable.GetString(1522581254), new AttributeValue(StringTable.GetString(1522581254), 1196f, StringTable.GetString(1522581493))
                }, {
                    StringTable.GetString(1522704708), new AttributeValue(StringTable.GetString(1522704708), 0f, StringTable.GetString(1522581442))
                }, {
                    StringTable.GetString(1522928705), new AttributeValue(StringTable.GetString(1522928705), 2079f, StringTable.GetString(1522581153))
                }, {
                    StringTable.GetString(1522944367), new AttributeValue(StringTable.GetString(1522944367), 1366f, StringTable.GetString(1522580088))
                }, {
                    StringTable.GetString(1523047182), new AttributeValue(StringTable.GetString(1523047182), 1366f, StringTable.GetString(1522580217))
                }, {
                    StringTable.GetString(1522990473), new AttributeValue(StringTable.GetString(1522990473), 1479f, StringTable.GetString(1522578545))
                }, {
                    StringTable.GetString(1522990303), new AttributeValue(StringTable.GetString(1522990303), 1479f, StringTable.GetString(1522579269))
                }, {
                    StringTable.GetString(1522990208), new AttributeValue(StringTable.GetString(1522990208), 1366f, StringTable.GetString(1522578995))
                }, {
                    StringTable.GetString(1523047414), new AttributeValue(StringTable.GetString(1523047414), 1251f, StringTable.GetString(1522579194))
                }, {
                    StringTable.GetString(1523047422), new AttributeValue(StringTable.GetString(1523047422), 1593f, StringTable.GetString(1522579128))
                }, {
                    StringTable.GetString(1523047398), new AttributeValue(StringTable.GetString(1523047398), 1479f, StringTable.GetString(1522577478))
                }, {
                    StringTable.GetString(1523047406), new AttributeValue(StringTable.GetString(1523047406), 569f, StringTable.GetString(1522577420))
                }, {
                    StringTable.GetString(1523047382), new AttributeValue(StringTable.GetString(1523047382), 1024f, StringTable.GetString(1522577646))
                }, {
                    StringTable.GetString(1523047390), new AttributeValue(StringTable.GetString(1523047390), 1366f, StringTable.GetString(1522578248))
                }, {
                    StringTable.GetString(1522990768), new AttributeValue(StringTable.GetString(1522990768), 0f, StringTable.GetString(1522578415))
                }, {
                    StringTable.GetString(1522989418), new AttributeValue(StringTable.GetString(1522989418), 1706f, StringTable.GetString(1522578352))
                }, {
                    StringTable.GetString(1522989334), new AttributeValue(StringTable.GetString(1522989334), 1479f, StringTable.GetString(1522577968))
                }, {
                    StringTable.GetString(1522989174), new AttributeValue(StringTable.GetString(1522989174), 1593f, StringTable.GetString(1522578170))
                }, {
                    StringTable.GetString(1522989155), new AttributeValue(StringTable.GetString(1522989155), 1366f, StringTable.GetString(1522576835))
                }, {
                    StringTable.GetString(1523047366), new AttributeValue(StringTable.GetString(1523047366), 1593f, StringTable.GetString(1522576636))
                }, {
                    StringTable.GetString(1522989294), new AttributeValue(StringTable.GetString(1522989294), 1479f, StringTable.GetString(1522577018))
                }, {
                    StringTable.GetString(1522989216), new AttributeValue(StringTable.GetString(1522989216), 1366f, StringTable.GetString(1522575711))
                }, {
                    StringTable.GetString(1522989827), new AttributeValue(StringTable.GetString(1522989827), 1251f, StringTable.GetString(1522576251))
                }, {
                    StringTable.GetString(1522990079), new AttributeValue(StringTable.GetString(1522990079), 1479f, StringTable.GetString(1522576179))
                }, {
                    StringTable.GetString(1523047374), new AttributeValue(StringTable.GetString(1523047374), 1366f, StringTable.GetString(1522576270))
                }, {
                    StringTable.GetString(1523047350), new AttributeValue(StringTable.GetString(1523047350), 1933f, StringTable.GetString(1522575910))
                }, {
                    StringTable.GetString(1523047358), new AttributeValue(StringTable.GetString(1523047358), 1366f, StringTable.GetString(1522574703))
                }, {
                    StringTable.GetString(1522989671), new AttributeValue(StringTable.GetString(1522989671), 1366f, StringTable.GetString(1522574795))
                }, {
                    StringTable.GetString(1523047334), new AttributeValue(StringTable.GetString(1523047334), 1251f, StringTable.GetString(1522574443))
                }, {
                    StringTable.GetString(1522945202), new AttributeValue(StringTable.GetString(1522945202), 569f, StringTable.GetString(1522574345))
                }, {
                    StringTable.GetString(1522944738), new AttributeValue(StringTable.GetString(1522944738), 569f, StringTable.GetString(1522574529))
                }, {
                    StringTable.GetString(1522929931), new AttributeValue(StringTable.GetString(1522929931), 569f, StringTable.GetString(1522574499))
                }, {
                    StringTable.GetString(1522907461), new AttributeValue(StringTable.GetString(1522907461), 961f, StringTable.GetString(1522575230))
                }, {
                    StringTable.GetString(1522541944), new AttributeValue(StringTable.GetString(1522541944), 0f, StringTable.GetString(1522575161))
                }, {
                    StringTable.GetString(1522575108), new AttributeValue(StringTable.GetString(1522575108), 682f, StringTable.GetString(1522575116))
                }, {
                    StringTable.GetString(1523046966), new AttributeValue(StringTable.GetString(1523046966), 0f, StringTable.GetString(1522575342))
                }, {
                    StringTable.GetString(1523046974), new AttributeValue(StringTable.GetString(1523046974), 0f, StringTable.GetString(1522573579))
                }, {
                    StringTable.GetString(1523046950), new AttributeValue(StringTable.GetString(1523046950), 1024f, StringTable.GetString(1522573565))
                }, {
                    StringTable.GetString(1523046958), new AttributeValue(StringTable.GetString(1523046958), 0f, StringTable.GetString(1522574311))
                }, {
                    StringTable.GetString(1523046934), new AttributeValue(StringTable.GetString(1523046934), 0f, StringTable.GetString(1522574037))
                }, {
                    StringTable.GetString(1523046942), new AttributeValue(StringTable.GetString(1523046942), 569f, StringTable.GetString(1522589145))
                }, {
                    StringTable.GetString(1523046918), new AttributeValue(StringTable.GetString(1523046918), 0f, StringTable.GetString(1522588711))
                }, {
                    StringTable.GetString(1523046926), new AttributeValue(StringTable.GetString(1523046926), 0f, StringTable.GetString(1522589603))
                }, {
                    StringTable.GetString(1523047158), new AttributeValue(StringTable.GetString(1523047158), 455f, StringTable.GetString(1522589436))
                }, {
                    StringTable.GetString(1523047166), new AttributeValue(StringTable.GetString(1523047166), 455f, StringTable.GetString(1522589362))
                }, {
                    StringTable.GetString(1522927972), new AttributeValue(StringTable.GetString(1522927972), 1024f, StringTable.GetString(1522587946))
                }, {
                    StringTable.GetString(1523047142), new AttributeValue(StringTable.GetString(1523047142), 455f, StringTable.GetString(1522588105))
                }, {
                    StringTable.GetString(1523047150), new AttributeValue(StringTable.GetString(1523047150), 1706f, StringTable.GetString(1522588075))
                }, {
                    StringTable.GetString(1523047126), new AttributeValue(StringTable.GetString(1523047126), 0f, StringTable.GetString(1522587785))
                }, {
                    StringTable.GetString(1523047134), new AttributeValue(StringTable.GetString(1523047134), 0f, StringTable.GetString(1522588611))
                }, {
                    StringTable.GetString(1523047110), new AttributeValue(StringTable.GetString(1523047110), 0f, StringTable.GetString(1522588366))
                }, {
                    StringTable.GetString(1523047118), new AttributeValue(StringTable.GetString(1523047118), 0f, StringTable.GetString(1522587029))
                }, {
                    StringTable.GetString(1523047094), new AttributeValue(StringTable.GetString(1523047094), 682f, StringTable.GetString(1522586779))
                }, {
                    StringTable.GetString(1522925827), new AttributeValue(StringTable.GetString(1522925827), 1024f, StringTable.GetString(1522587402))
                }, {
                    StringTable.GetString(1523047102), new AttributeValue(StringTable.GetString(1523047102), 569f, StringTable.GetString(1522585930))
                }, {
                    StringTable.GetString(1523047078), new AttributeValue(StringTable.GetString(1523047078), 0f, StringTable.GetString(1522586000))
                }, {
                    StringTable.GetString(1523047086), new AttributeValue(StringTable.GetString(1523047086), 1024f, StringTable.GetString(1522585823))
                }, {
                    StringTable.GetString(1523047062), new AttributeValue(StringTable.GetString(1523047062), 1479f, StringTable.GetString(1522586485))
                }, {
                    StringTable.GetString(1523047070), new AttributeValue(StringTable.GetString(1523047070), 1024f, StringTable.GetString(1522586597))
                }, {
                    StringTable.GetString(1523047046), new AttributeValue(StringTable.GetString(1523047046), 1024f, StringTable.GetString(1522586209))
                }, {
                    StringTable.GetString(1523047054), new AttributeValue(StringTable.GetString(1523047054), 1024f, StringTable.GetString(1522586259))
                }, {
                    StringTable.GetString(1522869773), new AttributeValue(StringTable.GetString(1522869773), 684f, StringTable.GetString(1522584890))
                }, {
                    StringTable.GetString(1523054120), new AttributeValue(StringTable.GetString(1523054120), 532f, StringTable.GetString(1522584771))
                }, {
                    StringTable.GetString(1522944722), new AttributeValue(StringTable.GetString(1522944722), 684f, StringTable.GetString(1522584750))
                }, {
                    StringTable.GetString(1522560865), new AttributeValue(StringTable.GetString(1522560865), 1196f, StringTable.GetString(1522585138))
                }, {
                    StringTable.GetString(1522583916), new AttributeValue(StringTable.GetString(1522583916), 682f, StringTable.GetString(1522583891))
                }, {
                    StringTable.GetString(1522583815), new AttributeValue(StringTable.GetString(1522583815), 0f, StringTable.GetString(1522583818))
                }, {
                    StringTable.GetString(1522584444), new AttributeValue(StringTable.GetString(1522584444), 0f, StringTable.GetString(1522584419))
                }, {
                    StringTable.GetString(1522584222), new AttributeValue(StringTable.GetString(1522584222), 0f, StringTable.GetString(1522584205))
                }, {
                    StringTable.GetString(1522582639), new AttributeValue(StringTable.GetString(1522582639), 0f, StringTable.GetString(1522582610))
                }, {
                    StringTable.GetString(1522582710), new AttributeValue(StringTable.GetString(1522582710), 532f, StringTable.GetString(1522582693))
                }, {
                    StringTable.GetString(1522583416), new AttributeValue(StringTable.GetString(1522583416), 0f, StringTable.GetString(1522583407))
                }, {
                    StringTable.GetString(1522581976), new AttributeValue(StringTable.GetString(1522581976), 682f, StringTable.GetString(1522581967))
                }, {
                    StringTable.GetString(1522581901), new AttributeValue(StringTable.GetString(1522581901), 1509f, StringTable.GetString(1522581616))
                }, {
                    StringTable.GetString(1522582427), new AttributeValue(StringTable.GetString(1522582427), 758f, StringTable.GetString(1522582414))
                }, {
                    StringTable.GetString(1522597372), new AttributeValue(StringTable.GetString(1522597372), 0f, StringTable.GetString(1522597347))
                }, {
                    StringTable.GetString(1522597250), new AttributeValue(StringTable.GetString(1522597250), 1196f, StringTable.GetString(1522596977))
                }, {
                    StringTable.GetString(1522596954), new AttributeValue(StringTable.GetString(1522596954), 682f, StringTable.GetString(1522567374))
                }, {
                    StringTable.GetString(1522596937), new AttributeValue(StringTable.GetString(1522596937), 1509f, StringTable.GetString(1522596924))
                }, {
                    StringTable.GetString(1522597452), new AttributeValue(StringTable.GetString(1522597452), 1131f, StringTable.GetString(1522597427))
                }, {
                    StringTable.GetString(1522597406), new AttributeValue(StringTable.GetString(1522597406), 819f, StringTable.GetString(1522597389))
                }, {
                    StringTable.GetString(1522596114), new AttributeValue(StringTable.GetString(1522596114), 1124f, StringTable.GetString(1522596097))
                }, {
                    StringTable.GetString(1522596260), new AttributeValue(StringTable.GetString(1522596260), 682f, StringTable.GetString(1522596267))
                }, {
                    StringTable.GetString(1522596004), new AttributeValue(StringTable.GetString(1522596004), 682f, StringTable.GetString(1522596011))
                }, {
                    StringTable.GetString(1522596402), new AttributeValue(StringTable.GetString(1522596402), 682f, StringTable.GetString(1522596385))
                }, {
                    StringTable.GetString(1522596597), new AttributeValue(StringTable.GetString(1522596597), 1180f, StringTable.GetString(1522596600))
                }, {
                    StringTable.GetString(1522595111), new AttributeValue(StringTable.GetString(1522595111), 1100f, StringTable.GetString(1522595114))
                }, {
                    StringTable.GetString(1522595220), new AttributeValue(StringTable.GetString(1522595220), 682f, StringTable.GetString(1522595227))
                }, {
                    StringTable.GetString(1522594917), new AttributeValue(StringTable.GetString(1522594917), 682f, StringTable.GetString(1522594920))
                }, {
                    StringTable.GetString(1522594981), new AttributeValue(StringTable.GetString(1522594981), 682f, StringTable.GetString(1522594984))
                }, {
                    StringTable.GetString(1522595673), new AttributeValue(StringTable.GetString(1522595673), 748f, StringTable.GetString(1522595660))
                }, {
                    StringTable.GetString(1522595435), new AttributeValue(StringTable.GetString(1522595435), 0f, StringTable.GetString(1522595422))
                }, {
                    StringTable.GetString(1522595553), new AttributeValue(StringTable.GetString(1522595553), 1708f, StringTable.GetString(1522595540))
                }, {
                    StringTable.GetString(1522594079), new AttributeValue(StringTable.GetString(1522594079), 1708f, StringTable.GetString(1522594050))
                }, {
                    StringTable.GetString(1522593960), new AttributeValue(StringTable.GetString(1522593960), 1708f, StringTable.GetString(1522593951))
                }, {
                    StringTable.GetString(1522594485), new AttributeValue(StringTable.GetString(1522594485), 1251f, StringTable.GetString(1522594488))
                }, {
                    StringTable.GetString(1522592885), new AttributeValue(StringTable.GetString(1522592885), 1366f, StringTable.GetString(1522592888))
                }, {
                    StringTable.GetString(1522592989), new AttributeValue(StringTable.GetString(1522592989), 1366f, StringTable.GetString(1522592960))
                }, {
                    StringTable.GetString(1522593580), new AttributeValue(StringTable.GetString(1522593580), 1366f, StringTable.GetString(1522593555))
                }, {
                    StringTable.GetString(1522593364), new AttributeValue(StringTable.GetString(1522593364), 1366f, StringTable.GetString(1522593371))
                }, {
                    StringTable.GetString(1522592017), new AttributeValue(StringTable.GetString(1522592017), 1366f, StringTable.GetString(1522592004))
                }, {
                    StringTable.GetString(1522591837), new AttributeValue(StringTable.GetString(1522591837), 1366f, StringTable.GetString(1522591808))
                }, {
                    StringTable.GetString(1522592522), new AttributeValue(StringTable.GetString(1522592522), 2048f, StringTable.GetString(1522592761))
                }, {
                    StringTable.GetString(1522592369), new AttributeValue(StringTable.GetString(1522592369), 1479f, StringTable.GetString(1522592356))
                }, {
                    StringTable.GetString(1522591132), new AttributeValue(StringTable.GetString(1522591132), 1366f, StringTable.GetString(1522591107))
                }, {
                    StringTable.GetString(1522590766), new AttributeValue(StringTable.GetString(1522590766), 1366f, StringTable.GetString(1522590749))
                }, {
                    StringTable.GetString(1522590883), new AttributeValue(StringTable.GetString(1522590883), 1366f, StringTable.GetString(1522590870))
                }, {
                    StringTable.GetString(1522591517), new AttributeValue(StringTable.GetString(1522591517), 1366f, StringTable.GetString(1522591488))
                }, {
                    StringTable.GetString(1522591619), new AttributeValue(StringTable.GetString(1522591619), 569f, StringTable.GetString(1522591350))
                }, {
                    StringTable.GetString(1522591285), new AttributeValue(StringTable.GetString(1522591285), 569f, StringTable.GetString(1522591288))
                }, {
                    StringTable.GetString(1522591457), new AttributeValue(StringTable.GetString(1522591457), 569f, StringTable.GetString(1522591444))
                }, {
                    StringTable.GetString(1522591370), new AttributeValue(StringTable.GetString(1522591370), 569f, StringTable.GetString(1522590073))
                }, {
                    StringTable.GetString(1522589969), new AttributeValue(StringTable.GetString(1522589969), 1479f, StringTable.GetString(1522589956))
                }, {
                    StringTable.GetString(1522589923), new AttributeValue(StringTable.GetString(1522589923), 1479f, StringTable.GetString(1522589910))
                }, {
                    StringTable.GetString(1522590673), new AttributeValue(StringTable.GetString(1522590673), 1593f, StringTable.GetString(1522590660))
                }, {
                    StringTable.GetString(1522590337), new AttributeValue(StringTable.GetString(1522590337), 1593f, StringTable.GetString(1522605428))
                }, {
                    StringTable.GetString(1522605112), new AttributeValue(StringTable.GetString(1522605112), 1593f, StringTable.GetString(1522605103))
                }, {
                    StringTable.GetString(1522606024), new AttributeValue(StringTable.GetString(1522606024), 1593f, StringTable.GetString(1522606015))
                }, {
                    StringTable.GetString(1522604498), new AttributeValue(StringTable.GetString(1522604498), 1593f, StringTable.GetString(1522604481))
                }, {
                    StringTable.GetString(1522604902), new AttributeValue(StringTable.GetString(1522604902), 1196f, StringTable.GetString(1522604885))
                }, {
                    StringTable.GetString(1522605030), new AttributeValue(StringTable.GetString(1522605030), 1593f, StringTable.GetString(1522605013))
                }, {
                    StringTable.GetString(1522603299), new AttributeValue(StringTable.GetString(1522603299), 1479f, StringTable.GetString(1522603286))
                }, {
                    StringTable.GetString(1522603073), new AttributeValue(StringTable.GetString(1522603073), 1479f, StringTable.GetString(1522603060))
                }, {
                    StringTable.GetString(1522603886), new AttributeValue(StringTable.GetString(1522603886), 1479f, StringTable.GetString(1522603869))
                }, {
                    StringTable.GetString(1522603628), new AttributeValue(StringTable.GetString(1522603628), 1479f, StringTable.GetString(1522603603))
                }, {
                    StringTable.GetString(1522602342), new AttributeValue(StringTable.GetString(1522602342), 1366f, StringTable.GetString(1522602325))
                }, {
                    StringTable.GetString(1522602448), new AttributeValue(StringTable.GetString(1522602448), 1366f, StringTable.GetString(1522602439))
                }, {
                    StringTable.GetString(1522602231), new AttributeValue(StringTable.GetString(1522602231), 1251f, StringTable.GetString(1522602234))
                }, {
                    StringTable.GetString(1522602529), new AttributeValue(StringTable.GetString(1522602529), 0f, StringTable.GetString(1522602516))
                }, {
                    StringTable.GetString(1522600980), new AttributeValue(StringTable.GetString(1522600980), 0f, StringTable.GetString(1522600987))
                }, {
                    StringTable.GetString(1522601474), new AttributeValue(StringTable.GetString(1522601474), 0f, StringTable.GetString(1522601713))
                }, {
                    StringTable.GetString(1522600145), new AttributeValue(StringTable.GetString(1522600145), 0f, StringTable.GetString(1522600132))
                }, {
                    StringTable.GetString(1522599230), new AttributeValue(StringTable.GetString(1522599230), 0f, StringTable.GetString(1522599213))
                }, {
                    StringTable.GetString(1522599681), new AttributeValue(StringTable.GetString(1522599681), 0f, StringTable.GetString(1522599924))
                }, {
                    StringTable.GetString(1522597978), new AttributeValue(StringTable.GetString(1522597978), 1821f, StringTable.GetString(1522597961))
                }, {
                    StringTable.GetString(1522598545), new AttributeValue(StringTable.GetString(1522598545), 1024f, StringTable.GetString(1522598532))
                }, {
                    StringTable.GetString(1522613458), new AttributeValue(StringTable.GetString(1522613458), 0f, StringTable.GetString(1522613441))
                }, {
                    StringTable.GetString(1522614185), new AttributeValue(StringTable.GetString(1522614185), 0f, StringTable.GetString(1522614172))
                }, {
                    StringTable.GetString(1522612591), new AttributeValue(StringTable.GetString(1522612591), 0f, StringTable.GetString(1522612562))
                }, {
                    StringTable.GetString(1522612250), new AttributeValue(StringTable.GetString(1522612250), 0f, StringTable.GetString(1522612233))
                }, {
                    StringTable.GetString(1522613173), new AttributeValue(StringTable.GetString(1522613173), 569f, StringTable.GetString(1522613176))
                }, {
                    StringTable.GetString(1522612863), new AttributeValue(StringTable.GetString(1522612863), 569f, StringTable.GetString(1522612834))
                }, {
                    StringTable.GetString(1522612779), new AttributeValue(StringTable.GetString(1522612779), 569f, StringTable.GetString(1522612766))
                }, {
                    StringTable.GetString(1522612924), new AttributeValue(StringTable.GetString(1522612924), 569f, StringTable.GetString(1522612899))
                }, {
                    StringTable.GetString(1522611547), new AttributeValue(StringTable.GetString(1522611547), 0f, StringTable.GetString(1522611534))
                }, {
                    StringTable.GetString(1522611395), new AttributeValue(StringTable.GetString(1522611395), 0f, StringTable.GetString(1522611382))
                }, {
                    StringTable.GetString(1522611777), new AttributeValue(StringTable.GetString(1522611777), 0f, StringTable.GetString(1522611764))
                }, {
                    StringTable.GetString(1522610455), new AttributeValue(StringTable.GetString(1522610455), 0f, StringTable.GetString(1522610458))
                }, {
                    StringTable.GetString(1522610412), new AttributeValue(StringTable.GetString(1522610412), 0f, StringTable.GetString(1522610387))
                }, {
                    StringTable.GetString(1522611090), new AttributeValue(StringTable.GetString(1522611090), 0f, StringTable.GetString(1522611073))
                }, {
                    StringTable.GetString(1522609626), new AttributeValue(StringTable.GetString(1522609626), 0f, StringTable.GetString(1522609609))
                }, {
                    StringTable.GetString(1522609292), new AttributeValue(StringTable.GetString(1522609292), 1124f, StringTable.GetString(1522610035))
                }, {
                    StringTable.GetString(1522609960), new AttributeValue(StringTable.GetString(1522609960), 1251f, StringTable.GetString(1522609951))
                }, {
                    StringTable.GetString(1522609815), new AttributeValue(StringTable.GetString(1522609815), 0f, StringTable.GetString(1522609818))
                }, {
                    StringTable.GetString(1522608549), new AttributeValue(StringTable.GetString(1522608549), 0f, StringTable.GetString(1522608552))
                }, {
                    StringTable.GetString(1522608306), new AttributeValue(StringTable.GetString(1522608306), 0f, StringTable.GetString(1522608289))
                }, {
                    StringTable.GetString(1522609059), new AttributeValue(StringTable.GetString(1522609059), 0f, StringTable.GetString(1522609046))
                }, {
                    StringTable.GetString(1522608789), new AttributeValue(StringTable.GetString(1522608789), 1024f, StringTable.GetString(1522608792))
                }, {
                    StringTable.GetString(1522607505), new AttributeValue(StringTable.GetString(1522607505), 0f, StringTable.GetString(1522607492))
                }, {
                    StringTable.GetString(1522607977), new AttributeValue(StringTable.GetString(1522607977), 1024f, StringTable.GetString(1522607964))
                }, {
                    StringTable.GetString(1522607681), new AttributeValue(StringTable.GetString(1522607681), 569f, StringTable.GetString(1522607671))
                }, {
                    StringTable.GetString(1522607633), new AttributeValue(StringTable.GetString(1522607633), 2048f, StringTable.GetString(1522607623))
                }, {
                    StringTable.GetString(1522606544), new AttributeValue(StringTable.GetString(1522606544), 1933f, StringTable.GetString(1522606534))
                }, {
                    StringTable.GetString(1522607031), new AttributeValue(StringTable.GetString(1522607031), 1366f, StringTable.GetString(1522607013))
                }, {
                    StringTable.GetString(1522606621), new AttributeValue(StringTable.GetString(1522606621), 682f, StringTable.GetString(1522606595))
                }, {
                    StringTable.GetString(1522606797), new AttributeValue(StringTable.GetString(1522606797), 682f, StringTable.GetString(1522606771))
                }, {
                    StringTable.GetString(1522621922), new AttributeValue(StringTable.GetString(1522621922), 682f, StringTable.GetString(1522621904))
                }, {
                    StringTable.GetString(1522621461), new AttributeValue(StringTable.GetString(1522621461), 0f, StringTable.GetString(1522621466))
                }, {
                    StringTable.GetString(1522621671), new AttributeValue(StringTable.GetString(1522621671), 2048f, StringTable.GetString(1522621652))
                }, {
                    StringTable.GetString(1522621622), new AttributeValue(StringTable.GetString(1522621622), 455f, StringTable.GetString(1522621607))
                }, {
                    StringTable.GetString(1522622278), new AttributeValue(StringTable.GetString(1522622278), 455f, StringTable.GetString(1522622263))
                }, {
                    StringTable.GetString(1522622420), new AttributeValue(StringTable.GetString(1522622420), 455f, StringTable.GetString(1522622405))
                }, {
                    StringTable.GetString(1522622074), new AttributeValue(StringTable.GetString(1522622074), 682f, StringTable.GetString(1522622059))
                }, {
                    StringTable.GetString(1522622163), new AttributeValue(StringTable.GetString(1522622163), 682f, StringTable.GetString(1522622144))
                }, {
                    StringTable.GetString(1522620742), new AttributeValue(StringTable.GetString(1522620742), 682f, StringTable.GetString(1522620727))
                }, {
                    StringTable.GetString(1522620875), new AttributeValue(StringTable.GetString(1522620875), 717f, StringTable.GetString(1522620856))
                }, {
                    StringTable.GetString(1522620477), new AttributeValue(StringTable.GetString(1522620477), 2048f, StringTable.GetString(1522620450))
                }, {
                    StringTable.GetString(1522620639), new AttributeValue(StringTable.GetString(1522620639), 682f, StringTable.GetString(1522620620))
                }, {
                    StringTable.GetString(1522620569), new AttributeValue(StringTable.GetString(1522620569), 682f, StringTable.GetString(1522620558))
                }, {
                    StringTable.GetString(1522621251), new AttributeValue(StringTable.GetString(1522621251), 0f, StringTable.GetString(1522621232))
                }, {
                    StringTable.GetString(1522621138), new AttributeValue(StringTable.GetString(1522621138), 2048f, StringTable.GetString(1522621123))
                }, {
                    StringTable.GetString(1522619703), new AttributeValue(StringTable.GetString(1522619703), 1060f, StringTable.GetString(1522619684))
                }, {
                    StringTable.GetString(1522619651), new AttributeValue(StringTable.GetString(1522619651), 1024f, StringTable.GetString(1522619888))
                }, {
                    StringTable.GetString(1522619455), new AttributeValue(StringTable.GetString(1522619455), 1024f, StringTable.GetString(1522619436))
                }, {
                    StringTable.GetString(1522620279), new AttributeValue(StringTable.GetString(1522620279), 1593f, StringTable.GetString(1522620260))
                }, {
                    StringTable.GetString(1522619996), new AttributeValue(StringTable.GetString(1522619996), 1593f, StringTable.GetString(1522619981))
                }}
                    // Ends the return statement. Some values repeat within this table. The entries
                    // keyed 1522883709 and 1522580631 both hold 569 and the third string from id
                    // 1522580506. Those keyed 1522985990 and 1522596954 both hold 682 and id
                    // 1522567374. Each is still a separate AttributeValue object. The first three
                    // entries pass string.Empty as the third argument, and the later ones pass a
                    // GetString lookup. Many entries store 0f, so callers should read zero and
                    // empty as ordinary stored values, not as signs of a missing entry.
                    ;
    }

    /// <summary>
    /// Builds the compact variant the same way as CreateDefaultTable, over mostly the same key ids
    /// but with its own numbers and third-argument ids. For one key, the number may rise, fall, or
    /// switch between zero and nonzero. Id 1522929370 holds 1821 in the default table and 1688
    /// here. Id 1522930764 holds 797 there and 0 here, and 1522704708 holds 0 there and 899 here.
    /// This table has no entry for id 1522931482, which opens the default table, so looking up that
    /// key returns null from the Hashtable indexer.
    /// </summary>
    public System.Collections.Hashtable CreateCompactTable()
    {
        // 1012 is the smallest of the three leftMargin values (default 1139, extended 1241).
        // Calling this after CreateDefaultTable moves leftMargin from 1139 to 1012. A default
        // table already returned to a caller is not touched, because no Hashtable entry refers to
        // these members.
        leftMargin = 1012f;
        // Same scale as the other two methods. The setup here differs from CreateDefaultTable only
        // in the leftMargin value above.
        SetScale(2048f);
        // The vertical values match the other two methods. After this call, only leftMargin and
        // the returned table distinguish the variants. Code that needs to know which variant is
        // active cannot recover it from topMargin or bottomMargin.
        topMargin = 1638f;
        // No GetString call happens until this write completes. A lookup that throws while the
        // table is built therefore leaves all four members already switched to the compact
        // settings.
        bottomMargin = -410f;
        // The stored name does not always match its key. Key 1522618557 holds an AttributeValue
        // named from 1522945851, and key 1522619367 holds one named from 1522664311. The default
        // table keys both of those names under themselves. The reverse also happens: key
        // 1522569579 stores its own name here, where the default table stored 1522569566. A lookup
        // that finds an entry in one table can therefore miss it in another or get a differently
        // named value.
        return new System.Collections.Hashtable {
                {
                    StringTable.GetString(1522570954), new AttributeValue(StringTable.GetString(1522570954), 506f, string.Empty)
                }, {
                    StringTable.GetString(1522570937), new AttributeValue(StringTable.GetString(1522570937), 506f, string.Empty)
                }, {
                    StringTable.GetString(1522904456), new AttributeValue(StringTable.GetString(1522904456), 675f, StringTable.GetString(1522618704))
                }, {
                    StringTable.GetString(1522569579), new AttributeValue(StringTable.GetString(1522569579), 827f, StringTable.GetString(1522618780))
                }, {
                    StringTable.GetString(1522618557), new AttributeValue(StringTable.GetString(1522945851), 0f, StringTable.GetString(1522618532))
                }, {
                    StringTable.GetString(1522619367), new AttributeValue(StringTable.GetString(1522664311), 0f, StringTable.GetString(1522619374))
                }, {
                    StringTable.GetString(1522929370), new AttributeValue(StringTable.GetString(1522929370), 1688f, StringTable.GetString(1522617651))
                }, {
                    StringTable.GetString(1522568638), new AttributeValue(StringTable.GetString(1522568638), 1577f, StringTable.GetString(1522618363))
                }, {
                    StringTable.GetString(1522931961), new AttributeValue(StringTable.GetString(1522931961), 365f, StringTable.GetString(1522616403))
                }, {
                    StringTable.GetString(1522931819), new AttributeValue(StringTable.GetString(1522931819), 675f, StringTable.GetString(1522616551))
                }, {
                    StringTable.GetString(1522931795), new AttributeValue(StringTable.GetString(1522931795), 675f, StringTable.GetString(1522617121))
                }, {
                    StringTable.GetString(1522930764), new AttributeValue(StringTable.GetString(1522930764), 0f, StringTable.GetString(1522616952))
                }, {
                    StringTable.GetString(1522907485), new AttributeValue(StringTable.GetString(1522907485), 1143f, StringTable.GetString(1522615525))
                }, {
                    StringTable.GetString(1522929999), new AttributeValue(StringTable.GetString(1522929999), 506f, StringTable.GetString(1522615460))
                }, {
                    StringTable.GetString(1522985990), new AttributeValue(StringTable.GetString(1522985990), 675f, StringTable.GetString(1522616314))
                }, {
                    StringTable.GetString(1522932884), new AttributeValue(StringTable.GetString(1522932884), 506f, StringTable.GetString(1522616261))
                }, {
                    StringTable.GetString(1522870010), new AttributeValue(StringTable.GetString(1522870010), 563f, StringTable.GetString(1522615912))
                }, {
                    StringTable.GetString(1522932355), new AttributeValue(StringTable.GetString(1522932355), 0f, StringTable.GetString(1522615859))
                }, {
                    StringTable.GetString(1522928618), new AttributeValue(StringTable.GetString(1522928618), 0f, StringTable.GetString(1522614780))
                }, {
                    StringTable.GetString(1522929846), new AttributeValue(StringTable.GetString(1522929846), 0f, StringTable.GetString(1522614343))
                }, {
                    StringTable.GetString(1522685393), new AttributeValue(StringTable.GetString(1522685393), 0f, StringTable.GetString(1522615105))
                }, {
                    StringTable.GetString(1522683104), new AttributeValue(StringTable.GetString(1522683104), 0f, StringTable.GetString(1522614968))
                }, {
                    StringTable.GetString(1522687968), new AttributeValue(StringTable.GetString(1522687968), 0f, StringTable.GetString(1522629974))
                }, {
                    StringTable.GetString(1522738390), new AttributeValue(StringTable.GetString(1522738390), 0f, StringTable.GetString(1522629683))
                }, {
                    StringTable.GetString(1522737459), new AttributeValue(StringTable.GetString(1522737459), 0f, StringTable.GetString(1522630587))
                }, {
                    StringTable.GetString(1522738762), new AttributeValue(StringTable.GetString(1522738762), 0f, StringTable.GetString(1522630235))
                }, {
                    StringTable.GetString(1522687784), new AttributeValue(StringTable.GetString(1522687784), 0f, StringTable.GetString(1522628704))
                }, {
                    StringTable.GetString(1522931419), new AttributeValue(StringTable.GetString(1522931419), 563f, StringTable.GetString(1522629620))
                }, {
                    StringTable.GetString(1522883709), new AttributeValue(StringTable.GetString(1522883709), 563f, StringTable.GetString(1522629194))
                }, {
                    StringTable.GetString(1522580631), new AttributeValue(StringTable.GetString(1522580631), 563f, StringTable.GetString(1522629194))
                }, {
                    StringTable.GetString(1522580613), new AttributeValue(StringTable.GetString(1522580613), 1143f, StringTable.GetString(1522627860))
                }, {
                    StringTable.GetString(1522673545), new AttributeValue(StringTable.GetString(1522673545), 1143f, StringTable.GetString(1522628066))
                }, {
                    StringTable.GetString(1522581254), new AttributeValue(StringTable.GetString(1522581254), 1143f, StringTable.GetString(1522628007))
                }, {
                    StringTable.GetString(1522704708), new AttributeValue(StringTable.GetString(1522704708), 899f, StringTable.GetString(1522627699))
                }, {
                    StringTable.GetString(1522928705), new AttributeValue(StringTable.GetString(1522928705), 1867f, StringTable.GetString(1522628587))
                }, {
                    StringTable.GetString(1522944367), new AttributeValue(StringTable.GetString(1522944367), 1464f, StringTable.GetString(1522626766))
                }, {
                    StringTable.GetString(1523047182), new AttributeValue(StringTable.GetString(1523047182), 1352f, StringTable.GetString(1522627542))
                }, {
                    StringTable.GetString(1522990473), new AttributeValue(StringTable.GetString(1522990473), 1352f, StringTable.GetString(1522625795))
                }, {
                    StringTable.GetString(1522990303), new AttributeValue(StringTable.GetString(1522990303), 1464f, StringTable.GetString(1522625730))
                }, {
                    StringTable.GetString(1522990208), new AttributeValue(StringTable.GetString(1522990208), 1238f, StringTable.GetString(1522626489))
                }, {
                    StringTable.GetString(1523047414), new AttributeValue(StringTable.GetString(1523047414), 1127f, StringTable.GetString(1522624858))
                }, {
                    StringTable.GetString(1523047422), new AttributeValue(StringTable.GetString(1523047422), 1464f, StringTable.GetString(1522624547))
                }, {
                    StringTable.GetString(1523047398), new AttributeValue(StringTable.GetString(1523047398), 1464f, StringTable.GetString(1522625417))
                }, {
                    StringTable.GetString(1523047406), new AttributeValue(StringTable.GetString(1523047406), 675f, StringTable.GetString(1522623778))
                }, {
                    StringTable.GetString(1523047382), new AttributeValue(StringTable.GetString(1523047382), 789f, StringTable.GetString(1522623594))
                }, {
                    StringTable.GetString(1523047390), new AttributeValue(StringTable.GetString(1523047390), 1464f, StringTable.GetString(1522624348))
                }, {
                    StringTable.GetString(1522990768), new AttributeValue(StringTable.GetString(1522990768), 1238f, StringTable.GetString(1522624157))
                }, {
                    StringTable.GetString(1522989418), new AttributeValue(StringTable.GetString(1522989418), 1802f, StringTable.GetString(1522622883))
                }, {
                    StringTable.GetString(1522989334), new AttributeValue(StringTable.GetString(1522989334), 1464f, StringTable.GetString(1522623355))
                }, {
                    StringTable.GetString(1522989174), new AttributeValue(StringTable.GetString(1522989174), 1464f, StringTable.GetString(1522623077))
                }, {
                    StringTable.GetString(1522989155), new AttributeValue(StringTable.GetString(1522989155), 1127f, StringTable.GetString(1522638164))
                }, {
                    StringTable.GetString(1523047366), new AttributeValue(StringTable.GetString(1523047366), 1464f, StringTable.GetString(1522637842))
                }, {
                    StringTable.GetString(1522989294), new AttributeValue(StringTable.GetString(1522989294), 1352f, StringTable.GetString(1522638755))
                }, {
                    StringTable.GetString(1522989216), new AttributeValue(StringTable.GetString(1522989216), 1127f, StringTable.GetString(1522637086))
                }, {
                    StringTable.GetString(1522989827), new AttributeValue(StringTable.GetString(1522989827), 1238f, StringTable.GetString(1522637614))
                }, {
                    StringTable.GetString(1522990079), new AttributeValue(StringTable.GetString(1522990079), 1464f, StringTable.GetString(1522637391))
                }, {
                    StringTable.GetString(1523047374), new AttributeValue(StringTable.GetString(1523047374), 1464f, StringTable.GetString(1522636259))
                }, {
                    StringTable.GetString(1523047350), new AttributeValue(StringTable.GetString(1523047350), 1913f, StringTable.GetString(1522636027))
                }, {
                    StringTable.GetString(1523047358), new AttributeValue(StringTable.GetString(1523047358), 1464f, StringTable.GetString(1522636379))
                }, {
                    StringTable.GetString(1522989671), new AttributeValue(StringTable.GetString(1522989671), 1464f, StringTable.GetString(1522634855))
                }, {
                    StringTable.GetString(1523047334), new AttributeValue(StringTable.GetString(1523047334), 1238f, StringTable.GetString(1522635563))
                }, {
                    StringTable.GetString(1522945202), new AttributeValue(StringTable.GetString(1522945202), 675f, StringTable.GetString(1522635676))
                }, {
                    StringTable.GetString(1522944738), new AttributeValue(StringTable.GetString(1522944738), 563f, StringTable.GetString(1522635370))
                }, {
                    StringTable.GetString(1522929931), new AttributeValue(StringTable.GetString(1522929931), 675f, StringTable.GetString(1522635338))
                }, {
                    StringTable.GetString(1522907461), new AttributeValue(StringTable.GetString(1522907461), 951f, StringTable.GetString(1522635271))
                }, {
                    StringTable.GetString(1522541944), new AttributeValue(StringTable.GetString(1522541944), 0f, StringTable.GetString(1522635461))
                }, {
                    StringTable.GetString(1522575108), new AttributeValue(StringTable.GetString(1522575108), 675f, StringTable.GetString(1522635430))
                }, {
                    StringTable.GetString(1523046966), new AttributeValue(StringTable.GetString(1523046966), 899f, StringTable.GetString(1522635392))
                }, {
                    StringTable.GetString(1523046974), new AttributeValue(StringTable.GetString(1523046974), 0f, StringTable.GetString(1522633860))
                }, {
                    StringTable.GetString(1523046950), new AttributeValue(StringTable.GetString(1523046950), 899f, StringTable.GetString(1522634329))
                }, {
                    StringTable.GetString(1523046958), new AttributeValue(StringTable.GetString(1523046958), 0f, StringTable.GetString(1522632993))
                }, {
                    StringTable.GetString(1523046934), new AttributeValue(StringTable.GetString(1523046934), 899f, StringTable.GetString(1522632867))
                }, {
                    StringTable.GetString(1523046942), new AttributeValue(StringTable.GetString(1523046942), 675f, StringTable.GetString(1522633614))
                }, {
                    StringTable.GetString(1523046918), new AttributeValue(StringTable.GetString(1523046918), 0f, StringTable.GetString(1522632027))
                }, {
                    StringTable.GetString(1523046926), new AttributeValue(StringTable.GetString(1523046926), 0f, StringTable.GetString(1522632309))
                }, {
                    StringTable.GetString(1523047158), new AttributeValue(StringTable.GetString(1523047158), 563f, StringTable.GetString(1522631152))
                }, {
                    StringTable.GetString(1523047166), new AttributeValue(StringTable.GetString(1523047166), 563f, StringTable.GetString(1522630887))
                }, {
                    StringTable.GetString(1522927972), new AttributeValue(StringTable.GetString(1522927972), 0f, StringTable.GetString(1522631592))
                }, {
                    StringTable.GetString(1523047142), new AttributeValue(StringTable.GetString(1523047142), 563f, StringTable.GetString(1522646313))
                }, {
                    StringTable.GetString(1523047150), new AttributeValue(StringTable.GetString(1523047150), 1577f, StringTable.GetString(1522646415))
                }, {
                    StringTable.GetString(1523047126), new AttributeValue(StringTable.GetString(1523047126), 0f, StringTable.GetString(1522646545))
                }, {
                    StringTable.GetString(1523047134), new AttributeValue(StringTable.GetString(1523047134), 0f, StringTable.GetString(1522645426))
                }, {
                    StringTable.GetString(1523047110), new AttributeValue(StringTable.GetString(1523047110), 0f, StringTable.GetString(1522645141))
                }, {
                    StringTable.GetString(1523047118), new AttributeValue(StringTable.GetString(1523047118), 0f, StringTable.GetString(1522645730))
                }, {
                    StringTable.GetString(1523047094), new AttributeValue(StringTable.GetString(1523047094), 675f, StringTable.GetString(1522644353))
                }, {
                    StringTable.GetString(1522925827), new AttributeValue(StringTable.GetString(1522925827), 789f, StringTable.GetString(1522644846))
                }, {
                    StringTable.GetString(1523047102), new AttributeValue(StringTable.GetString(1523047102), 563f, StringTable.GetString(1522644688))
                }, {
                    StringTable.GetString(1523047078), new AttributeValue(StringTable.GetString(1523047078), 0f, StringTable.GetString(1522643226))
                }, {
                    StringTable.GetString(1523047086), new AttributeValue(StringTable.GetString(1523047086), 0f, StringTable.GetString(1522643168))
                }, {
                    StringTable.GetString(1523047062), new AttributeValue(StringTable.GetString(1523047062), 1464f, StringTable.GetString(1522643952))
                }, {
                    StringTable.GetString(1523047070), new AttributeValue(StringTable.GetString(1523047070), 0f, StringTable.GetString(1522643641))
                }, {
                    StringTable.GetString(1523047046), new AttributeValue(StringTable.GetString(1523047046), 0f, StringTable.GetString(1522641965))
                }, {
                    StringTable.GetString(1523047054), new AttributeValue(StringTable.GetString(1523047054), 899f, StringTable.GetString(1522642873))
                }, {
                    StringTable.GetString(1522869773), new AttributeValue(StringTable.GetString(1522869773), 973f, StringTable.GetString(1522642459))
                }, {
                    StringTable.GetString(1523054120), new AttributeValue(StringTable.GetString(1523054120), 405f, StringTable.GetString(1522641331))
                }, {
                    StringTable.GetString(1522944722), new AttributeValue(StringTable.GetString(1522944722), 973f, StringTable.GetString(1522641308))
                }, {
                    StringTable.GetString(1522560865), new AttributeValue(StringTable.GetString(1522560865), 1096f, StringTable.GetString(1522641716))
                }, {
                    StringTable.GetString(1522583916), new AttributeValue(StringTable.GetString(1522583916), 675f, StringTable.GetString(1522641518))
                }, {
                    StringTable.GetString(1522583815), new AttributeValue(StringTable.GetString(1522583815), 0f, StringTable.GetString(1522641555))
                }, {
                    StringTable.GetString(1522584444), new AttributeValue(StringTable.GetString(1522584444), 0f, StringTable.GetString(1522640083))
                }, {
                    StringTable.GetString(1522584222), new AttributeValue(StringTable.GetString(1522584222), 0f, StringTable.GetString(1522639194))
                }, {
                    StringTable.GetString(1522582639), new AttributeValue(StringTable.GetString(1522582639), 0f, StringTable.GetString(1522639054))
                }, {
                    StringTable.GetString(1522582710), new AttributeValue(StringTable.GetString(1522582710), 405f, StringTable.GetString(1522639414))
                }, {
                    StringTable.GetString(1522583416), new AttributeValue(StringTable.GetString(1522583416), 0f, StringTable.GetString(1522639369))
                }, {
                    StringTable.GetString(1522581976), new AttributeValue(StringTable.GetString(1522581976), 675f, StringTable.GetString(1522655034))
                }, {
                    StringTable.GetString(1522581901), new AttributeValue(StringTable.GetString(1522581901), 1540f, StringTable.GetString(1522654818))
                }, {
                    StringTable.GetString(1522582427), new AttributeValue(StringTable.GetString(1522582427), 559f, StringTable.GetString(1522653275))
                }, {
                    StringTable.GetString(1522597372), new AttributeValue(StringTable.GetString(1522597372), 0f, StringTable.GetString(1522654094))
                }, {
                    StringTable.GetString(1522597250), new AttributeValue(StringTable.GetString(1522597250), 1143f, StringTable.GetString(1522653730))
                }, {
                    StringTable.GetString(1522596954), new AttributeValue(StringTable.GetString(1522596954), 675f, StringTable.GetString(1522616314))
                }, {
                    StringTable.GetString(1522596937), new AttributeValue(StringTable.GetString(1522596937), 1540f, StringTable.GetString(1522653941))
                }, {
                    StringTable.GetString(1522597452), new AttributeValue(StringTable.GetString(1522597452), 0f, StringTable.GetString(1522653040))
                }, {
                    StringTable.GetString(1522597406), new AttributeValue(StringTable.GetString(1522597406), 810f, StringTable.GetString(1522653021))
                }, {
                    StringTable.GetString(1522596114), new AttributeValue(StringTable.GetString(1522596114), 1112f, StringTable.GetString(1522652797))
                }, {
                    StringTable.GetString(1522596260), new AttributeValue(StringTable.GetString(1522596260), 607f, StringTable.GetString(1522652716))
                }, {
                    StringTable.GetString(1522596004), new AttributeValue(StringTable.GetString(1522596004), 607f, StringTable.GetString(1522651459))
                }, {
                    StringTable.GetString(1522596402), new AttributeValue(StringTable.GetString(1522596402), 675f, StringTable.GetString(1522651363))
                }, {
                    StringTable.GetString(1522596597), new AttributeValue(StringTable.GetString(1522596597), 1168f, StringTable.GetString(1522651316))
                }, {
                    StringTable.GetString(1522595111), new AttributeValue(StringTable.GetString(1522595111), 918f, StringTable.GetString(1522651668))
                }, {
                    StringTable.GetString(1522595220), new AttributeValue(StringTable.GetString(1522595220), 675f, StringTable.GetString(1522651802))
                }, {
                    StringTable.GetString(1522594917), new AttributeValue(StringTable.GetString(1522594917), 675f, StringTable.GetString(1522650407))
                }, {
                    StringTable.GetString(1522594981), new AttributeValue(StringTable.GetString(1522594981), 607f, StringTable.GetString(1522650226))
                }, {
                    StringTable.GetString(1522595673), new AttributeValue(StringTable.GetString(1522595673), 628f, StringTable.GetString(1522650328))
                }, {
                    StringTable.GetString(1522595435), new AttributeValue(StringTable.GetString(1522595435), 0f, StringTable.GetString(1522651111))
                }, {
                    StringTable.GetString(1522595553), new AttributeValue(StringTable.GetString(1522595553), 1520f, StringTable.GetString(1522651019))
                }, {
                    StringTable.GetString(1522594079), new AttributeValue(StringTable.GetString(1522594079), 1520f, StringTable.GetString(1522649442))
                }, {
                    StringTable.GetString(1522593960), new AttributeValue(StringTable.GetString(1522593960), 1520f, StringTable.GetString(1522649288))
                }, {
                    StringTable.GetString(1522594485), new AttributeValue(StringTable.GetString(1522594485), 899f, StringTable.GetString(1522649615))
                }, {
                    StringTable.GetString(1522592885), new AttributeValue(StringTable.GetString(1522592885), 1464f, StringTable.GetString(1522648477))
                }, {
                    StringTable.GetString(1522592989), new AttributeValue(StringTable.GetString(1522592989), 1464f, StringTable.GetString(1522648217))
                }, {
                    StringTable.GetString(1522593580), new AttributeValue(StringTable.GetString(1522593580), 1464f, StringTable.GetString(1522648972))
                }, {
                    StringTable.GetString(1522593364), new AttributeValue(StringTable.GetString(1522593364), 1464f, StringTable.GetString(1522647401))
                }, {
                    StringTable.GetString(1522592017), new AttributeValue(StringTable.GetString(1522592017), 1464f, StringTable.GetString(1522647226))
                }, {
                    StringTable.GetString(1522591837), new AttributeValue(StringTable.GetString(1522591837), 1464f, StringTable.GetString(1522647567))
                }, {
                    StringTable.GetString(1522592522), new AttributeValue(StringTable.GetString(1522592522), 1802f, StringTable.GetString(1522662489))
                }, {
                    StringTable.GetString(1522592369), new AttributeValue(StringTable.GetString(1522592369), 1352f, StringTable.GetString(1522663037))
                }, {
                    StringTable.GetString(1522591132), new AttributeValue(StringTable.GetString(1522591132), 1238f, StringTable.GetString(1522661762))
                }, {
                    StringTable.GetString(1522590766), new AttributeValue(StringTable.GetString(1522590766), 1238f, StringTable.GetString(1522662144))
                }, {
                    StringTable.GetString(1522590883), new AttributeValue(StringTable.GetString(1522590883), 1238f, StringTable.GetString(1522662025))
                }, {
                    StringTable.GetString(1522591517), new AttributeValue(StringTable.GetString(1522591517), 1238f, StringTable.GetString(1522660588))
                }, {
                    StringTable.GetString(1522591619), new AttributeValue(StringTable.GetString(1522591619), 675f, StringTable.GetString(1522661066))
                }, {
                    StringTable.GetString(1522591285), new AttributeValue(StringTable.GetString(1522591285), 675f, StringTable.GetString(1522659799))
                }, {
                    StringTable.GetString(1522591457), new AttributeValue(StringTable.GetString(1522591457), 675f, StringTable.GetString(1522659579))
                }, {
                    StringTable.GetString(1522591370), new AttributeValue(StringTable.GetString(1522591370), 675f, StringTable.GetString(1522660325))
                }, {
                    StringTable.GetString(1522589969), new AttributeValue(StringTable.GetString(1522589969), 1464f, StringTable.GetString(1522658671))
                }, {
                    StringTable.GetString(1522589923), new AttributeValue(StringTable.GetString(1522589923), 1464f, StringTable.GetString(1522658367))
                }, {
                    StringTable.GetString(1522590673), new AttributeValue(StringTable.GetString(1522590673), 1464f, StringTable.GetString(1522658915))
                }, {
                    StringTable.GetString(1522590337), new AttributeValue(StringTable.GetString(1522590337), 1464f, StringTable.GetString(1522657591))
                }, {
                    StringTable.GetString(1522605112), new AttributeValue(StringTable.GetString(1522605112), 1464f, StringTable.GetString(1522657282))
                }, {
                    StringTable.GetString(1522606024), new AttributeValue(StringTable.GetString(1522606024), 1464f, StringTable.GetString(1522658231))
                }, {
                    StringTable.GetString(1522604498), new AttributeValue(StringTable.GetString(1522604498), 1464f, StringTable.GetString(1522656744))
                }, {
                    StringTable.GetString(1522604902), new AttributeValue(StringTable.GetString(1522604902), 1143f, StringTable.GetString(1522657029))
                }, {
                    StringTable.GetString(1522605030), new AttributeValue(StringTable.GetString(1522605030), 1464f, StringTable.GetString(1522657192))
                }, {
                    StringTable.GetString(1522603299), new AttributeValue(StringTable.GetString(1522603299), 1464f, StringTable.GetString(1522655700))
                }, {
                    StringTable.GetString(1522603073), new AttributeValue(StringTable.GetString(1522603073), 1464f, StringTable.GetString(1522656109))
                }, {
                    StringTable.GetString(1522603886), new AttributeValue(StringTable.GetString(1522603886), 1464f, StringTable.GetString(1522655981))
                }, {
                    StringTable.GetString(1522603628), new AttributeValue(StringTable.GetString(1522603628), 1464f, StringTable.GetString(1523457115))
                }, {
                    StringTable.GetString(1522602342), new AttributeValue(StringTable.GetString(1522602342), 1464f, StringTable.GetString(1523457592))
                }, {
                    StringTable.GetString(1522602448), new AttributeValue(StringTable.GetString(1522602448), 1127f, StringTable.GetString(1523456456))
                }, {
                    StringTable.GetString(1522602231), new AttributeValue(StringTable.GetString(1522602231), 0f, StringTable.GetString(1523456815))
                }, {
                    StringTable.GetString(1522602529), new AttributeValue(StringTable.GetString(1522602529), 899f, StringTable.GetString(1523455325))
                }, {
                    StringTable.GetString(1522600980), new AttributeValue(StringTable.GetString(1522600980), 899f, StringTable.GetString(1523455797))
                }, {
                    StringTable.GetString(1522601474), new AttributeValue(StringTable.GetString(1522601474), 899f, StringTable.GetString(1523454228))
                }, {
                    StringTable.GetString(1522600145), new AttributeValue(StringTable.GetString(1522600145), 899f, StringTable.GetString(1523454957))
                }, {
                    StringTable.GetString(1522599230), new AttributeValue(StringTable.GetString(1522599230), 899f, StringTable.GetString(1523452970))
                }, {
                    StringTable.GetString(1522599681), new AttributeValue(StringTable.GetString(1522599681), 899f, StringTable.GetString(1523452267))
                }, {
                    StringTable.GetString(1522597978), new AttributeValue(StringTable.GetString(1522597978), 1352f, StringTable.GetString(1523452817))
                }, {
                    StringTable.GetString(1522598545), new AttributeValue(StringTable.GetString(1522598545), 899f, StringTable.GetString(1523451105))
                }, {
                    StringTable.GetString(1522613458), new AttributeValue(StringTable.GetString(1522613458), 899f, StringTable.GetString(1523451423))
                }, {
                    StringTable.GetString(1522614185), new AttributeValue(StringTable.GetString(1522614185), 899f, StringTable.GetString(1523450335))
                }, {
                    StringTable.GetString(1522612591), new AttributeValue(StringTable.GetString(1522612591), 899f, StringTable.GetString(1523449990))
                }, {
                    StringTable.GetString(1522612250), new AttributeValue(StringTable.GetString(1522612250), 899f, StringTable.GetString(1523450407))
                }, {
                    StringTable.GetString(1522613173), new AttributeValue(StringTable.GetString(1522613173), 563f, StringTable.GetString(1523465292))
                }, {
                    StringTable.GetString(1522612863), new AttributeValue(StringTable.GetString(1522612863), 563f, StringTable.GetString(1523465344))
                }, {
                    StringTable.GetString(1522612779), new AttributeValue(StringTable.GetString(1522612779), 563f, StringTable.GetString(1523466190))
                }, {
                    StringTable.GetString(1522612924), new AttributeValue(StringTable.GetString(1522612924), 563f, StringTable.GetString(1523465955))
                }, {
                    StringTable.GetString(1522611547), new AttributeValue(StringTable.GetString(1522611547), 0f, StringTable.GetString(1523464588))
                }, {
                    StringTable.GetString(1522611395), new AttributeValue(StringTable.GetString(1522611395), 0f, StringTable.GetString(1523465184))
                }, {
                    StringTable.GetString(1522611777), new AttributeValue(StringTable.GetString(1522611777), 0f, StringTable.GetString(1523463606))
                }, {
                    StringTable.GetString(1522610455), new AttributeValue(StringTable.GetString(1522610455), 0f, StringTable.GetString(1523463298))
                }, {
                    StringTable.GetString(1522610412), new AttributeValue(StringTable.GetString(1522610412), 0f, StringTable.GetString(1523463745))
                }, {
                    StringTable.GetString(1522611090), new AttributeValue(StringTable.GetString(1522611090), 0f, StringTable.GetString(1523462642))
                }, {
                    StringTable.GetString(1522609626), new AttributeValue(StringTable.GetString(1522609626), 0f, StringTable.GetString(1523462943))
                }, {
                    StringTable.GetString(1522609292), new AttributeValue(StringTable.GetString(1522609292), 1112f, StringTable.GetString(1523461424))
                }, {
                    StringTable.GetString(1522609960), new AttributeValue(StringTable.GetString(1522609960), 0f, StringTable.GetString(1523461212))
                }, {
                    StringTable.GetString(1522609815), new AttributeValue(StringTable.GetString(1522609815), 0f, StringTable.GetString(1523462101))
                }, {
                    StringTable.GetString(1522608549), new AttributeValue(StringTable.GetString(1522608549), 0f, StringTable.GetString(1523461780))
                }, {
                    StringTable.GetString(1522608306), new AttributeValue(StringTable.GetString(1522608306), 0f, StringTable.GetString(1523460190))
                }, {
                    StringTable.GetString(1522609059), new AttributeValue(StringTable.GetString(1522609059), 0f, StringTable.GetString(1523461118))
                }, {
                    StringTable.GetString(1522608789), new AttributeValue(StringTable.GetString(1522608789), 0f, StringTable.GetString(1523459334))
                }, {
                    StringTable.GetString(1522607505), new AttributeValue(StringTable.GetString(1522607505), 0f, StringTable.GetString(1523459966))
                }, {
                    StringTable.GetString(1522607977), new AttributeValue(StringTable.GetString(1522607977), 0f, StringTable.GetString(1523459760))
                }, {
                    StringTable.GetString(1522607681), new AttributeValue(StringTable.GetString(1522607681), 563f, StringTable.GetString(1523458185))
                }, {
                    StringTable.GetString(1522607633), new AttributeValue(StringTable.GetString(1522607633), 1802f, StringTable.GetString(1523459051))
                }, {
                    StringTable.GetString(1522606544), new AttributeValue(StringTable.GetString(1522606544), 1464f, StringTable.GetString(1523473828))
                }, {
                    StringTable.GetString(1522607031), new AttributeValue(StringTable.GetString(1522607031), 1464f, StringTable.GetString(1523474350))
                }, {
                    StringTable.GetString(1522606621), new AttributeValue(StringTable.GetString(1522606621), 675f, StringTable.GetString(1523472799))
                }, {
                    StringTable.GetString(1522606797), new AttributeValue(StringTable.GetString(1522606797), 675f, StringTable.GetString(1523472479))
                }, {
                    StringTable.GetString(1522621922), new AttributeValue(StringTable.GetString(1522621922), 675f, StringTable.GetString(1523472527))
                }, {
                    StringTable.GetString(1522621461), new AttributeValue(StringTable.GetString(1522621461), 0f, StringTable.GetString(1523473343))
                }, {
                    StringTable.GetString(1522621671), new AttributeValue(StringTable.GetString(1522621671), 2027f, StringTable.GetString(1523473305))
                }, {
                    StringTable.GetString(1522621622), new AttributeValue(StringTable.GetString(1522621622), 675f, StringTable.GetString(1523473019))
                }, {
                    StringTable.GetString(1522622278), new AttributeValue(StringTable.GetString(1522622278), 675f, StringTable.GetString(1523473042))
                }, {
                    StringTable.GetString(1522622420), new AttributeValue(StringTable.GetString(1522622420), 675f, StringTable.GetString(1523471812))
                }, {
                    StringTable.GetString(1522622074), new AttributeValue(StringTable.GetString(1522622074), 899f, StringTable.GetString(1523471386))
                }, {
                    StringTable.GetString(1522622163), new AttributeValue(StringTable.GetString(1522622163), 899f, StringTable.GetString(1523472272))
                }, {
                    StringTable.GetString(1522620742), new AttributeValue(StringTable.GetString(1522620742), 899f, StringTable.GetString(1523470636))
                }, {
                    StringTable.GetString(1522620875), new AttributeValue(StringTable.GetString(1522620875), 709f, StringTable.GetString(1523470524))
                }, {
                    StringTable.GetString(1522620477), new AttributeValue(StringTable.GetString(1522620477), 2027f, StringTable.GetString(1523471172))
                }, {
                    StringTable.GetString(1522620639), new AttributeValue(StringTable.GetString(1522620639), 675f, StringTable.GetString(1523470944))
                }, {
                    StringTable.GetString(1522620569), new AttributeValue(StringTable.GetString(1522620569), 675f, StringTable.GetString(1523470898))
                }, {
                    StringTable.GetString(1522621251), new AttributeValue(StringTable.GetString(1522621251), 0f, StringTable.GetString(1523471092))
                }, {
                    StringTable.GetString(1522621138), new AttributeValue(StringTable.GetString(1522621138), 1986f, StringTable.GetString(1523469736))
                }, {
                    StringTable.GetString(1522619703), new AttributeValue(StringTable.GetString(1522619703), 905f, StringTable.GetString(1523470294))
                }, {
                    StringTable.GetString(1522619651), new AttributeValue(StringTable.GetString(1522619651), 1127f, StringTable.GetString(1523470262))
                }, {
                    StringTable.GetString(1522619455), new AttributeValue(StringTable.GetString(1522619455), 1127f, StringTable.GetString(1523468554))
                }, {
                    StringTable.GetString(1522620279), new AttributeValue(StringTable.GetString(1522620279), 1913f, StringTable.GetString(1523468422))
                }, {
                    StringTable.GetString(1522619996), new AttributeValue(StringTable.GetString(1522619996), 1913f, StringTable.GetString(1523467638))
                }}
                    // Ends the compact table. As in the default table, the entries keyed
                    // 1522985990 and 1522596954 share both their number and their third id: 675
                    // and 1522616314 here. The entries keyed 1522883709 and 1522580631 share 563
                    // and 1522629194. Only the first two entries pass string.Empty as the third
                    // argument; every later one uses a GetString lookup.
                    ;
    }

    /// <summary>
    /// Builds the extended variant, with the same setup order as the other two methods. Almost
    /// every entry stores 0f as its number. Only the last five carry nonzero values: 875, 2482,
    /// 2482, 3723 and 3723. The last four are larger than every number in the other two tables,
    /// whose largest is 2079 in the default table. Code that reads the number must accept zero for
    /// most keys and values above 2048 for a few.
    /// </summary>
    public System.Collections.Hashtable CreateExtendedTable()
    {
        // 1241 is the largest of the three leftMargin values. The three writes that follow repeat
        // the other methods exactly.
        leftMargin = 1241f;
        // SetScale still gets 2048, although this table holds numbers above it (2482 and 3723).
        // Nothing in this method scales the stored numbers or checks them against that value.
        SetScale(2048f);
        topMargin = 1638f;
        // After this line, all four inherited values hold the extended settings. The table below
        // is built from GetString lookups and literals only and reads none of them.
        bottomMargin = -410f;
        // The first key, 1523468158, stores a name from 1522904456, which is a key in the other
        // two tables but not here. Key 1523511807 appears in neither other table, and its entry
        // shares third id 1523511652 with the entry keyed 1522595220. Third ids also repeat across
        // other keys here: 1523475182 for 1522944367 and 1522592885, and 1523490256 for 1523047182
        // and 1522593580. Ids 1522931482, 1522570954, 1522570937, 1522580631, 1522606797 and
        // 1522607681 have no entry here, so lookups for them return null.
        return new System.Collections.Hashtable {
                {
                    StringTable.GetString(1523468158), new AttributeValue(StringTable.GetString(1522904456), 0f, StringTable.GetString(1523468129))
                }, {
                    StringTable.GetString(1522569579), new AttributeValue(StringTable.GetString(1522569579), 0f, StringTable.GetString(1523467881))
                }, {
                    StringTable.GetString(1522945851), new AttributeValue(StringTable.GetString(1522945851), 0f, StringTable.GetString(1523467990))
                }, {
                    StringTable.GetString(1522664311), new AttributeValue(StringTable.GetString(1522664311), 0f, StringTable.GetString(1523466288))
                }, {
                    StringTable.GetString(1522929370), new AttributeValue(StringTable.GetString(1522929370), 0f, StringTable.GetString(1523467007))
                }, {
                    StringTable.GetString(1522568638), new AttributeValue(StringTable.GetString(1522568638), 0f, StringTable.GetString(1523481629))
                }, {
                    StringTable.GetString(1522931961), new AttributeValue(StringTable.GetString(1522931961), 0f, StringTable.GetString(1523482138))
                }, {
                    StringTable.GetString(1522931819), new AttributeValue(StringTable.GetString(1522931819), 0f, StringTable.GetString(1523482297))
                }, {
                    StringTable.GetString(1522931795), new AttributeValue(StringTable.GetString(1522931795), 0f, StringTable.GetString(1523480990))
                }, {
                    StringTable.GetString(1522930764), new AttributeValue(StringTable.GetString(1522930764), 0f, StringTable.GetString(1523481458))
                }, {
                    StringTable.GetString(1522907485), new AttributeValue(StringTable.GetString(1522907485), 0f, StringTable.GetString(1523481119))
                }, {
                    StringTable.GetString(1522929999), new AttributeValue(StringTable.GetString(1522929999), 0f, StringTable.GetString(1523479854))
                }, {
                    StringTable.GetString(1522985990), new AttributeValue(StringTable.GetString(1522985990), 0f, StringTable.GetString(1523480006))
                }, {
                    StringTable.GetString(1522932884), new AttributeValue(StringTable.GetString(1522932884), 0f, StringTable.GetString(1523479968))
                }, {
                    StringTable.GetString(1522870010), new AttributeValue(StringTable.GetString(1522870010), 0f, StringTable.GetString(1523479587))
                }, {
                    StringTable.GetString(1522932355), new AttributeValue(StringTable.GetString(1522932355), 0f, StringTable.GetString(1523479721))
                }, {
                    StringTable.GetString(1522928618), new AttributeValue(StringTable.GetString(1522928618), 0f, StringTable.GetString(1523480078))
                }, {
                    StringTable.GetString(1522929846), new AttributeValue(StringTable.GetString(1522929846), 0f, StringTable.GetString(1523478841))
                }, {
                    StringTable.GetString(1522685393), new AttributeValue(StringTable.GetString(1522685393), 0f, StringTable.GetString(1523478732))
                }, {
                    StringTable.GetString(1522683104), new AttributeValue(StringTable.GetString(1522683104), 0f, StringTable.GetString(1523479264))
                }, {
                    StringTable.GetString(1522687968), new AttributeValue(StringTable.GetString(1522687968), 0f, StringTable.GetString(1523477782))
                }, {
                    StringTable.GetString(1522738390), new AttributeValue(StringTable.GetString(1522738390), 0f, StringTable.GetString(1523477652))
                }, {
                    StringTable.GetString(1522737459), new AttributeValue(StringTable.GetString(1522737459), 0f, StringTable.GetString(1523478239))
                }, {
                    StringTable.GetString(1522738762), new AttributeValue(StringTable.GetString(1522738762), 0f, StringTable.GetString(1523476797))
                }, {
                    StringTable.GetString(1522687784), new AttributeValue(StringTable.GetString(1522687784), 0f, StringTable.GetString(1523477332))
                }, {
                    StringTable.GetString(1522931419), new AttributeValue(StringTable.GetString(1522931419), 0f, StringTable.GetString(1523475828))
                }, {
                    StringTable.GetString(1522883709), new AttributeValue(StringTable.GetString(1522883709), 0f, StringTable.GetString(1523475897))
                }, {
                    StringTable.GetString(1522580613), new AttributeValue(StringTable.GetString(1522580613), 0f, StringTable.GetString(1523475667))
                }, {
                    StringTable.GetString(1522673545), new AttributeValue(StringTable.GetString(1522673545), 0f, StringTable.GetString(1523476288))
                }, {
                    StringTable.GetString(1522581254), new AttributeValue(StringTable.GetString(1522581254), 0f, StringTable.GetString(1523476352))
                }, {
                    StringTable.GetString(1522704708), new AttributeValue(StringTable.GetString(1522704708), 0f, StringTable.GetString(1523476220))
                }, {
                    StringTable.GetString(1522928705), new AttributeValue(StringTable.GetString(1522928705), 0f, StringTable.GetString(1523474483))
                }, {
                    StringTable.GetString(1522944367), new AttributeValue(StringTable.GetString(1522944367), 0f, StringTable.GetString(1523475182))
                }, {
                    StringTable.GetString(1523047182), new AttributeValue(StringTable.GetString(1523047182), 0f, StringTable.GetString(1523490256))
                }, {
                    StringTable.GetString(1522990473), new AttributeValue(StringTable.GetString(1522990473), 0f, StringTable.GetString(1523490599))
                }, {
                    StringTable.GetString(1522990303), new AttributeValue(StringTable.GetString(1522990303), 0f, StringTable.GetString(1523489084))
                }, {
                    StringTable.GetString(1522990208), new AttributeValue(StringTable.GetString(1522990208), 0f, StringTable.GetString(1523488988))
                }, {
                    StringTable.GetString(1523047414), new AttributeValue(StringTable.GetString(1523047414), 0f, StringTable.GetString(1523489689))
                }, {
                    StringTable.GetString(1523047422), new AttributeValue(StringTable.GetString(1523047422), 0f, StringTable.GetString(1523488069))
                }, {
                    StringTable.GetString(1523047398), new AttributeValue(StringTable.GetString(1523047398), 0f, StringTable.GetString(1523488551))
                }, {
                    StringTable.GetString(1523047406), new AttributeValue(StringTable.GetString(1523047406), 0f, StringTable.GetString(1523488493))
                }, {
                    StringTable.GetString(1523047382), new AttributeValue(StringTable.GetString(1523047382), 0f, StringTable.GetString(1523487217))
                }, {
                    StringTable.GetString(1523047390), new AttributeValue(StringTable.GetString(1523047390), 0f, StringTable.GetString(1523486891))
                }, {
                    StringTable.GetString(1522990768), new AttributeValue(StringTable.GetString(1522990768), 0f, StringTable.GetString(1523487262))
                }, {
                    StringTable.GetString(1522989418), new AttributeValue(StringTable.GetString(1522989418), 0f, StringTable.GetString(1523486015))
                }, {
                    StringTable.GetString(1522989334), new AttributeValue(StringTable.GetString(1522989334), 0f, StringTable.GetString(1523485934))
                }, {
                    StringTable.GetString(1522989174), new AttributeValue(StringTable.GetString(1522989174), 0f, StringTable.GetString(1523486635))
                }, {
                    StringTable.GetString(1522989155), new AttributeValue(StringTable.GetString(1522989155), 0f, StringTable.GetString(1523486361))
                }, {
                    StringTable.GetString(1523047366), new AttributeValue(StringTable.GetString(1523047366), 0f, StringTable.GetString(1523484728))
                }, {
                    StringTable.GetString(1522989294), new AttributeValue(StringTable.GetString(1522989294), 0f, StringTable.GetString(1523485248))
                }, {
                    StringTable.GetString(1522989216), new AttributeValue(StringTable.GetString(1522989216), 0f, StringTable.GetString(1523484107))
                }, {
                    StringTable.GetString(1522989827), new AttributeValue(StringTable.GetString(1522989827), 0f, StringTable.GetString(1523484281))
                }, {
                    StringTable.GetString(1522990079), new AttributeValue(StringTable.GetString(1522990079), 0f, StringTable.GetString(1523482975))
                }, {
                    StringTable.GetString(1523047374), new AttributeValue(StringTable.GetString(1523047374), 0f, StringTable.GetString(1523482638))
                }, {
                    StringTable.GetString(1523047350), new AttributeValue(StringTable.GetString(1523047350), 0f, StringTable.GetString(1523483614))
                }, {
                    StringTable.GetString(1523047358), new AttributeValue(StringTable.GetString(1523047358), 0f, StringTable.GetString(1523483294))
                }, {
                    StringTable.GetString(1522989671), new AttributeValue(StringTable.GetString(1522989671), 0f, StringTable.GetString(1523498023))
                }, {
                    StringTable.GetString(1523047334), new AttributeValue(StringTable.GetString(1523047334), 0f, StringTable.GetString(1523498753))
                }, {
                    StringTable.GetString(1522945202), new AttributeValue(StringTable.GetString(1522945202), 0f, StringTable.GetString(1523498602))
                }, {
                    StringTable.GetString(1522944738), new AttributeValue(StringTable.GetString(1522944738), 0f, StringTable.GetString(1523498704))
                }, {
                    StringTable.GetString(1522929931), new AttributeValue(StringTable.GetString(1522929931), 0f, StringTable.GetString(1523497311))
                }, {
                    StringTable.GetString(1522907461), new AttributeValue(StringTable.GetString(1522907461), 0f, StringTable.GetString(1523497409))
                }, {
                    StringTable.GetString(1522541944), new AttributeValue(StringTable.GetString(1522541944), 0f, StringTable.GetString(1523497005))
                }, {
                    StringTable.GetString(1522575108), new AttributeValue(StringTable.GetString(1522575108), 0f, StringTable.GetString(1523497151))
                }, {
                    StringTable.GetString(1523046966), new AttributeValue(StringTable.GetString(1523046966), 0f, StringTable.GetString(1523497772))
                }, {
                    StringTable.GetString(1523046974), new AttributeValue(StringTable.GetString(1523046974), 0f, StringTable.GetString(1523496261))
                }, {
                    StringTable.GetString(1523046950), new AttributeValue(StringTable.GetString(1523046950), 0f, StringTable.GetString(1523496162))
                }, {
                    StringTable.GetString(1523046958), new AttributeValue(StringTable.GetString(1523046958), 0f, StringTable.GetString(1523496544))
                }, {
                    StringTable.GetString(1523046934), new AttributeValue(StringTable.GetString(1523046934), 0f, StringTable.GetString(1523495417))
                }, {
                    StringTable.GetString(1523046942), new AttributeValue(StringTable.GetString(1523046942), 0f, StringTable.GetString(1523495111))
                }, {
                    StringTable.GetString(1523046918), new AttributeValue(StringTable.GetString(1523046918), 0f, StringTable.GetString(1523495500))
                }, {
                    StringTable.GetString(1523046926), new AttributeValue(StringTable.GetString(1523046926), 0f, StringTable.GetString(1523494294))
                }, {
                    StringTable.GetString(1523047158), new AttributeValue(StringTable.GetString(1523047158), 0f, StringTable.GetString(1523494676))
                }, {
                    StringTable.GetString(1523047166), new AttributeValue(StringTable.GetString(1523047166), 0f, StringTable.GetString(1523494472))
                }, {
                    StringTable.GetString(1522927972), new AttributeValue(StringTable.GetString(1522927972), 0f, StringTable.GetString(1523493209))
                }, {
                    StringTable.GetString(1523047142), new AttributeValue(StringTable.GetString(1523047142), 0f, StringTable.GetString(1523492889))
                }, {
                    StringTable.GetString(1523047150), new AttributeValue(StringTable.GetString(1523047150), 0f, StringTable.GetString(1523493720))
                }, {
                    StringTable.GetString(1523047126), new AttributeValue(StringTable.GetString(1523047126), 0f, StringTable.GetString(1523493526))
                }, {
                    StringTable.GetString(1523047134), new AttributeValue(StringTable.GetString(1523047134), 0f, StringTable.GetString(1523491889))
                }, {
                    StringTable.GetString(1523047110), new AttributeValue(StringTable.GetString(1523047110), 0f, StringTable.GetString(1523492663))
                }, {
                    StringTable.GetString(1523047118), new AttributeValue(StringTable.GetString(1523047118), 0f, StringTable.GetString(1523491184))
                }, {
                    StringTable.GetString(1523047094), new AttributeValue(StringTable.GetString(1523047094), 0f, StringTable.GetString(1523491031))
                }, {
                    StringTable.GetString(1522925827), new AttributeValue(StringTable.GetString(1522925827), 0f, StringTable.GetString(1523491427))
                }, {
                    StringTable.GetString(1523047102), new AttributeValue(StringTable.GetString(1523047102), 0f, StringTable.GetString(1523506196))
                }, {
                    StringTable.GetString(1523047078), new AttributeValue(StringTable.GetString(1523047078), 0f, StringTable.GetString(1523507148))
                }, {
                    StringTable.GetString(1523047086), new AttributeValue(StringTable.GetString(1523047086), 0f, StringTable.GetString(1523506840))
                }, {
                    StringTable.GetString(1523047062), new AttributeValue(StringTable.GetString(1523047062), 0f, StringTable.GetString(1523505563))
                }, {
                    StringTable.GetString(1523047070), new AttributeValue(StringTable.GetString(1523047070), 0f, StringTable.GetString(1523506013))
                }, {
                    StringTable.GetString(1523047046), new AttributeValue(StringTable.GetString(1523047046), 0f, StringTable.GetString(1523505851))
                }, {
                    StringTable.GetString(1523047054), new AttributeValue(StringTable.GetString(1523047054), 0f, StringTable.GetString(1523504211))
                }, {
                    StringTable.GetString(1522869773), new AttributeValue(StringTable.GetString(1522869773), 0f, StringTable.GetString(1523504291))
                }, {
                    StringTable.GetString(1523054120), new AttributeValue(StringTable.GetString(1523054120), 0f, StringTable.GetString(1523504665))
                }, {
                    StringTable.GetString(1522944722), new AttributeValue(StringTable.GetString(1522944722), 0f, StringTable.GetString(1523504810))
                }, {
                    StringTable.GetString(1522560865), new AttributeValue(StringTable.GetString(1522560865), 0f, StringTable.GetString(1523503132))
                }, {
                    StringTable.GetString(1522583916), new AttributeValue(StringTable.GetString(1522583916), 0f, StringTable.GetString(1523504068))
                }, {
                    StringTable.GetString(1522583815), new AttributeValue(StringTable.GetString(1522583815), 0f, StringTable.GetString(1523502553))
                }, {
                    StringTable.GetString(1522584444), new AttributeValue(StringTable.GetString(1522584444), 0f, StringTable.GetString(1523503069))
                }, {
                    StringTable.GetString(1522584222), new AttributeValue(StringTable.GetString(1522584222), 0f, StringTable.GetString(1523501481))
                }, {
                    StringTable.GetString(1522582639), new AttributeValue(StringTable.GetString(1522582639), 0f, StringTable.GetString(1523502002))
                }, {
                    StringTable.GetString(1522582710), new AttributeValue(StringTable.GetString(1522582710), 0f, StringTable.GetString(1523501587))
                }, {
                    StringTable.GetString(1522583416), new AttributeValue(StringTable.GetString(1522583416), 0f, StringTable.GetString(1523500321))
                }, {
                    StringTable.GetString(1522581976), new AttributeValue(StringTable.GetString(1522581976), 0f, StringTable.GetString(1523500648))
                }, {
                    StringTable.GetString(1522581901), new AttributeValue(StringTable.GetString(1522581901), 0f, StringTable.GetString(1523499126))
                }, {
                    StringTable.GetString(1522582427), new AttributeValue(StringTable.GetString(1522582427), 0f, StringTable.GetString(1523499643))
                }, {
                    StringTable.GetString(1522597372), new AttributeValue(StringTable.GetString(1522597372), 0f, StringTable.GetString(1523514874))
                }, {
                    StringTable.GetString(1522597250), new AttributeValue(StringTable.GetString(1522597250), 0f, StringTable.GetString(1523514384))
                }, {
                    StringTable.GetString(1522596954), new AttributeValue(StringTable.GetString(1522596954), 0f, StringTable.GetString(1523480006))
                }, {
                    StringTable.GetString(1522596937), new AttributeValue(StringTable.GetString(1522596937), 0f, StringTable.GetString(1523514498))
                }, {
                    StringTable.GetString(1522597452), new AttributeValue(StringTable.GetString(1522597452), 0f, StringTable.GetString(1523513689))
                }, {
                    StringTable.GetString(1522597406), new AttributeValue(StringTable.GetString(1522597406), 0f, StringTable.GetString(1523513555))
                }, {
                    StringTable.GetString(1522596114), new AttributeValue(StringTable.GetString(1522596114), 0f, StringTable.GetString(1523514115))
                }, {
                    StringTable.GetString(1522596260), new AttributeValue(StringTable.GetString(1522596260), 0f, StringTable.GetString(1523488493))
                }, {
                    StringTable.GetString(1522596004), new AttributeValue(StringTable.GetString(1522596004), 0f, StringTable.GetString(1523494676))
                }, {
                    StringTable.GetString(1522596402), new AttributeValue(StringTable.GetString(1522596402), 0f, StringTable.GetString(1523513993))
                }, {
                    StringTable.GetString(1522596597), new AttributeValue(StringTable.GetString(1522596597), 0f, StringTable.GetString(1523512812))
                }, {
                    StringTable.GetString(1522595111), new AttributeValue(StringTable.GetString(1522595111), 0f, StringTable.GetString(1523512456))
                }, {
                    StringTable.GetString(1522595220), new AttributeValue(StringTable.GetString(1522595220), 0f, StringTable.GetString(1523511652))
                }, {
                    StringTable.GetString(1523511807), new AttributeValue(StringTable.GetString(1523511807), 0f, StringTable.GetString(1523511652))
                }, {
                    StringTable.GetString(1522594917), new AttributeValue(StringTable.GetString(1522594917), 0f, StringTable.GetString(1523511788))
                }, {
                    StringTable.GetString(1522594981), new AttributeValue(StringTable.GetString(1522594981), 0f, StringTable.GetString(1523512272))
                }, {
                    StringTable.GetString(1522595673), new AttributeValue(StringTable.GetString(1522595673), 0f, StringTable.GetString(1523510553))
                }, {
                    StringTable.GetString(1522595435), new AttributeValue(StringTable.GetString(1522595435), 0f, StringTable.GetString(1523510436))
                }, {
                    StringTable.GetString(1522595553), new AttributeValue(StringTable.GetString(1522595553), 0f, StringTable.GetString(1523511259))
                }, {
                    StringTable.GetString(1522594079), new AttributeValue(StringTable.GetString(1522594079), 0f, StringTable.GetString(1523509690))
                }, {
                    StringTable.GetString(1522593960), new AttributeValue(StringTable.GetString(1522593960), 0f, StringTable.GetString(1523509852))
                }, {
                    StringTable.GetString(1522594485), new AttributeValue(StringTable.GetString(1522594485), 0f, StringTable.GetString(1523508360))
                }, {
                    StringTable.GetString(1522592885), new AttributeValue(StringTable.GetString(1522592885), 0f, StringTable.GetString(1523475182))
                }, {
                    StringTable.GetString(1522592989), new AttributeValue(StringTable.GetString(1522592989), 0f, StringTable.GetString(1523508766))
                }, {
                    StringTable.GetString(1522593580), new AttributeValue(StringTable.GetString(1522593580), 0f, StringTable.GetString(1523490256))
                }, {
                    StringTable.GetString(1522593364), new AttributeValue(StringTable.GetString(1522593364), 0f, StringTable.GetString(1523507473))
                }, {
                    StringTable.GetString(1522592017), new AttributeValue(StringTable.GetString(1522592017), 0f, StringTable.GetString(1523507314))
                }, {
                    StringTable.GetString(1522591837), new AttributeValue(StringTable.GetString(1522591837), 0f, StringTable.GetString(1523488988))
                }, {
                    StringTable.GetString(1522592522), new AttributeValue(StringTable.GetString(1522592522), 0f, StringTable.GetString(1523508041))
                }, {
                    StringTable.GetString(1522592369), new AttributeValue(StringTable.GetString(1522592369), 0f, StringTable.GetString(1523523059))
                }, {
                    StringTable.GetString(1522591132), new AttributeValue(StringTable.GetString(1522591132), 0f, StringTable.GetString(1523523353))
                }, {
                    StringTable.GetString(1522590766), new AttributeValue(StringTable.GetString(1522590766), 0f, StringTable.GetString(1523523146))
                }, {
                    StringTable.GetString(1522590883), new AttributeValue(StringTable.GetString(1522590883), 0f, StringTable.GetString(1523521985))
                }, {
                    StringTable.GetString(1522591517), new AttributeValue(StringTable.GetString(1522591517), 0f, StringTable.GetString(1523522335))
                }, {
                    StringTable.GetString(1522591619), new AttributeValue(StringTable.GetString(1522591619), 0f, StringTable.GetString(1523486015))
                }, {
                    StringTable.GetString(1522591285), new AttributeValue(StringTable.GetString(1522591285), 0f, StringTable.GetString(1523488551))
                }, {
                    StringTable.GetString(1522591457), new AttributeValue(StringTable.GetString(1522591457), 0f, StringTable.GetString(1523486635))
                }, {
                    StringTable.GetString(1522591370), new AttributeValue(StringTable.GetString(1522591370), 0f, StringTable.GetString(1523522064))
                }, {
                    StringTable.GetString(1522589969), new AttributeValue(StringTable.GetString(1522589969), 0f, StringTable.GetString(1523486361))
                }, {
                    StringTable.GetString(1522589923), new AttributeValue(StringTable.GetString(1522589923), 0f, StringTable.GetString(1523490599))
                }, {
                    StringTable.GetString(1522590673), new AttributeValue(StringTable.GetString(1522590673), 0f, StringTable.GetString(1523484281))
                }, {
                    StringTable.GetString(1522590337), new AttributeValue(StringTable.GetString(1522590337), 0f, StringTable.GetString(1523520865))
                }, {
                    StringTable.GetString(1522605112), new AttributeValue(StringTable.GetString(1522605112), 0f, StringTable.GetString(1523520550))
                }, {
                    StringTable.GetString(1522606024), new AttributeValue(StringTable.GetString(1522606024), 0f, StringTable.GetString(1523483294))
                }, {
                    StringTable.GetString(1522604498), new AttributeValue(StringTable.GetString(1522604498), 0f, StringTable.GetString(1523521115))
                }, {
                    StringTable.GetString(1522604902), new AttributeValue(StringTable.GetString(1522604902), 0f, StringTable.GetString(1523519866))
                }, {
                    StringTable.GetString(1522605030), new AttributeValue(StringTable.GetString(1522605030), 0f, StringTable.GetString(1523519568))
                }, {
                    StringTable.GetString(1522603299), new AttributeValue(StringTable.GetString(1522603299), 0f, StringTable.GetString(1523520375))
                }, {
                    StringTable.GetString(1522603073), new AttributeValue(StringTable.GetString(1522603073), 0f, StringTable.GetString(1523520116))
                }, {
                    StringTable.GetString(1522603886), new AttributeValue(StringTable.GetString(1522603886), 0f, StringTable.GetString(1523518832))
                }, {
                    StringTable.GetString(1522603628), new AttributeValue(StringTable.GetString(1522603628), 0f, StringTable.GetString(1523518481))
                }, {
                    StringTable.GetString(1522602342), new AttributeValue(StringTable.GetString(1522602342), 0f, StringTable.GetString(1523519276))
                }, {
                    StringTable.GetString(1522602448), new AttributeValue(StringTable.GetString(1522602448), 0f, StringTable.GetString(1523519140))
                }, {
                    StringTable.GetString(1522602231), new AttributeValue(StringTable.GetString(1522602231), 0f, StringTable.GetString(1523517472))
                }, {
                    StringTable.GetString(1522602529), new AttributeValue(StringTable.GetString(1522602529), 0f, StringTable.GetString(1523497772))
                }, {
                    StringTable.GetString(1522600980), new AttributeValue(StringTable.GetString(1522600980), 0f, StringTable.GetString(1523518383))
                }, {
                    StringTable.GetString(1522601474), new AttributeValue(StringTable.GetString(1522601474), 0f, StringTable.GetString(1523516694))
                }, {
                    StringTable.GetString(1522600145), new AttributeValue(StringTable.GetString(1522600145), 0f, StringTable.GetString(1523516428))
                }, {
                    StringTable.GetString(1522599230), new AttributeValue(StringTable.GetString(1522599230), 0f, StringTable.GetString(1523517295))
                }, {
                    StringTable.GetString(1522599681), new AttributeValue(StringTable.GetString(1522599681), 0f, StringTable.GetString(1523495417))
                }, {
                    StringTable.GetString(1522597978), new AttributeValue(StringTable.GetString(1522597978), 0f, StringTable.GetString(1523516983))
                }, {
                    StringTable.GetString(1522598545), new AttributeValue(StringTable.GetString(1522598545), 0f, StringTable.GetString(1523515544))
                }, {
                    StringTable.GetString(1522613458), new AttributeValue(StringTable.GetString(1522613458), 0f, StringTable.GetString(1523516158))
                }, {
                    StringTable.GetString(1522614185), new AttributeValue(StringTable.GetString(1522614185), 0f, StringTable.GetString(1523531067))
                }, {
                    StringTable.GetString(1522612591), new AttributeValue(StringTable.GetString(1522612591), 0f, StringTable.GetString(1523530971))
                }, {
                    StringTable.GetString(1522612250), new AttributeValue(StringTable.GetString(1522612250), 0f, StringTable.GetString(1523531274))
                }, {
                    StringTable.GetString(1522613173), new AttributeValue(StringTable.GetString(1522613173), 0f, StringTable.GetString(1523530223))
                }, {
                    StringTable.GetString(1522612863), new AttributeValue(StringTable.GetString(1522612863), 0f, StringTable.GetString(1523529728))
                }, {
                    StringTable.GetString(1522612779), new AttributeValue(StringTable.GetString(1522612779), 0f, StringTable.GetString(1523491889))
                }, {
                    StringTable.GetString(1522612924), new AttributeValue(StringTable.GetString(1522612924), 0f, StringTable.GetString(1523530546))
                }, {
                    StringTable.GetString(1522611547), new AttributeValue(StringTable.GetString(1522611547), 0f, StringTable.GetString(1523492663))
                }, {
                    StringTable.GetString(1522611395), new AttributeValue(StringTable.GetString(1522611395), 0f, StringTable.GetString(1523496162))
                }, {
                    StringTable.GetString(1522611777), new AttributeValue(StringTable.GetString(1522611777), 0f, StringTable.GetString(1523530638))
                }, {
                    StringTable.GetString(1522610455), new AttributeValue(StringTable.GetString(1522610455), 0f, StringTable.GetString(1523530472))
                }, {
                    StringTable.GetString(1522610412), new AttributeValue(StringTable.GetString(1522610412), 0f, StringTable.GetString(1523529130))
                }, {
                    StringTable.GetString(1522611090), new AttributeValue(StringTable.GetString(1522611090), 0f, StringTable.GetString(1523506013))
                }, {
                    StringTable.GetString(1522609626), new AttributeValue(StringTable.GetString(1522609626), 0f, StringTable.GetString(1523529607))
                }, {
                    StringTable.GetString(1522609292), new AttributeValue(StringTable.GetString(1522609292), 0f, StringTable.GetString(1523529390))
                }, {
                    StringTable.GetString(1522609960), new AttributeValue(StringTable.GetString(1522609960), 0f, StringTable.GetString(1523527802))
                }, {
                    StringTable.GetString(1522609815), new AttributeValue(StringTable.GetString(1522609815), 0f, StringTable.GetString(1523527844))
                }, {
                    StringTable.GetString(1522608549), new AttributeValue(StringTable.GetString(1522608549), 0f, StringTable.GetString(1523528658))
                }, {
                    StringTable.GetString(1522608306), new AttributeValue(StringTable.GetString(1522608306), 0f, StringTable.GetString(1523528427))
                }, {
                    StringTable.GetString(1522609059), new AttributeValue(StringTable.GetString(1522609059), 0f, StringTable.GetString(1523527063))
                }, {
                    StringTable.GetString(1522608789), new AttributeValue(StringTable.GetString(1522608789), 0f, StringTable.GetString(1523526816))
                }, {
                    StringTable.GetString(1522607505), new AttributeValue(StringTable.GetString(1522607505), 0f, StringTable.GetString(1523527241))
                }, {
                    StringTable.GetString(1522607977), new AttributeValue(StringTable.GetString(1522607977), 0f, StringTable.GetString(1523526030))
                }, {
                    StringTable.GetString(1522607633), new AttributeValue(StringTable.GetString(1522607633), 0f, StringTable.GetString(1523526487))
                }, {
                    StringTable.GetString(1522606544), new AttributeValue(StringTable.GetString(1522606544), 0f, StringTable.GetString(1523526283))
                }, {
                    StringTable.GetString(1522607031), new AttributeValue(StringTable.GetString(1522607031), 0f, StringTable.GetString(1523525440))
                }, {
                    StringTable.GetString(1522606621), new AttributeValue(StringTable.GetString(1522606621), 0f, StringTable.GetString(1523523703))
                }, {
                    StringTable.GetString(1522621922), new AttributeValue(StringTable.GetString(1522621922), 0f, StringTable.GetString(1523523795))
                }, {
                    StringTable.GetString(1522621461), new AttributeValue(StringTable.GetString(1522621461), 0f, StringTable.GetString(1523524550))
                }, {
                    StringTable.GetString(1522621671), new AttributeValue(StringTable.GetString(1522621671), 0f, StringTable.GetString(1523524187))
                }, {
                    StringTable.GetString(1522621622), new AttributeValue(StringTable.GetString(1522621622), 0f, StringTable.GetString(1523524312))
                }, {
                    StringTable.GetString(1522622278), new AttributeValue(StringTable.GetString(1522622278), 0f, StringTable.GetString(1523524233))
                }, {
                    StringTable.GetString(1522622420), new AttributeValue(StringTable.GetString(1522622420), 0f, StringTable.GetString(1523539237))
                }, {
                    StringTable.GetString(1522622074), new AttributeValue(StringTable.GetString(1522622074), 0f, StringTable.GetString(1523539408))
                }, {
                    StringTable.GetString(1522622163), new AttributeValue(StringTable.GetString(1522622163), 0f, StringTable.GetString(1523539037))
                }, {
                    StringTable.GetString(1522620742), new AttributeValue(StringTable.GetString(1522620742), 0f, StringTable.GetString(1523539105))
                }, {
                    StringTable.GetString(1522620875), new AttributeValue(StringTable.GetString(1522620875), 0f, StringTable.GetString(1523539959))
                }, {
                    StringTable.GetString(1522620477), new AttributeValue(StringTable.GetString(1522620477), 0f, StringTable.GetString(1523539855))
                }, {
                    StringTable.GetString(1522620639), new AttributeValue(StringTable.GetString(1522620639), 0f, StringTable.GetString(1523539627))
                }, {
                    StringTable.GetString(1522620569), new AttributeValue(StringTable.GetString(1522620569), 0f, StringTable.GetString(1523538223))
                }, {
                    StringTable.GetString(1522621138), new AttributeValue(StringTable.GetString(1522621138), 0f, StringTable.GetString(1523538323))
                }, {
                    StringTable.GetString(1522619703), new AttributeValue(StringTable.GetString(1522619703), 875f, StringTable.GetString(1523538907))
                }, {
                    StringTable.GetString(1522619651), new AttributeValue(StringTable.GetString(1522619651), 2482f, StringTable.GetString(1523538875))
                }, {
                    StringTable.GetString(1522619455), new AttributeValue(StringTable.GetString(1522619455), 2482f, StringTable.GetString(1523537352))
                }, {
                    StringTable.GetString(1522620279), new AttributeValue(StringTable.GetString(1522620279), 3723f, StringTable.GetString(1523537913))
                }, {
                    StringTable.GetString(1522619996), new AttributeValue(StringTable.GetString(1522619996), 3723f, StringTable.GetString(1523536382))
                }}
                    // Ends the extended table. The last five keys are the same ids in all three
                    // tables. In each table the second and third of them share one number, and the
                    // fourth and fifth share another: 1024 and 1593 in the default table, 1127 and
                    // 1913 in the compact one, 2482 and 3723 here. As in the other tables, the
                    // entries keyed 1522985990 and 1522596954 share a third id, here 1523480006.
                    // Changing one member of such a pair without the other breaks that pattern in
                    // the edited table.
                    ;
    }
}
