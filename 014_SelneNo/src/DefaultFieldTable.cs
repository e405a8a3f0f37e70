/// <summary>
/// Fills a sealed NameFilter2 subclass with fixed data when it is constructed, and adds no members
/// besides its constructor, so all behaviour beyond this setup is inherited. The constructor sets
/// three margin fields, passes 2048 to SetScale, and then makes 220 calls to Add on the table
/// returned by GetNameTable. Each call stores an AttributeValue under a key string taken from
/// StringTable by a numeric id. Each AttributeValue is built from a name string, a float and a
/// third string. Nothing is computed: every number is a literal and every string is a StringTable
/// lookup.
/// </summary>
internal sealed class DefaultFieldTable : NameFilter2
{
    /// <summary>
    /// Takes no arguments and runs straight through with no branches. Each new instance therefore
    /// holds the same margins, scale and entries as any other. Nothing inside the constructor reads
    /// back a value it stored, so the only ordering it shows is assignment order: the first margin
    /// is set before SetScale runs and the other two after it.
    /// </summary>
    public DefaultFieldTable()
    {
        // leftMargin takes the literal 1139 before SetScale is called. This value differs from
        // every numeric argument in the entries below, so it is not copied from any one of them.
        leftMargin = 1139.0f;
        // The scale passed here is 2048. The same number is the float argument of five entries
        // further down. One entry uses 2079, which is the only float in the table above this
        // scale. If a bound tied to the scale is ever added, that entry must be checked against
        // it.
        SetScale(2048f);
        // topMargin and bottomMargin are set after SetScale and have opposite signs. Their span is
        // 1638 - (-410) = 2048, which equals the scale passed just above. Changing either margin,
        // or the scale, without the others breaks that equality.
        topMargin = 1638.0f;
        // This is stored as a negative literal, and the sign is part of the value. With topMargin
        // 1638 and this -410, zero lies between the two margins.
        bottomMargin = -410.0f;
        // Both arguments are passed as object, so the table receives an untyped key and value. A
        // reader must cast a fetched value back to AttributeValue. GetNameTable is called afresh
        // for each entry, and each entry gets its own new AttributeValue, so editing one entry's
        // arguments does not affect any other. The key and the value's first argument are fetched
        // with the same id. This entry and the next three pass string.Empty as the third argument
        // and 569 as the float.
        GetNameTable().Add((object)StringTable.GetString(1522931482), (object)new AttributeValue(StringTable.GetString(1522931482), 569.0f, string.Empty));
        GetNameTable().Add((object)StringTable.GetString(1522868834), (object)new AttributeValue(StringTable.GetString(1522868834), 569.0f, string.Empty));
        GetNameTable().Add((object)StringTable.GetString(1522570954), (object)new AttributeValue(StringTable.GetString(1522570954), 569.0f, string.Empty));
        GetNameTable().Add((object)StringTable.GetString(1522570937), (object)new AttributeValue(StringTable.GetString(1522570937), 569.0f, string.Empty));
        // This entry also uses 569, but it is the first to pass a StringTable lookup as the third
        // argument instead of an empty string. From here to the end, every entry supplies a
        // looked-up third string. The four entries above are the only ones that pass string.Empty.
        GetNameTable().Add((object)StringTable.GetString(1522904456), (object)new AttributeValue(StringTable.GetString(1522904456), 569.0f, StringTable.GetString(1522570924)));
        // Unlike its neighbours, this entry reads its key and the AttributeValue's first argument
        // from two different StringTable ids. A lookup by this key can therefore return a value
        // whose stored name came from another id. Its float, 727, appears in no other entry.
        GetNameTable().Add((object)StringTable.GetString(1522569579), (object)new AttributeValue(StringTable.GetString(1522569566), 727.0f, StringTable.GetString(1522569538)));
        // A float of 0 is passed here and in the next entry. Zero is one of the most common values
        // in the table and occurs in long runs further down. These entries still carry a non-empty
        // third string.
        GetNameTable().Add((object)StringTable.GetString(1522945851), (object)new AttributeValue(StringTable.GetString(1522945851), 0.0f, StringTable.GetString(1522569714)));
        GetNameTable().Add((object)StringTable.GetString(1522664311), (object)new AttributeValue(StringTable.GetString(1522664311), 0.0f, StringTable.GetString(1522569253)));
        // The float values span from 0 up to 2079, and 1821 here is among the larger ones. It
        // recurs in one later entry. Apart from the margins, no value in the constructor is
        // negative.
        GetNameTable().Add((object)StringTable.GetString(1522929370), (object)new AttributeValue(StringTable.GetString(1522929370), 1821.0f, StringTable.GetString(1522569800)));
        GetNameTable().Add((object)StringTable.GetString(1522568638), (object)new AttributeValue(StringTable.GetString(1522568638), 1366.0f, StringTable.GetString(1522568621)));
        // At 391, this is the smallest non-zero float among all 220 entries, and no other entry
        // repeats it. Every other non-zero float is 455 or more.
        GetNameTable().Add((object)StringTable.GetString(1522931961), (object)new AttributeValue(StringTable.GetString(1522931961), 391.0f, StringTable.GetString(1522569119)));
        GetNameTable().Add((object)StringTable.GetString(1522931819), (object)new AttributeValue(StringTable.GetString(1522931819), 682.0f, StringTable.GetString(1522568800)));
        GetNameTable().Add((object)StringTable.GetString(1522931795), (object)new AttributeValue(StringTable.GetString(1522931795), 682.0f, StringTable.GetString(1522568920)));
        GetNameTable().Add((object)StringTable.GetString(1522930764), (object)new AttributeValue(StringTable.GetString(1522930764), 797.0f, StringTable.GetString(1522567475)));
        GetNameTable().Add((object)StringTable.GetString(1522907485), (object)new AttributeValue(StringTable.GetString(1522907485), 1196.0f, StringTable.GetString(1522567272)));
        GetNameTable().Add((object)StringTable.GetString(1522929999), (object)new AttributeValue(StringTable.GetString(1522929999), 569.0f, StringTable.GetString(1522567190)));
        // The third argument here uses an id that a later entry also passes. That later entry also
        // has 682 as its float, but it has a different key. The two therefore share a third string
        // and a number while staying separate entries.
        GetNameTable().Add((object)StringTable.GetString(1522985990), (object)new AttributeValue(StringTable.GetString(1522985990), 682.0f, StringTable.GetString(1522567374)));
        GetNameTable().Add((object)StringTable.GetString(1522932884), (object)new AttributeValue(StringTable.GetString(1522932884), 569.0f, StringTable.GetString(1522567337)));
        GetNameTable().Add((object)StringTable.GetString(1522870010), (object)new AttributeValue(StringTable.GetString(1522870010), 569.0f, StringTable.GetString(1522567305)));
        // This starts a run of ten consecutive entries, ending just before the next 569, that all
        // pass 0 as the float. Each has its own key id and its own third-string id.
        GetNameTable().Add((object)StringTable.GetString(1522932355), (object)new AttributeValue(StringTable.GetString(1522932355), 0.0f, StringTable.GetString(1522568018)));
        GetNameTable().Add((object)StringTable.GetString(1522928618), (object)new AttributeValue(StringTable.GetString(1522928618), 0.0f, StringTable.GetString(1522567736)));
        GetNameTable().Add((object)StringTable.GetString(1522929846), (object)new AttributeValue(StringTable.GetString(1522929846), 0.0f, StringTable.GetString(1522567902)));
        GetNameTable().Add((object)StringTable.GetString(1522685393), (object)new AttributeValue(StringTable.GetString(1522685393), 0.0f, StringTable.GetString(1522566583)));
        GetNameTable().Add((object)StringTable.GetString(1522683104), (object)new AttributeValue(StringTable.GetString(1522683104), 0.0f, StringTable.GetString(1522566974)));
        GetNameTable().Add((object)StringTable.GetString(1522687968), (object)new AttributeValue(StringTable.GetString(1522687968), 0.0f, StringTable.GetString(1522567124)));
        GetNameTable().Add((object)StringTable.GetString(1522738390), (object)new AttributeValue(StringTable.GetString(1522738390), 0.0f, StringTable.GetString(1522566855)));
        GetNameTable().Add((object)StringTable.GetString(1522737459), (object)new AttributeValue(StringTable.GetString(1522737459), 0.0f, StringTable.GetString(1522565168)));
        GetNameTable().Add((object)StringTable.GetString(1522738762), (object)new AttributeValue(StringTable.GetString(1522738762), 0.0f, StringTable.GetString(1522565296)));
        GetNameTable().Add((object)StringTable.GetString(1522687784), (object)new AttributeValue(StringTable.GetString(1522687784), 0.0f, StringTable.GetString(1522565870)));
        GetNameTable().Add((object)StringTable.GetString(1522931419), (object)new AttributeValue(StringTable.GetString(1522931419), 569.0f, StringTable.GetString(1522580545)));
        // This entry and the next both pass 569 and pass the same id for the third argument, while
        // their keys differ. A search of the table by third string finds two matches here.
        GetNameTable().Add((object)StringTable.GetString(1522883709), (object)new AttributeValue(StringTable.GetString(1522883709), 569.0f, StringTable.GetString(1522580506)));
        GetNameTable().Add((object)StringTable.GetString(1522580631), (object)new AttributeValue(StringTable.GetString(1522580631), 569.0f, StringTable.GetString(1522580506)));
        GetNameTable().Add((object)StringTable.GetString(1522580613), (object)new AttributeValue(StringTable.GetString(1522580613), 1196.0f, StringTable.GetString(1522580616)));
        GetNameTable().Add((object)StringTable.GetString(1522673545), (object)new AttributeValue(StringTable.GetString(1522673545), 1196.0f, StringTable.GetString(1522581315)));
        GetNameTable().Add((object)StringTable.GetString(1522581254), (object)new AttributeValue(StringTable.GetString(1522581254), 1196.0f, StringTable.GetString(1522581493)));
        GetNameTable().Add((object)StringTable.GetString(1522704708), (object)new AttributeValue(StringTable.GetString(1522704708), 0.0f, StringTable.GetString(1522581442)));
        // With 2079, this is the largest float in the table and the only one that exceeds the 2048
        // given to SetScale.
        GetNameTable().Add((object)StringTable.GetString(1522928705), (object)new AttributeValue(StringTable.GetString(1522928705), 2079.0f, StringTable.GetString(1522581153)));
        // From here through the next twenty-five entries, most floats fall between 1024 and 1933,
        // clustering at 1366, 1479 and 1593. The exceptions in this stretch are one 569, one 0 and
        // one 1024. This is the densest block of large values in the constructor.
        GetNameTable().Add((object)StringTable.GetString(1522944367), (object)new AttributeValue(StringTable.GetString(1522944367), 1366.0f, StringTable.GetString(1522580088)));
        GetNameTable().Add((object)StringTable.GetString(1523047182), (object)new AttributeValue(StringTable.GetString(1523047182), 1366.0f, StringTable.GetString(1522580217)));
        GetNameTable().Add((object)StringTable.GetString(1522990473), (object)new AttributeValue(StringTable.GetString(1522990473), 1479.0f, StringTable.GetString(1522578545)));
        GetNameTable().Add((object)StringTable.GetString(1522990303), (object)new AttributeValue(StringTable.GetString(1522990303), 1479.0f, StringTable.GetString(1522579269)));
        GetNameTable().Add((object)StringTable.GetString(1522990208), (object)new AttributeValue(StringTable.GetString(1522990208), 1366.0f, StringTable.GetString(1522578995)));
        GetNameTable().Add((object)StringTable.GetString(1523047414), (object)new AttributeValue(StringTable.GetString(1523047414), 1251.0f, StringTable.GetString(1522579194)));
        GetNameTable().Add((object)StringTable.GetString(1523047422), (object)new AttributeValue(StringTable.GetString(1523047422), 1593.0f, StringTable.GetString(1522579128)));
        GetNameTable().Add((object)StringTable.GetString(1523047398), (object)new AttributeValue(StringTable.GetString(1523047398), 1479.0f, StringTable.GetString(1522577478)));
        GetNameTable().Add((object)StringTable.GetString(1523047406), (object)new AttributeValue(StringTable.GetString(1523047406), 569.0f, StringTable.GetString(1522577420)));
        GetNameTable().Add((object)StringTable.GetString(1523047382), (object)new AttributeValue(StringTable.GetString(1523047382), 1024.0f, StringTable.GetString(1522577646)));
        GetNameTable().Add((object)StringTable.GetString(1523047390), (object)new AttributeValue(StringTable.GetString(1523047390), 1366.0f, StringTable.GetString(1522578248)));
        GetNameTable().Add((object)StringTable.GetString(1522990768), (object)new AttributeValue(StringTable.GetString(1522990768), 0.0f, StringTable.GetString(1522578415)));
        GetNameTable().Add((object)StringTable.GetString(1522989418), (object)new AttributeValue(StringTable.GetString(1522989418), 1706.0f, StringTable.GetString(1522578352)));
        GetNameTable().Add((object)StringTable.GetString(1522989334), (object)new AttributeValue(StringTable.GetString(1522989334), 1479.0f, StringTable.GetString(1522577968)));
        GetNameTable().Add((object)StringTable.GetString(1522989174), (object)new AttributeValue(StringTable.GetString(1522989174), 1593.0f, StringTable.GetString(1522578170)));
        GetNameTable().Add((object)StringTable.GetString(1522989155), (object)new AttributeValue(StringTable.GetString(1522989155), 1366.0f, StringTable.GetString(1522576835)));
        GetNameTable().Add((object)StringTable.GetString(1523047366), (object)new AttributeValue(StringTable.GetString(1523047366), 1593.0f, StringTable.GetString(1522576636)));
        GetNameTable().Add((object)StringTable.GetString(1522989294), (object)new AttributeValue(StringTable.GetString(1522989294), 1479.0f, StringTable.GetString(1522577018)));
        GetNameTable().Add((object)StringTable.GetString(1522989216), (object)new AttributeValue(StringTable.GetString(1522989216), 1366.0f, StringTable.GetString(1522575711)));
        GetNameTable().Add((object)StringTable.GetString(1522989827), (object)new AttributeValue(StringTable.GetString(1522989827), 1251.0f, StringTable.GetString(1522576251)));
        GetNameTable().Add((object)StringTable.GetString(1522990079), (object)new AttributeValue(StringTable.GetString(1522990079), 1479.0f, StringTable.GetString(1522576179)));
        GetNameTable().Add((object)StringTable.GetString(1523047374), (object)new AttributeValue(StringTable.GetString(1523047374), 1366.0f, StringTable.GetString(1522576270)));
        GetNameTable().Add((object)StringTable.GetString(1523047350), (object)new AttributeValue(StringTable.GetString(1523047350), 1933.0f, StringTable.GetString(1522575910)));
        GetNameTable().Add((object)StringTable.GetString(1523047358), (object)new AttributeValue(StringTable.GetString(1523047358), 1366.0f, StringTable.GetString(1522574703)));
        GetNameTable().Add((object)StringTable.GetString(1522989671), (object)new AttributeValue(StringTable.GetString(1522989671), 1366.0f, StringTable.GetString(1522574795)));
        GetNameTable().Add((object)StringTable.GetString(1523047334), (object)new AttributeValue(StringTable.GetString(1523047334), 1251.0f, StringTable.GetString(1522574443)));
        // Three consecutive 569 entries follow the large-value block, returning to the value used
        // by the opening entries.
        GetNameTable().Add((object)StringTable.GetString(1522945202), (object)new AttributeValue(StringTable.GetString(1522945202), 569.0f, StringTable.GetString(1522574345)));
        GetNameTable().Add((object)StringTable.GetString(1522944738), (object)new AttributeValue(StringTable.GetString(1522944738), 569.0f, StringTable.GetString(1522574529)));
        GetNameTable().Add((object)StringTable.GetString(1522929931), (object)new AttributeValue(StringTable.GetString(1522929931), 569.0f, StringTable.GetString(1522574499)));
        // The float 961 is used only here. The entries that follow mix 0, 682 and 1024 singly or
        // in pairs.
        GetNameTable().Add((object)StringTable.GetString(1522907461), (object)new AttributeValue(StringTable.GetString(1522907461), 961.0f, StringTable.GetString(1522575230)));
        GetNameTable().Add((object)StringTable.GetString(1522541944), (object)new AttributeValue(StringTable.GetString(1522541944), 0.0f, StringTable.GetString(1522575161)));
        GetNameTable().Add((object)StringTable.GetString(1522575108), (object)new AttributeValue(StringTable.GetString(1522575108), 682.0f, StringTable.GetString(1522575116)));
        GetNameTable().Add((object)StringTable.GetString(1523046966), (object)new AttributeValue(StringTable.GetString(1523046966), 0.0f, StringTable.GetString(1522575342)));
        GetNameTable().Add((object)StringTable.GetString(1523046974), (object)new AttributeValue(StringTable.GetString(1523046974), 0.0f, StringTable.GetString(1522573579)));
        GetNameTable().Add((object)StringTable.GetString(1523046950), (object)new AttributeValue(StringTable.GetString(1523046950), 1024.0f, StringTable.GetString(1522573565)));
        GetNameTable().Add((object)StringTable.GetString(1523046958), (object)new AttributeValue(StringTable.GetString(1523046958), 0.0f, StringTable.GetString(1522574311)));
        GetNameTable().Add((object)StringTable.GetString(1523046934), (object)new AttributeValue(StringTable.GetString(1523046934), 0.0f, StringTable.GetString(1522574037)));
        GetNameTable().Add((object)StringTable.GetString(1523046942), (object)new AttributeValue(StringTable.GetString(1523046942), 569.0f, StringTable.GetString(1522589145)));
        GetNameTable().Add((object)StringTable.GetString(1523046918), (object)new AttributeValue(StringTable.GetString(1523046918), 0.0f, StringTable.GetString(1522588711)));
        GetNameTable().Add((object)StringTable.GetString(1523046926), (object)new AttributeValue(StringTable.GetString(1523046926), 0.0f, StringTable.GetString(1522589603)));
        // 455 appears here and in the next entry, and once more two entries later. Later in the
        // table it forms a run of three. After 391, it is the second smallest non-zero float.
        GetNameTable().Add((object)StringTable.GetString(1523047158), (object)new AttributeValue(StringTable.GetString(1523047158), 455.0f, StringTable.GetString(1522589436)));
        GetNameTable().Add((object)StringTable.GetString(1523047166), (object)new AttributeValue(StringTable.GetString(1523047166), 455.0f, StringTable.GetString(1522589362)));
        GetNameTable().Add((object)StringTable.GetString(1522927972), (object)new AttributeValue(StringTable.GetString(1522927972), 1024.0f, StringTable.GetString(1522587946)));
        GetNameTable().Add((object)StringTable.GetString(1523047142), (object)new AttributeValue(StringTable.GetString(1523047142), 455.0f, StringTable.GetString(1522588105)));
        GetNameTable().Add((object)StringTable.GetString(1523047150), (object)new AttributeValue(StringTable.GetString(1523047150), 1706.0f, StringTable.GetString(1522588075)));
        // This is a run of four zero entries in a row, each with distinct key and third-string
        // ids.
        GetNameTable().Add((object)StringTable.GetString(1523047126), (object)new AttributeValue(StringTable.GetString(1523047126), 0.0f, StringTable.GetString(1522587785)));
        GetNameTable().Add((object)StringTable.GetString(1523047134), (object)new AttributeValue(StringTable.GetString(1523047134), 0.0f, StringTable.GetString(1522588611)));
        GetNameTable().Add((object)StringTable.GetString(1523047110), (object)new AttributeValue(StringTable.GetString(1523047110), 0.0f, StringTable.GetString(1522588366)));
        GetNameTable().Add((object)StringTable.GetString(1523047118), (object)new AttributeValue(StringTable.GetString(1523047118), 0.0f, StringTable.GetString(1522587029)));
        GetNameTable().Add((object)StringTable.GetString(1523047094), (object)new AttributeValue(StringTable.GetString(1523047094), 682.0f, StringTable.GetString(1522586779)));
        GetNameTable().Add((object)StringTable.GetString(1522925827), (object)new AttributeValue(StringTable.GetString(1522925827), 1024.0f, StringTable.GetString(1522587402)));
        GetNameTable().Add((object)StringTable.GetString(1523047102), (object)new AttributeValue(StringTable.GetString(1523047102), 569.0f, StringTable.GetString(1522585930)));
        GetNameTable().Add((object)StringTable.GetString(1523047078), (object)new AttributeValue(StringTable.GetString(1523047078), 0.0f, StringTable.GetString(1522586000)));
        // Most of the five entries from here pass 1024, with one 1479 in the middle. A float of
        // 1024 is exactly half of the 2048 scale: 2048 / 2 = 1024.
        GetNameTable().Add((object)StringTable.GetString(1523047086), (object)new AttributeValue(StringTable.GetString(1523047086), 1024.0f, StringTable.GetString(1522585823)));
        GetNameTable().Add((object)StringTable.GetString(1523047062), (object)new AttributeValue(StringTable.GetString(1523047062), 1479.0f, StringTable.GetString(1522586485)));
        GetNameTable().Add((object)StringTable.GetString(1523047070), (object)new AttributeValue(StringTable.GetString(1523047070), 1024.0f, StringTable.GetString(1522586597)));
        GetNameTable().Add((object)StringTable.GetString(1523047046), (object)new AttributeValue(StringTable.GetString(1523047046), 1024.0f, StringTable.GetString(1522586209)));
        GetNameTable().Add((object)StringTable.GetString(1523047054), (object)new AttributeValue(StringTable.GetString(1523047054), 1024.0f, StringTable.GetString(1522586259)));
        // 684 is used here and in the entry two below. Their neighbours use 682 and 532. Values
        // that differ by only 2 are still separate literals and must not be merged when editing.
        GetNameTable().Add((object)StringTable.GetString(1522869773), (object)new AttributeValue(StringTable.GetString(1522869773), 684.0f, StringTable.GetString(1522584890)));
        GetNameTable().Add((object)StringTable.GetString(1523054120), (object)new AttributeValue(StringTable.GetString(1523054120), 532.0f, StringTable.GetString(1522584771)));
        GetNameTable().Add((object)StringTable.GetString(1522944722), (object)new AttributeValue(StringTable.GetString(1522944722), 684.0f, StringTable.GetString(1522584750)));
        GetNameTable().Add((object)StringTable.GetString(1522560865), (object)new AttributeValue(StringTable.GetString(1522560865), 1196.0f, StringTable.GetString(1522585138)));
        GetNameTable().Add((object)StringTable.GetString(1522583916), (object)new AttributeValue(StringTable.GetString(1522583916), 682.0f, StringTable.GetString(1522583891)));
        // This is another run of four zero entries. It is followed by one 532 and then a further
        // 0.
        GetNameTable().Add((object)StringTable.GetString(1522583815), (object)new AttributeValue(StringTable.GetString(1522583815), 0.0f, StringTable.GetString(1522583818)));
        GetNameTable().Add((object)StringTable.GetString(1522584444), (object)new AttributeValue(StringTable.GetString(1522584444), 0.0f, StringTable.GetString(1522584419)));
        GetNameTable().Add((object)StringTable.GetString(1522584222), (object)new AttributeValue(StringTable.GetString(1522584222), 0.0f, StringTable.GetString(1522584205)));
        GetNameTable().Add((object)StringTable.GetString(1522582639), (object)new AttributeValue(StringTable.GetString(1522582639), 0.0f, StringTable.GetString(1522582610)));
        GetNameTable().Add((object)StringTable.GetString(1522582710), (object)new AttributeValue(StringTable.GetString(1522582710), 532.0f, StringTable.GetString(1522582693)));
        GetNameTable().Add((object)StringTable.GetString(1522583416), (object)new AttributeValue(StringTable.GetString(1522583416), 0.0f, StringTable.GetString(1522583407)));
        GetNameTable().Add((object)StringTable.GetString(1522581976), (object)new AttributeValue(StringTable.GetString(1522581976), 682.0f, StringTable.GetString(1522581967)));
        // The float 1509 is used here and once more a few entries later. 758 in the next entry
        // appears nowhere else.
        GetNameTable().Add((object)StringTable.GetString(1522581901), (object)new AttributeValue(StringTable.GetString(1522581901), 1509.0f, StringTable.GetString(1522581616)));
        GetNameTable().Add((object)StringTable.GetString(1522582427), (object)new AttributeValue(StringTable.GetString(1522582427), 758.0f, StringTable.GetString(1522582414)));
        GetNameTable().Add((object)StringTable.GetString(1522597372), (object)new AttributeValue(StringTable.GetString(1522597372), 0.0f, StringTable.GetString(1522597347)));
        GetNameTable().Add((object)StringTable.GetString(1522597250), (object)new AttributeValue(StringTable.GetString(1522597250), 1196.0f, StringTable.GetString(1522596977)));
        // This entry shares its third-string id and its float of 682 with an earlier entry, as
        // noted there. Its key is distinct.
        GetNameTable().Add((object)StringTable.GetString(1522596954), (object)new AttributeValue(StringTable.GetString(1522596954), 682.0f, StringTable.GetString(1522567374)));
        GetNameTable().Add((object)StringTable.GetString(1522596937), (object)new AttributeValue(StringTable.GetString(1522596937), 1509.0f, StringTable.GetString(1522596924)));
        GetNameTable().Add((object)StringTable.GetString(1522597452), (object)new AttributeValue(StringTable.GetString(1522597452), 1131.0f, StringTable.GetString(1522597427)));
        GetNameTable().Add((object)StringTable.GetString(1522597406), (object)new AttributeValue(StringTable.GetString(1522597406), 819.0f, StringTable.GetString(1522597389)));
        GetNameTable().Add((object)StringTable.GetString(1522596114), (object)new AttributeValue(StringTable.GetString(1522596114), 1124.0f, StringTable.GetString(1522596097)));
        // Three 682 entries in a row start here. Together with the later runs of 682, this makes
        // 682 one of the most frequent floats, alongside 0, 569 and 1366.
        GetNameTable().Add((object)StringTable.GetString(1522596260), (object)new AttributeValue(StringTable.GetString(1522596260), 682.0f, StringTable.GetString(1522596267)));
        GetNameTable().Add((object)StringTable.GetString(1522596004), (object)new AttributeValue(StringTable.GetString(1522596004), 682.0f, StringTable.GetString(1522596011)));
        GetNameTable().Add((object)StringTable.GetString(1522596402), (object)new AttributeValue(StringTable.GetString(1522596402), 682.0f, StringTable.GetString(1522596385)));
        // 1180 and 1100 in the next two entries each occur only once. They sit between 682 runs on
        // either side.
        GetNameTable().Add((object)StringTable.GetString(1522596597), (object)new AttributeValue(StringTable.GetString(1522596597), 1180.0f, StringTable.GetString(1522596600)));
        GetNameTable().Add((object)StringTable.GetString(1522595111), (object)new AttributeValue(StringTable.GetString(1522595111), 1100.0f, StringTable.GetString(1522595114)));
        GetNameTable().Add((object)StringTable.GetString(1522595220), (object)new AttributeValue(StringTable.GetString(1522595220), 682.0f, StringTable.GetString(1522595227)));
        GetNameTable().Add((object)StringTable.GetString(1522594917), (object)new AttributeValue(StringTable.GetString(1522594917), 682.0f, StringTable.GetString(1522594920)));
        GetNameTable().Add((object)StringTable.GetString(1522594981), (object)new AttributeValue(StringTable.GetString(1522594981), 682.0f, StringTable.GetString(1522594984)));
        GetNameTable().Add((object)StringTable.GetString(1522595673), (object)new AttributeValue(StringTable.GetString(1522595673), 748.0f, StringTable.GetString(1522595660)));
        GetNameTable().Add((object)StringTable.GetString(1522595435), (object)new AttributeValue(StringTable.GetString(1522595435), 0.0f, StringTable.GetString(1522595422)));
        // 1708 appears in these three consecutive entries only. It differs from 1706, which two
        // other entries use.
        GetNameTable().Add((object)StringTable.GetString(1522595553), (object)new AttributeValue(StringTable.GetString(1522595553), 1708.0f, StringTable.GetString(1522595540)));
        GetNameTable().Add((object)StringTable.GetString(1522594079), (object)new AttributeValue(StringTable.GetString(1522594079), 1708.0f, StringTable.GetString(1522594050)));
        GetNameTable().Add((object)StringTable.GetString(1522593960), (object)new AttributeValue(StringTable.GetString(1522593960), 1708.0f, StringTable.GetString(1522593951)));
        GetNameTable().Add((object)StringTable.GetString(1522594485), (object)new AttributeValue(StringTable.GetString(1522594485), 1251.0f, StringTable.GetString(1522594488)));
        // This begins six consecutive entries at 1366. After one 2048 and one 1479, another four
        // 1366 entries follow.
        GetNameTable().Add((object)StringTable.GetString(1522592885), (object)new AttributeValue(StringTable.GetString(1522592885), 1366.0f, StringTable.GetString(1522592888)));
        GetNameTable().Add((object)StringTable.GetString(1522592989), (object)new AttributeValue(StringTable.GetString(1522592989), 1366.0f, StringTable.GetString(1522592960)));
        GetNameTable().Add((object)StringTable.GetString(1522593580), (object)new AttributeValue(StringTable.GetString(1522593580), 1366.0f, StringTable.GetString(1522593555)));
        GetNameTable().Add((object)StringTable.GetString(1522593364), (object)new AttributeValue(StringTable.GetString(1522593364), 1366.0f, StringTable.GetString(1522593371)));
        GetNameTable().Add((object)StringTable.GetString(1522592017), (object)new AttributeValue(StringTable.GetString(1522592017), 1366.0f, StringTable.GetString(1522592004)));
        GetNameTable().Add((object)StringTable.GetString(1522591837), (object)new AttributeValue(StringTable.GetString(1522591837), 1366.0f, StringTable.GetString(1522591808)));
        // This is the first of the five entries whose float equals the 2048 scale exactly.
        GetNameTable().Add((object)StringTable.GetString(1522592522), (object)new AttributeValue(StringTable.GetString(1522592522), 2048.0f, StringTable.GetString(1522592761)));
        GetNameTable().Add((object)StringTable.GetString(1522592369), (object)new AttributeValue(StringTable.GetString(1522592369), 1479.0f, StringTable.GetString(1522592356)));
        GetNameTable().Add((object)StringTable.GetString(1522591132), (object)new AttributeValue(StringTable.GetString(1522591132), 1366.0f, StringTable.GetString(1522591107)));
        GetNameTable().Add((object)StringTable.GetString(1522590766), (object)new AttributeValue(StringTable.GetString(1522590766), 1366.0f, StringTable.GetString(1522590749)));
        GetNameTable().Add((object)StringTable.GetString(1522590883), (object)new AttributeValue(StringTable.GetString(1522590883), 1366.0f, StringTable.GetString(1522590870)));
        GetNameTable().Add((object)StringTable.GetString(1522591517), (object)new AttributeValue(StringTable.GetString(1522591517), 1366.0f, StringTable.GetString(1522591488)));
        // A run of four 569 entries, the same value used by the opening entries and after the
        // large block.
        GetNameTable().Add((object)StringTable.GetString(1522591619), (object)new AttributeValue(StringTable.GetString(1522591619), 569.0f, StringTable.GetString(1522591350)));
        GetNameTable().Add((object)StringTable.GetString(1522591285), (object)new AttributeValue(StringTable.GetString(1522591285), 569.0f, StringTable.GetString(1522591288)));
        GetNameTable().Add((object)StringTable.GetString(1522591457), (object)new AttributeValue(StringTable.GetString(1522591457), 569.0f, StringTable.GetString(1522591444)));
        GetNameTable().Add((object)StringTable.GetString(1522591370), (object)new AttributeValue(StringTable.GetString(1522591370), 569.0f, StringTable.GetString(1522590073)));
        GetNameTable().Add((object)StringTable.GetString(1522589969), (object)new AttributeValue(StringTable.GetString(1522589969), 1479.0f, StringTable.GetString(1522589956)));
        GetNameTable().Add((object)StringTable.GetString(1522589923), (object)new AttributeValue(StringTable.GetString(1522589923), 1479.0f, StringTable.GetString(1522589910)));
        // Five consecutive entries pass 1593, then a 1196 breaks the run, then one more 1593. Four
        // entries at 1479 follow after that.
        GetNameTable().Add((object)StringTable.GetString(1522590673), (object)new AttributeValue(StringTable.GetString(1522590673), 1593.0f, StringTable.GetString(1522590660)));
        GetNameTable().Add((object)StringTable.GetString(1522590337), (object)new AttributeValue(StringTable.GetString(1522590337), 1593.0f, StringTable.GetString(1522605428)));
        GetNameTable().Add((object)StringTable.GetString(1522605112), (object)new AttributeValue(StringTable.GetString(1522605112), 1593.0f, StringTable.GetString(1522605103)));
        GetNameTable().Add((object)StringTable.GetString(1522606024), (object)new AttributeValue(StringTable.GetString(1522606024), 1593.0f, StringTable.GetString(1522606015)));
        GetNameTable().Add((object)StringTable.GetString(1522604498), (object)new AttributeValue(StringTable.GetString(1522604498), 1593.0f, StringTable.GetString(1522604481)));
        GetNameTable().Add((object)StringTable.GetString(1522604902), (object)new AttributeValue(StringTable.GetString(1522604902), 1196.0f, StringTable.GetString(1522604885)));
        GetNameTable().Add((object)StringTable.GetString(1522605030), (object)new AttributeValue(StringTable.GetString(1522605030), 1593.0f, StringTable.GetString(1522605013)));
        GetNameTable().Add((object)StringTable.GetString(1522603299), (object)new AttributeValue(StringTable.GetString(1522603299), 1479.0f, StringTable.GetString(1522603286)));
        GetNameTable().Add((object)StringTable.GetString(1522603073), (object)new AttributeValue(StringTable.GetString(1522603073), 1479.0f, StringTable.GetString(1522603060)));
        GetNameTable().Add((object)StringTable.GetString(1522603886), (object)new AttributeValue(StringTable.GetString(1522603886), 1479.0f, StringTable.GetString(1522603869)));
        GetNameTable().Add((object)StringTable.GetString(1522603628), (object)new AttributeValue(StringTable.GetString(1522603628), 1479.0f, StringTable.GetString(1522603603)));
        GetNameTable().Add((object)StringTable.GetString(1522602342), (object)new AttributeValue(StringTable.GetString(1522602342), 1366.0f, StringTable.GetString(1522602325)));
        GetNameTable().Add((object)StringTable.GetString(1522602448), (object)new AttributeValue(StringTable.GetString(1522602448), 1366.0f, StringTable.GetString(1522602439)));
        GetNameTable().Add((object)StringTable.GetString(1522602231), (object)new AttributeValue(StringTable.GetString(1522602231), 1251.0f, StringTable.GetString(1522602234)));
        // Six consecutive zero entries begin here. They are followed by 1821, the second and last
        // use of that value, and then a single 1024.
        GetNameTable().Add((object)StringTable.GetString(1522602529), (object)new AttributeValue(StringTable.GetString(1522602529), 0.0f, StringTable.GetString(1522602516)));
        GetNameTable().Add((object)StringTable.GetString(1522600980), (object)new AttributeValue(StringTable.GetString(1522600980), 0.0f, StringTable.GetString(1522600987)));
        GetNameTable().Add((object)StringTable.GetString(1522601474), (object)new AttributeValue(StringTable.GetString(1522601474), 0.0f, StringTable.GetString(1522601713)));
        GetNameTable().Add((object)StringTable.GetString(1522600145), (object)new AttributeValue(StringTable.GetString(1522600145), 0.0f, StringTable.GetString(1522600132)));
        GetNameTable().Add((object)StringTable.GetString(1522599230), (object)new AttributeValue(StringTable.GetString(1522599230), 0.0f, StringTable.GetString(1522599213)));
        GetNameTable().Add((object)StringTable.GetString(1522599681), (object)new AttributeValue(StringTable.GetString(1522599681), 0.0f, StringTable.GetString(1522599924)));
        GetNameTable().Add((object)StringTable.GetString(1522597978), (object)new AttributeValue(StringTable.GetString(1522597978), 1821.0f, StringTable.GetString(1522597961)));
        GetNameTable().Add((object)StringTable.GetString(1522598545), (object)new AttributeValue(StringTable.GetString(1522598545), 1024.0f, StringTable.GetString(1522598532)));
        // Four zero entries, then four 569 entries. After those, seven more zero entries follow.
        GetNameTable().Add((object)StringTable.GetString(1522613458), (object)new AttributeValue(StringTable.GetString(1522613458), 0.0f, StringTable.GetString(1522613441)));
        GetNameTable().Add((object)StringTable.GetString(1522614185), (object)new AttributeValue(StringTable.GetString(1522614185), 0.0f, StringTable.GetString(1522614172)));
        GetNameTable().Add((object)StringTable.GetString(1522612591), (object)new AttributeValue(StringTable.GetString(1522612591), 0.0f, StringTable.GetString(1522612562)));
        GetNameTable().Add((object)StringTable.GetString(1522612250), (object)new AttributeValue(StringTable.GetString(1522612250), 0.0f, StringTable.GetString(1522612233)));
        GetNameTable().Add((object)StringTable.GetString(1522613173), (object)new AttributeValue(StringTable.GetString(1522613173), 569.0f, StringTable.GetString(1522613176)));
        GetNameTable().Add((object)StringTable.GetString(1522612863), (object)new AttributeValue(StringTable.GetString(1522612863), 569.0f, StringTable.GetString(1522612834)));
        GetNameTable().Add((object)StringTable.GetString(1522612779), (object)new AttributeValue(StringTable.GetString(1522612779), 569.0f, StringTable.GetString(1522612766)));
        GetNameTable().Add((object)StringTable.GetString(1522612924), (object)new AttributeValue(StringTable.GetString(1522612924), 569.0f, StringTable.GetString(1522612899)));
        GetNameTable().Add((object)StringTable.GetString(1522611547), (object)new AttributeValue(StringTable.GetString(1522611547), 0.0f, StringTable.GetString(1522611534)));
        GetNameTable().Add((object)StringTable.GetString(1522611395), (object)new AttributeValue(StringTable.GetString(1522611395), 0.0f, StringTable.GetString(1522611382)));
        GetNameTable().Add((object)StringTable.GetString(1522611777), (object)new AttributeValue(StringTable.GetString(1522611777), 0.0f, StringTable.GetString(1522611764)));
        GetNameTable().Add((object)StringTable.GetString(1522610455), (object)new AttributeValue(StringTable.GetString(1522610455), 0.0f, StringTable.GetString(1522610458)));
        GetNameTable().Add((object)StringTable.GetString(1522610412), (object)new AttributeValue(StringTable.GetString(1522610412), 0.0f, StringTable.GetString(1522610387)));
        GetNameTable().Add((object)StringTable.GetString(1522611090), (object)new AttributeValue(StringTable.GetString(1522611090), 0.0f, StringTable.GetString(1522611073)));
        GetNameTable().Add((object)StringTable.GetString(1522609626), (object)new AttributeValue(StringTable.GetString(1522609626), 0.0f, StringTable.GetString(1522609609)));
        // 1124 here is its second and last use. It is followed by 1251 and then four zeros.
        GetNameTable().Add((object)StringTable.GetString(1522609292), (object)new AttributeValue(StringTable.GetString(1522609292), 1124.0f, StringTable.GetString(1522610035)));
        GetNameTable().Add((object)StringTable.GetString(1522609960), (object)new AttributeValue(StringTable.GetString(1522609960), 1251.0f, StringTable.GetString(1522609951)));
        GetNameTable().Add((object)StringTable.GetString(1522609815), (object)new AttributeValue(StringTable.GetString(1522609815), 0.0f, StringTable.GetString(1522609818)));
        GetNameTable().Add((object)StringTable.GetString(1522608549), (object)new AttributeValue(StringTable.GetString(1522608549), 0.0f, StringTable.GetString(1522608552)));
        GetNameTable().Add((object)StringTable.GetString(1522608306), (object)new AttributeValue(StringTable.GetString(1522608306), 0.0f, StringTable.GetString(1522608289)));
        GetNameTable().Add((object)StringTable.GetString(1522609059), (object)new AttributeValue(StringTable.GetString(1522609059), 0.0f, StringTable.GetString(1522609046)));
        // 1024 and 0 alternate here in single entries, before a 569 and then two more 2048 entries
        // close this stretch.
        GetNameTable().Add((object)StringTable.GetString(1522608789), (object)new AttributeValue(StringTable.GetString(1522608789), 1024.0f, StringTable.GetString(1522608792)));
        GetNameTable().Add((object)StringTable.GetString(1522607505), (object)new AttributeValue(StringTable.GetString(1522607505), 0.0f, StringTable.GetString(1522607492)));
        GetNameTable().Add((object)StringTable.GetString(1522607977), (object)new AttributeValue(StringTable.GetString(1522607977), 1024.0f, StringTable.GetString(1522607964)));
        GetNameTable().Add((object)StringTable.GetString(1522607681), (object)new AttributeValue(StringTable.GetString(1522607681), 569.0f, StringTable.GetString(1522607671)));
        GetNameTable().Add((object)StringTable.GetString(1522607633), (object)new AttributeValue(StringTable.GetString(1522607633), 2048.0f, StringTable.GetString(1522607623)));
        GetNameTable().Add((object)StringTable.GetString(1522606544), (object)new AttributeValue(StringTable.GetString(1522606544), 1933.0f, StringTable.GetString(1522606534)));
        GetNameTable().Add((object)StringTable.GetString(1522607031), (object)new AttributeValue(StringTable.GetString(1522607031), 1366.0f, StringTable.GetString(1522607013)));
        GetNameTable().Add((object)StringTable.GetString(1522606621), (object)new AttributeValue(StringTable.GetString(1522606621), 682.0f, StringTable.GetString(1522606595)));
        GetNameTable().Add((object)StringTable.GetString(1522606797), (object)new AttributeValue(StringTable.GetString(1522606797), 682.0f, StringTable.GetString(1522606771)));
        GetNameTable().Add((object)StringTable.GetString(1522621922), (object)new AttributeValue(StringTable.GetString(1522621922), 682.0f, StringTable.GetString(1522621904)));
        GetNameTable().Add((object)StringTable.GetString(1522621461), (object)new AttributeValue(StringTable.GetString(1522621461), 0.0f, StringTable.GetString(1522621466)));
        // Another entry at exactly 2048, followed by three consecutive 455 entries.
        GetNameTable().Add((object)StringTable.GetString(1522621671), (object)new AttributeValue(StringTable.GetString(1522621671), 2048.0f, StringTable.GetString(1522621652)));
        GetNameTable().Add((object)StringTable.GetString(1522621622), (object)new AttributeValue(StringTable.GetString(1522621622), 455.0f, StringTable.GetString(1522621607)));
        GetNameTable().Add((object)StringTable.GetString(1522622278), (object)new AttributeValue(StringTable.GetString(1522622278), 455.0f, StringTable.GetString(1522622263)));
        GetNameTable().Add((object)StringTable.GetString(1522622420), (object)new AttributeValue(StringTable.GetString(1522622420), 455.0f, StringTable.GetString(1522622405)));
        GetNameTable().Add((object)StringTable.GetString(1522622074), (object)new AttributeValue(StringTable.GetString(1522622074), 682.0f, StringTable.GetString(1522622059)));
        GetNameTable().Add((object)StringTable.GetString(1522622163), (object)new AttributeValue(StringTable.GetString(1522622163), 682.0f, StringTable.GetString(1522622144)));
        GetNameTable().Add((object)StringTable.GetString(1522620742), (object)new AttributeValue(StringTable.GetString(1522620742), 682.0f, StringTable.GetString(1522620727)));
        // 717 occurs only here. It sits among 682 entries, which differ from it by 35.
        GetNameTable().Add((object)StringTable.GetString(1522620875), (object)new AttributeValue(StringTable.GetString(1522620875), 717.0f, StringTable.GetString(1522620856)));
        GetNameTable().Add((object)StringTable.GetString(1522620477), (object)new AttributeValue(StringTable.GetString(1522620477), 2048.0f, StringTable.GetString(1522620450)));
        GetNameTable().Add((object)StringTable.GetString(1522620639), (object)new AttributeValue(StringTable.GetString(1522620639), 682.0f, StringTable.GetString(1522620620)));
        GetNameTable().Add((object)StringTable.GetString(1522620569), (object)new AttributeValue(StringTable.GetString(1522620569), 682.0f, StringTable.GetString(1522620558)));
        GetNameTable().Add((object)StringTable.GetString(1522621251), (object)new AttributeValue(StringTable.GetString(1522621251), 0.0f, StringTable.GetString(1522621232)));
        // This is the last of the five 2048 entries. The next one, 1060, appears only here.
        GetNameTable().Add((object)StringTable.GetString(1522621138), (object)new AttributeValue(StringTable.GetString(1522621138), 2048.0f, StringTable.GetString(1522621123)));
        GetNameTable().Add((object)StringTable.GetString(1522619703), (object)new AttributeValue(StringTable.GetString(1522619703), 1060.0f, StringTable.GetString(1522619684)));
        GetNameTable().Add((object)StringTable.GetString(1522619651), (object)new AttributeValue(StringTable.GetString(1522619651), 1024.0f, StringTable.GetString(1522619888)));
        GetNameTable().Add((object)StringTable.GetString(1522619455), (object)new AttributeValue(StringTable.GetString(1522619455), 1024.0f, StringTable.GetString(1522619436)));
        // The last two entries both pass 1593. Nothing runs after the final Add, so the table
        // holds exactly these 220 entries when construction ends.
        GetNameTable().Add((object)StringTable.GetString(1522620279), (object)new AttributeValue(StringTable.GetString(1522620279), 1593.0f, StringTable.GetString(1522620260)));
        GetNameTable().Add((object)StringTable.GetString(1522619996), (object)new AttributeValue(StringTable.GetString(1522619996), 1593.0f, StringTable.GetString(1522619981)));
    }
}
