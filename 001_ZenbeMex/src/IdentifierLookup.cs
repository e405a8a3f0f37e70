/// <summary>
/// Maps between name strings and integer codes in two directions, using a primary table, an
/// alternative table and small fallback maps, all built once by the static constructor.
/// GetPrimaryCode and GetSecondaryCode both go through ParseEnum: it tries the chosen name-to-code
/// table first, then that table's two-entry fallback map, and returns 127 when neither has the
/// name. GetPrimaryName does a reverse lookup in the primary table only. GetSecondaryName tries the
/// alternative table, then the code-keyed list filled by AddEnumName, and returns string.Empty when
/// neither has the code. Nothing writes to these tables after construction, so every public method
/// is a read-only lookup.
/// </summary>
internal static class IdentifierLookup
{
    /// <summary>
    /// Primary name-to-code table. ParseEnum searches it first for GetPrimaryCode, and
    /// GetPrimaryName uses it for the reverse, code-to-name lookup. The constructor fills it from
    /// the string keys in its first block of Add calls.
    /// </summary>
    private static readonly NameCodeTable enumNames;
    /// <summary>
    /// Alternative name-to-code table. GetSecondaryCode searches it first, and GetSecondaryName
    /// reverse-searches it before falling back to enumUnknownNames. The constructor's second block
    /// fills it, and many of its names are the same strings also passed to AddEnumName.
    /// </summary>
    private static readonly NameCodeTable enumAlternativeNames;
    /// <summary>
    /// Code-to-name list that only AddEnumName writes to. It is read only by GetSecondaryName, and
    /// only after enumAlternativeNames has no name for the code. It is keyed by the integer code,
    /// with the name as the value.
    /// </summary>
    private static readonly IndexedList<string> enumUnknownNames;
    /// <summary>
    /// Fallback name-to-code map for GetPrimaryCode. ParseEnum checks it only after enumNames gives
    /// no match for the name. MakeFieldNames builds it with two entries.
    /// </summary>
    private static readonly BookmarkIds fieldNames;
    /// <summary>
    /// Fallback name-to-code map for GetSecondaryCode. ParseEnum checks it only after
    /// enumAlternativeNames gives no match. MakeFieldAlternativeNames builds it with two entries.
    /// </summary>
    private static readonly BookmarkIds fieldAlternativeNames;
    /// <summary>
    /// The static constructor runs once, before the first call to any public method. That ensures
    /// every table is fully filled before a lookup can happen. Order matters here: the three
    /// containers must exist before the Add and AddEnumName calls below write into them.
    /// </summary>
    static IdentifierLookup()
    {
        // Both name tables are built with the same false argument. enumUnknownNames must be
        // created here, before the AddEnumName calls in the second block, or those calls would
        // write to a null field.
        enumNames = new NameCodeTable(false);
        enumAlternativeNames = new NameCodeTable(false);
        enumUnknownNames = new IndexedList<string>();
        // The two fallback maps are built by their helpers before either table is filled.
        // ParseEnum reads them only through the public methods, which cannot run until this
        // constructor has finished.
        fieldNames = MakeFieldNames();
        fieldAlternativeNames = MakeFieldAlternativeNames();
            // First block: each call registers, in the primary table, the string
            // StringTable2.Lookup returns for the key, under the code given. The codes often come
            // in adjacent pairs; for example, 54 on this line and 1078 on the next. The second
            // block pairs those same two codes again with one shared string.
            enumNames.Add(StringTable2.Lookup(-2076906621), 54);
            enumNames.Add(StringTable2.Lookup(-2076906566), 1078);
            enumNames.Add(StringTable2.Lookup(-2076906570), 28);
            enumNames.Add(StringTable2.Lookup(-2076906579), 1052);
            enumNames.Add(StringTable2.Lookup(-2076906535), 1156);
            enumNames.Add(StringTable2.Lookup(-2076906540), 1118);
            // The small codes in this block, such as 1 here and 2, 3, 4 further down, sit among
            // the larger ones. The second block later links many of them to a larger partner
            // through a shared string.
            enumNames.Add(StringTable2.Lookup(-2076873430), 1);
            enumNames.Add(StringTable2.Lookup(-2076906560), 5121);
            enumNames.Add(StringTable2.Lookup(-2076906500), 15361);
            enumNames.Add(StringTable2.Lookup(-2076906520), 3073);
            enumNames.Add(StringTable2.Lookup(-2076906524), 2049);
            enumNames.Add(StringTable2.Lookup(-2076906992), 11265);
            enumNames.Add(StringTable2.Lookup(-2076906996), 13313);
            enumNames.Add(StringTable2.Lookup(-2076906952), 12289);
            enumNames.Add(StringTable2.Lookup(-2076906956), 4097);
            enumNames.Add(StringTable2.Lookup(-2076906976), 6145);
            enumNames.Add(StringTable2.Lookup(-2076906916), 8193);
            enumNames.Add(StringTable2.Lookup(-2076906936), 16385);
            enumNames.Add(StringTable2.Lookup(-2076906940), 1025);
            enumNames.Add(StringTable2.Lookup(-2076906896), 10241);
            enumNames.Add(StringTable2.Lookup(-2076906900), 7169);
            enumNames.Add(StringTable2.Lookup(-2076906856), 14337);
            enumNames.Add(StringTable2.Lookup(-2076906860), 9217);
            enumNames.Add(StringTable2.Lookup(-2076906880), 43);
            enumNames.Add(StringTable2.Lookup(-2076906817), 1067);
            enumNames.Add(StringTable2.Lookup(-2076906837), 1101);
            enumNames.Add(StringTable2.Lookup(-2076906841), 44);
            enumNames.Add(StringTable2.Lookup(-2076906786), 2092);
            enumNames.Add(StringTable2.Lookup(-2076906803), 1068);
            enumNames.Add(StringTable2.Lookup(-2076906756), 45);
            enumNames.Add(StringTable2.Lookup(-2076906773), 1069);
            enumNames.Add(StringTable2.Lookup(-2076906777), 35);
            enumNames.Add(StringTable2.Lookup(-2076906210), 1059);
            enumNames.Add(StringTable2.Lookup(-2076906230), 1093);
            enumNames.Add(StringTable2.Lookup(-2076906234), 2117);
            enumNames.Add(StringTable2.Lookup(-2076906190), 8218);
            enumNames.Add(StringTable2.Lookup(-2076906207), 5146);
            enumNames.Add(StringTable2.Lookup(-2076906160), 1150);
            enumNames.Add(StringTable2.Lookup(-2076906164), 2);
            enumNames.Add(StringTable2.Lookup(-2076906117), 1026);
            enumNames.Add(StringTable2.Lookup(-2076906121), 1109);
            enumNames.Add(StringTable2.Lookup(-2076906141), 3);
            enumNames.Add(StringTable2.Lookup(-2076906086), 1027);
            enumNames.Add(StringTable2.Lookup(-2076906090), 1116);
            enumNames.Add(StringTable2.Lookup(-2076906111), 3076);
            enumNames.Add(StringTable2.Lookup(-2076906051), 5124);
            enumNames.Add(StringTable2.Lookup(-2076906071), 2052);
            enumNames.Add(StringTable2.Lookup(-2076906075), 4);
            enumNames.Add(StringTable2.Lookup(-2076906025), 4100);
            enumNames.Add(StringTable2.Lookup(-2076906045), 1028);
            // Each Add here takes a separate key and a separate code. A code's reverse lookup
            // through GetPrimaryName returns whatever name the table holds for it. When a code
            // such as 31748 has no entry in the alternative table or in enumUnknownNames,
            // GetSecondaryName returns string.Empty for it.
            enumNames.Add(StringTable2.Lookup(-2076905985), 31748);
            enumNames.Add(StringTable2.Lookup(-2076906007), 26);
            enumNames.Add(StringTable2.Lookup(-2076906016), 4122);
            enumNames.Add(StringTable2.Lookup(-2076906468), 1050);
            enumNames.Add(StringTable2.Lookup(-2076874028), 5);
            enumNames.Add(StringTable2.Lookup(-2076906488), 1029);
            enumNames.Add(StringTable2.Lookup(-2076874119), 6);
            enumNames.Add(StringTable2.Lookup(-2076906492), 1030);
            enumNames.Add(StringTable2.Lookup(-2076906448), 101);
            enumNames.Add(StringTable2.Lookup(-2076906449), 1125);
            enumNames.Add(StringTable2.Lookup(-2076874109), 19);
            enumNames.Add(StringTable2.Lookup(-2076906405), 1043);
            enumNames.Add(StringTable2.Lookup(-2076906409), 2067);
            enumNames.Add(StringTable2.Lookup(-2076906429), 1126);
            enumNames.Add(StringTable2.Lookup(-2076874129), 9);
            enumNames.Add(StringTable2.Lookup(-2076906370), 3081);
            enumNames.Add(StringTable2.Lookup(-2076906390), 10249);
            enumNames.Add(StringTable2.Lookup(-2076906394), 4105);
            enumNames.Add(StringTable2.Lookup(-2076906350), 9225);
            enumNames.Add(StringTable2.Lookup(-2076906355), 15369);
            enumNames.Add(StringTable2.Lookup(-2076906311), 16393);
            enumNames.Add(StringTable2.Lookup(-2076906315), 14345);
            enumNames.Add(StringTable2.Lookup(-2076906335), 6153);
            enumNames.Add(StringTable2.Lookup(-2076906275), 8201);
            enumNames.Add(StringTable2.Lookup(-2076906295), 17417);
            enumNames.Add(StringTable2.Lookup(-2076897217), 5129);
            enumNames.Add(StringTable2.Lookup(-2076906299), 13321);
            enumNames.Add(StringTable2.Lookup(-2076906255), 18441);
            enumNames.Add(StringTable2.Lookup(-2076906259), 7177);
            enumNames.Add(StringTable2.Lookup(-2076905703), 11273);
            enumNames.Add(StringTable2.Lookup(-2076905707), 2057);
            enumNames.Add(StringTable2.Lookup(-2076897277), 1033);
            enumNames.Add(StringTable2.Lookup(-2076905727), 12297);
            enumNames.Add(StringTable2.Lookup(-2076905667), 37);
            enumNames.Add(StringTable2.Lookup(-2076905676), 1061);
            enumNames.Add(StringTable2.Lookup(-2076905696), 56);
            enumNames.Add(StringTable2.Lookup(-2076905633), 1080);
            enumNames.Add(StringTable2.Lookup(-2076905653), 1124);
            enumNames.Add(StringTable2.Lookup(-2076890726), 11);
            enumNames.Add(StringTable2.Lookup(-2076905658), 1035);
            enumNames.Add(StringTable2.Lookup(-2076874083), 12);
            enumNames.Add(StringTable2.Lookup(-2076905614), 2060);
            enumNames.Add(StringTable2.Lookup(-2076905618), 11276);
            enumNames.Add(StringTable2.Lookup(-2076905574), 3084);
            enumNames.Add(StringTable2.Lookup(-2076905578), 9228);
            enumNames.Add(StringTable2.Lookup(-2076905598), 12300);
            enumNames.Add(StringTable2.Lookup(-2076905538), 1036);
            enumNames.Add(StringTable2.Lookup(-2076905558), 15372);
            enumNames.Add(StringTable2.Lookup(-2076905562), 5132);
            enumNames.Add(StringTable2.Lookup(-2076905518), 13324);
            enumNames.Add(StringTable2.Lookup(-2076905522), 6156);
            enumNames.Add(StringTable2.Lookup(-2076905478), 14348);
            enumNames.Add(StringTable2.Lookup(-2076905482), 8204);
            enumNames.Add(StringTable2.Lookup(-2076905502), 10252);
            enumNames.Add(StringTable2.Lookup(-2076896260), 4108);
            enumNames.Add(StringTable2.Lookup(-2076905954), 7180);
            enumNames.Add(StringTable2.Lookup(-2076905971), 1122);
            enumNames.Add(StringTable2.Lookup(-2076905927), 1127);
            enumNames.Add(StringTable2.Lookup(-2076905931), 1084);
            enumNames.Add(StringTable2.Lookup(-2076905951), 86);
            enumNames.Add(StringTable2.Lookup(-2076905896), 1110);
            enumNames.Add(StringTable2.Lookup(-2076905900), 55);
            enumNames.Add(StringTable2.Lookup(-2076905917), 1079);
            enumNames.Add(StringTable2.Lookup(-2076874128), 7);
            enumNames.Add(StringTable2.Lookup(-2076905857), 3079);
            enumNames.Add(StringTable2.Lookup(-2076905877), 1031);
            enumNames.Add(StringTable2.Lookup(-2076905881), 5127);
            enumNames.Add(StringTable2.Lookup(-2076905837), 4103);
            enumNames.Add(StringTable2.Lookup(-2076905841), 2055);
            enumNames.Add(StringTable2.Lookup(-2076874604), 8);
            enumNames.Add(StringTable2.Lookup(-2076905797), 1032);
            enumNames.Add(StringTable2.Lookup(-2076905801), 1140);
            enumNames.Add(StringTable2.Lookup(-2076905821), 71);
            enumNames.Add(StringTable2.Lookup(-2076905766), 1095);
            enumNames.Add(StringTable2.Lookup(-2076905770), 1128);
            enumNames.Add(StringTable2.Lookup(-2076905787), 1141);
            enumNames.Add(StringTable2.Lookup(-2076874585), 13);
            enumNames.Add(StringTable2.Lookup(-2076905744), 1037);
            enumNames.Add(StringTable2.Lookup(-2076905748), 57);
            enumNames.Add(StringTable2.Lookup(-2076909285), 1081);
            enumNames.Add(StringTable2.Lookup(-2076874045), 14);
            enumNames.Add(StringTable2.Lookup(-2076909289), 1038);
            enumNames.Add(StringTable2.Lookup(-2076909309), 1129);
            enumNames.Add(StringTable2.Lookup(-2076909250), 15);
            enumNames.Add(StringTable2.Lookup(-2076909259), 1039);
            enumNames.Add(StringTable2.Lookup(-2076909279), 1136);
            enumNames.Add(StringTable2.Lookup(-2076903949), 33);
            enumNames.Add(StringTable2.Lookup(-2076909219), 1057);
            enumNames.Add(StringTable2.Lookup(-2076909239), 1117);
            enumNames.Add(StringTable2.Lookup(-2076909192), 2141);
            enumNames.Add(StringTable2.Lookup(-2076909201), 2108);
            enumNames.Add(StringTable2.Lookup(-2076874092), 16);
            enumNames.Add(StringTable2.Lookup(-2076909157), 1040);
            enumNames.Add(StringTable2.Lookup(-2076909161), 2064);
            enumNames.Add(StringTable2.Lookup(-2076873286), 17);
            enumNames.Add(StringTable2.Lookup(-2076909181), 1041);
            enumNames.Add(StringTable2.Lookup(-2076909121), 75);
            enumNames.Add(StringTable2.Lookup(-2076909130), 1099);
            enumNames.Add(StringTable2.Lookup(-2076909150), 1137);
            enumNames.Add(StringTable2.Lookup(-2076909090), 2144);
            enumNames.Add(StringTable2.Lookup(-2076909112), 1120);
            enumNames.Add(StringTable2.Lookup(-2076909062), 63);
            enumNames.Add(StringTable2.Lookup(-2076909071), 1087);
            enumNames.Add(StringTable2.Lookup(-2076909075), 1107);
            enumNames.Add(StringTable2.Lookup(-2076909543), 65);
            enumNames.Add(StringTable2.Lookup(-2076909552), 1089);
            enumNames.Add(StringTable2.Lookup(-2076909556), 87);
            enumNames.Add(StringTable2.Lookup(-2076909510), 1111);
            enumNames.Add(StringTable2.Lookup(-2076873300), 18);
            enumNames.Add(StringTable2.Lookup(-2076909515), 1042);
            enumNames.Add(StringTable2.Lookup(-2076909535), 64);
            enumNames.Add(StringTable2.Lookup(-2076909480), 1088);
            enumNames.Add(StringTable2.Lookup(-2076909484), 1108);
            enumNames.Add(StringTable2.Lookup(-2076909504), 1142);
            enumNames.Add(StringTable2.Lookup(-2076909454), 38);
            enumNames.Add(StringTable2.Lookup(-2076909463), 1062);
            enumNames.Add(StringTable2.Lookup(-2076909467), 39);
            enumNames.Add(StringTable2.Lookup(-2076909412), 1063);
            enumNames.Add(StringTable2.Lookup(-2076909432), 1134);
            enumNames.Add(StringTable2.Lookup(-2076909436), 47);
            enumNames.Add(StringTable2.Lookup(-2076909389), 1071);
            enumNames.Add(StringTable2.Lookup(-2076907167), 62);
            enumNames.Add(StringTable2.Lookup(-2076909393), 1086);
            enumNames.Add(StringTable2.Lookup(-2076909349), 2110);
            enumNames.Add(StringTable2.Lookup(-2076909353), 1100);
            enumNames.Add(StringTable2.Lookup(-2076909373), 1082);
            enumNames.Add(StringTable2.Lookup(-2076909313), 1112);
            enumNames.Add(StringTable2.Lookup(-2076909334), 1153);
            enumNames.Add(StringTable2.Lookup(-2076909338), 1146);
            enumNames.Add(StringTable2.Lookup(-2076908783), 78);
            enumNames.Add(StringTable2.Lookup(-2076908792), 1102);
            enumNames.Add(StringTable2.Lookup(-2076908796), 1148);
            enumNames.Add(StringTable2.Lookup(-2076908745), 80);
            enumNames.Add(StringTable2.Lookup(-2076908754), 1104);
            enumNames.Add(StringTable2.Lookup(-2076908710), 2128);
            enumNames.Add(StringTable2.Lookup(-2076908727), 1121);
            enumNames.Add(StringTable2.Lookup(-2076908731), 2145);
            enumNames.Add(StringTable2.Lookup(-2076874054), 20);
            enumNames.Add(StringTable2.Lookup(-2076908687), 1044);
            enumNames.Add(StringTable2.Lookup(-2076908691), 2068);
            enumNames.Add(StringTable2.Lookup(-2076908647), 1096);
            enumNames.Add(StringTable2.Lookup(-2076908651), 1138);
            enumNames.Add(StringTable2.Lookup(-2076908668), 1145);
            enumNames.Add(StringTable2.Lookup(-2076908617), 1123);
            enumNames.Add(StringTable2.Lookup(-2076908637), 41);
            enumNames.Add(StringTable2.Lookup(-2076908582), 1065);
            enumNames.Add(StringTable2.Lookup(-2076873990), 21);
            enumNames.Add(StringTable2.Lookup(-2076908586), 1045);
            enumNames.Add(StringTable2.Lookup(-2076874063), 22);
            enumNames.Add(StringTable2.Lookup(-2076908606), 1046);
            enumNames.Add(StringTable2.Lookup(-2076908546), 2070);
            enumNames.Add(StringTable2.Lookup(-2076908566), 70);
            enumNames.Add(StringTable2.Lookup(-2076908575), 1094);
            enumNames.Add(StringTable2.Lookup(-2076909027), 2118);
            enumNames.Add(StringTable2.Lookup(-2076909047), 1131);
            enumNames.Add(StringTable2.Lookup(-2076909052), 2155);
            enumNames.Add(StringTable2.Lookup(-2076909001), 3179);
            enumNames.Add(StringTable2.Lookup(-2076873999), 24);
            // Codes 2072 and 2073 (here and a few lines below) are also the codes that
            // MakeFieldNames maps its two fallback strings to. A name given to GetPrimaryCode can
            // reach 2072 either through this table or through the fallback map.
            enumNames.Add(StringTable2.Lookup(-2076909022), 2072);
            enumNames.Add(StringTable2.Lookup(-2076908962), 1048);
            enumNames.Add(StringTable2.Lookup(-2076908982), 1047);
            enumNames.Add(StringTable2.Lookup(-2076873460), 25);
            enumNames.Add(StringTable2.Lookup(-2076908986), 2073);
            enumNames.Add(StringTable2.Lookup(-2076908942), 1049);
            enumNames.Add(StringTable2.Lookup(-2076908946), 9275);
            enumNames.Add(StringTable2.Lookup(-2076908903), 4155);
            enumNames.Add(StringTable2.Lookup(-2076908908), 5179);
            enumNames.Add(StringTable2.Lookup(-2076908921), 3131);
            enumNames.Add(StringTable2.Lookup(-2076908877), 1083);
            enumNames.Add(StringTable2.Lookup(-2076908881), 2107);
            enumNames.Add(StringTable2.Lookup(-2076908837), 8251);
            enumNames.Add(StringTable2.Lookup(-2076908842), 6203);
            enumNames.Add(StringTable2.Lookup(-2076908863), 7227);
            enumNames.Add(StringTable2.Lookup(-2076908804), 79);
            enumNames.Add(StringTable2.Lookup(-2076908821), 1103);
            enumNames.Add(StringTable2.Lookup(-2076908825), 1132);
            // 31770 is registered here in the primary table. In the second block, it is also
            // passed to AddEnumName with a shared string whose alternative code is 2074, the same
            // code registered in this block a few lines later.
            enumNames.Add(StringTable2.Lookup(-2076908270), 31770);
            enumNames.Add(StringTable2.Lookup(-2076908279), 9242);
            enumNames.Add(StringTable2.Lookup(-2076908232), 7194);
            enumNames.Add(StringTable2.Lookup(-2076908241), 3098);
            enumNames.Add(StringTable2.Lookup(-2076908194), 6170);
            enumNames.Add(StringTable2.Lookup(-2076908211), 2074);
            enumNames.Add(StringTable2.Lookup(-2076908164), 2137);
            enumNames.Add(StringTable2.Lookup(-2076908189), 1113);
            enumNames.Add(StringTable2.Lookup(-2076908142), 1115);
            enumNames.Add(StringTable2.Lookup(-2076908146), 27);
            enumNames.Add(StringTable2.Lookup(-2076908155), 1051);
            enumNames.Add(StringTable2.Lookup(-2076908111), 36);
            enumNames.Add(StringTable2.Lookup(-2076908120), 1060);
            enumNames.Add(StringTable2.Lookup(-2076908124), 1143);
            enumNames.Add(StringTable2.Lookup(-2076908080), 1070);
            // Code 10 is registered here. In the second block, it is the short code for the string
            // whose alternative code is 3082. A different string there maps to 1034, matching the
            // neighbouring entries for 3082 and 1034 further down this block.
            enumNames.Add(StringTable2.Lookup(-2076874138), 10);
            enumNames.Add(StringTable2.Lookup(-2076908093), 11274);
            enumNames.Add(StringTable2.Lookup(-2076908033), 16394);
            enumNames.Add(StringTable2.Lookup(-2076908053), 13322);
            enumNames.Add(StringTable2.Lookup(-2076908057), 9226);
            enumNames.Add(StringTable2.Lookup(-2076908525), 5130);
            enumNames.Add(StringTable2.Lookup(-2076908529), 7178);
            enumNames.Add(StringTable2.Lookup(-2076908485), 12298);
            enumNames.Add(StringTable2.Lookup(-2076908489), 17418);
            enumNames.Add(StringTable2.Lookup(-2076908509), 4106);
            enumNames.Add(StringTable2.Lookup(-2076908449), 18442);
            enumNames.Add(StringTable2.Lookup(-2076908469), 2058);
            enumNames.Add(StringTable2.Lookup(-2076908473), 19466);
            enumNames.Add(StringTable2.Lookup(-2076908429), 6154);
            enumNames.Add(StringTable2.Lookup(-2076908433), 15370);
            enumNames.Add(StringTable2.Lookup(-2076908389), 10250);
            enumNames.Add(StringTable2.Lookup(-2076908393), 20490);
            enumNames.Add(StringTable2.Lookup(-2076908413), 3082);
            enumNames.Add(StringTable2.Lookup(-2076908353), 1034);
            enumNames.Add(StringTable2.Lookup(-2076908372), 14346);
            enumNames.Add(StringTable2.Lookup(-2076908328), 8202);
            enumNames.Add(StringTable2.Lookup(-2076908332), 1072);
            enumNames.Add(StringTable2.Lookup(-2076874072), 29);
            enumNames.Add(StringTable2.Lookup(-2076908352), 2077);
            enumNames.Add(StringTable2.Lookup(-2076908292), 1053);
            enumNames.Add(StringTable2.Lookup(-2076908312), 90);
            enumNames.Add(StringTable2.Lookup(-2076908314), 1114);
            enumNames.Add(StringTable2.Lookup(-2076907759), 1064);
            enumNames.Add(StringTable2.Lookup(-2076907776), 1119);
            enumNames.Add(StringTable2.Lookup(-2076907722), 2143);
            enumNames.Add(StringTable2.Lookup(-2076907740), 73);
            enumNames.Add(StringTable2.Lookup(-2076907693), 1097);
            enumNames.Add(StringTable2.Lookup(-2076896311), 68);
            enumNames.Add(StringTable2.Lookup(-2076907697), 1092);
            enumNames.Add(StringTable2.Lookup(-2076907653), 74);
            enumNames.Add(StringTable2.Lookup(-2076907662), 1098);
            enumNames.Add(StringTable2.Lookup(-2076873777), 30);
            enumNames.Add(StringTable2.Lookup(-2076907666), 1054);
            enumNames.Add(StringTable2.Lookup(-2076907622), 2129);
            enumNames.Add(StringTable2.Lookup(-2076907626), 1105);
            enumNames.Add(StringTable2.Lookup(-2076907646), 2163);
            enumNames.Add(StringTable2.Lookup(-2076907586), 1139);
            enumNames.Add(StringTable2.Lookup(-2076907606), 1073);
            enumNames.Add(StringTable2.Lookup(-2076907610), 1074);
            enumNames.Add(StringTable2.Lookup(-2076874521), 31);
            enumNames.Add(StringTable2.Lookup(-2076907566), 1055);
            enumNames.Add(StringTable2.Lookup(-2076907570), 1090);
            enumNames.Add(StringTable2.Lookup(-2076907526), 34);
            enumNames.Add(StringTable2.Lookup(-2076907535), 1058);
            enumNames.Add(StringTable2.Lookup(-2076907539), 32);
            enumNames.Add(StringTable2.Lookup(-2076907548), 1056);
            enumNames.Add(StringTable2.Lookup(-2076908016), 2080);
            enumNames.Add(StringTable2.Lookup(-2076908020), 67);
            enumNames.Add(StringTable2.Lookup(-2076907973), 2115);
            enumNames.Add(StringTable2.Lookup(-2076907990), 1091);
            enumNames.Add(StringTable2.Lookup(-2076907943), 1075);
            enumNames.Add(StringTable2.Lookup(-2076907947), 42);
            enumNames.Add(StringTable2.Lookup(-2076907956), 1066);
            enumNames.Add(StringTable2.Lookup(-2076907912), 1106);
            enumNames.Add(StringTable2.Lookup(-2076907916), 1076);
            enumNames.Add(StringTable2.Lookup(-2076907936), 1144);
            enumNames.Add(StringTable2.Lookup(-2076907876), 1085);
            enumNames.Add(StringTable2.Lookup(-2076907890), 1130);
            // Last primary entry. After this line, enumNames is complete, and no other code in
            // this class adds to it.
            enumNames.Add(StringTable2.Lookup(-2076907846), 1077);
        // Second block: AddEnumName stores the string under the short code in enumUnknownNames,
        // and the next Add stores the same string under the longer code in enumAlternativeNames.
        // For example, GetSecondaryName(54) finds no name for 54 in the alternative table, so it
        // returns this string from enumUnknownNames. GetSecondaryName(1078) returns the same
        // string from the alternative table.
        AddEnumName(StringTable2.Lookup(-2076907850), 54);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076907850), 1078);
        AddEnumName(StringTable2.Lookup(-2076907859), 28);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076907859), 1052);
        // Lines that call only enumAlternativeNames.Add, with no preceding AddEnumName, give a
        // code a name only in the alternative table. Their codes never get an enumUnknownNames
        // entry.
        enumAlternativeNames.Add(StringTable2.Lookup(-2076907868), 1156);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076907817), 1118);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076907827), 5121);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076907783), 15361);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076907787), 3073);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076907807), 2049);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927715), 11265);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927735), 13313);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927739), 12289);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927695), 4097);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927699), 6145);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927655), 8193);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927659), 16385);
        // Same pairing for codes 1 and 1025. GetSecondaryCode on this string returns 1025 from the
        // alternative table, because ParseEnum never consults enumUnknownNames. The short code 1
        // is reachable only by name through GetSecondaryName(1).
        AddEnumName(StringTable2.Lookup(-2076927679), 1);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927679), 1025);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927619), 10241);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927639), 7169);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927643), 14337);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927599), 9217);
        AddEnumName(StringTable2.Lookup(-2076927603), 43);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927603), 1067);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927612), 1101);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927565), 2092);
        AddEnumName(StringTable2.Lookup(-2076927570), 44);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927570), 1068);
        AddEnumName(StringTable2.Lookup(-2076927521), 45);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927521), 1069);
        AddEnumName(StringTable2.Lookup(-2076927530), 35);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927530), 1059);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927539), 1093);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927548), 2117);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927503), 8218);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927506), 5146);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927973), 1150);
        AddEnumName(StringTable2.Lookup(-2076927977), 2);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927977), 1026);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927986), 1109);
        AddEnumName(StringTable2.Lookup(-2076927995), 3);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927995), 1027);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927940), 1116);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927958), 3076);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927962), 5124);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927918), 2052);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927922), 4100);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927878), 1028);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927882), 4122);
        // Code 26 gets a fallback name here, paired with 1050. GetSecondaryName(26) returns this
        // string, while GetSecondaryName(4122) from the line above returns that line's own string
        // from the alternative table.
        AddEnumName(StringTable2.Lookup(-2076927891), 26);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927891), 1050);
        AddEnumName(StringTable2.Lookup(-2076927900), 5);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927900), 1029);
        AddEnumName(StringTable2.Lookup(-2076927853), 6);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927853), 1030);
        AddEnumName(StringTable2.Lookup(-2076927862), 101);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927862), 1125);
        AddEnumName(StringTable2.Lookup(-2076927872), 19);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927872), 1043);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927809), 2067);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927829), 1126);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927840), 3081);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927780), 10249);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927800), 4105);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927804), 9225);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927767), 15369);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927771), 16393);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927215), 14345);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927219), 6153);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927175), 8201);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927179), 17417);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927199), 5129);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927139), 13321);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927159), 18441);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927163), 7177);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927119), 11273);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927123), 2057);
        // Pairing of 9 with 1033. The neighbouring entries, such as 2057 above and 12297 below,
        // are only in the alternative table. They have no short-code counterpart in
        // enumUnknownNames.
        AddEnumName(StringTable2.Lookup(-2076927079), 9);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927079), 1033);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927083), 12297);
        AddEnumName(StringTable2.Lookup(-2076927103), 37);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927103), 1061);
        AddEnumName(StringTable2.Lookup(-2076927048), 56);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927048), 1080);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927049), 1124);
        AddEnumName(StringTable2.Lookup(-2076927060), 11);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927060), 1035);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927013), 2060);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927017), 11276);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927037), 3084);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926977), 9228);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926997), 12300);
        AddEnumName(StringTable2.Lookup(-2076927001), 12);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927001), 1036);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927458), 15372);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927478), 5132);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927482), 13324);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927438), 6156);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927442), 14348);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927398), 8204);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927402), 10252);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927422), 4108);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927362), 7180);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927379), 1122);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927388), 1127);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927343), 1084);
        AddEnumName(StringTable2.Lookup(-2076927352), 86);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927352), 1110);
        AddEnumName(StringTable2.Lookup(-2076927353), 55);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927353), 1079);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927311), 3079);
        AddEnumName(StringTable2.Lookup(-2076927315), 7);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927315), 1031);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927324), 5127);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927280), 4103);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927284), 2055);
        AddEnumName(StringTable2.Lookup(-2076927240), 8);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927240), 1032);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927241), 1140);
        AddEnumName(StringTable2.Lookup(-2076927250), 71);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927250), 1095);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076927259), 1128);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926692), 1141);
        AddEnumName(StringTable2.Lookup(-2076926711), 13);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926711), 1037);
        AddEnumName(StringTable2.Lookup(-2076926720), 57);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926720), 1081);
        AddEnumName(StringTable2.Lookup(-2076926657), 14);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926657), 1038);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926666), 1129);
        AddEnumName(StringTable2.Lookup(-2076926685), 15);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926685), 1039);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926630), 1136);
        AddEnumName(StringTable2.Lookup(-2076926633), 33);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926633), 1057);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926642), 1117);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926652), 2141);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926607), 2108);
        AddEnumName(StringTable2.Lookup(-2076926616), 16);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926616), 1040);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926617), 2064);
        AddEnumName(StringTable2.Lookup(-2076926573), 17);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926573), 1041);
        AddEnumName(StringTable2.Lookup(-2076926582), 75);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926582), 1099);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926591), 1137);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926530), 2144);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926550), 1120);
        AddEnumName(StringTable2.Lookup(-2076926559), 63);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926559), 1087);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926504), 1107);
        AddEnumName(StringTable2.Lookup(-2076926506), 65);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926506), 1089);
        AddEnumName(StringTable2.Lookup(-2076926515), 87);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926515), 1111);
        AddEnumName(StringTable2.Lookup(-2076926469), 18);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926469), 1042);
        AddEnumName(StringTable2.Lookup(-2076926478), 64);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926478), 1088);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926487), 1108);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926489), 1142);
        AddEnumName(StringTable2.Lookup(-2076926946), 38);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926946), 1062);
        AddEnumName(StringTable2.Lookup(-2076926955), 39);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926955), 1063);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926964), 1134);
        AddEnumName(StringTable2.Lookup(-2076926919), 47);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926919), 1071);
        AddEnumName(StringTable2.Lookup(-2076926928), 62);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926928), 1086);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926929), 2110);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926885), 1100);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926894), 1082);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926903), 1112);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926905), 1153);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926852), 1146);
        AddEnumName(StringTable2.Lookup(-2076926871), 78);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926871), 1102);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926880), 1148);
        AddEnumName(StringTable2.Lookup(-2076926819), 80);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926819), 1104);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926828), 2128);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926848), 1121);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926785), 2145);
        AddEnumName(StringTable2.Lookup(-2076926805), 20);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926805), 1044);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926810), 2068);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076903836), 1096);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926767), 1138);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926776), 1145);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926779), 1123);
        AddEnumName(StringTable2.Lookup(-2076926734), 41);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926734), 1065);
        AddEnumName(StringTable2.Lookup(-2076926743), 21);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926743), 1045);
        AddEnumName(StringTable2.Lookup(-2076926752), 22);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926752), 1046);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926180), 2070);
        AddEnumName(StringTable2.Lookup(-2076926197), 70);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926197), 1094);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926206), 2118);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926145), 1131);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926156), 2155);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926175), 3179);
        // 2072 is registered in this table by name, and MakeFieldAlternativeNames also maps a
        // fallback string to it. GetSecondaryCode reaches that fallback only for a string this
        // table does not already contain.
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926114), 2072);
        // Pairs 24 with 1048. The next line gives 1047 a separate string with no AddEnumName call,
        // so code 1047 resolves by name only through the alternative table.
        AddEnumName(StringTable2.Lookup(-2076926134), 24);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926134), 1048);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926143), 1047);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926088), 2073);
        AddEnumName(StringTable2.Lookup(-2076926092), 25);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926092), 1049);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926109), 9275);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926056), 4155);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926059), 5179);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926078), 3131);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926017), 1083);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926033), 2107);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926044), 8251);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076925999), 6203);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926002), 7227);
        AddEnumName(StringTable2.Lookup(-2076925957), 79);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076925957), 1103);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076925966), 1132);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076925969), 7194);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076925980), 3098);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926441), 6170);
        // Here the short code is 31770 and the alternative code is 2074. GetSecondaryName(31770)
        // returns this string from enumUnknownNames, because the alternative table has no entry
        // under 31770.
        AddEnumName(StringTable2.Lookup(-2076926452), 31770);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926452), 2074);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926405), 2137);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926416), 1113);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926417), 1115);
        AddEnumName(StringTable2.Lookup(-2076926428), 27);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926428), 1051);
        AddEnumName(StringTable2.Lookup(-2076926381), 36);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926381), 1060);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926390), 1143);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926399), 1070);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926344), 11274);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926348), 16394);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926368), 13322);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926308), 9226);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926328), 5130);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926332), 7178);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926288), 12298);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926292), 17418);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926248), 4106);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926252), 18442);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926272), 2058);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926212), 19466);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926232), 6154);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076926236), 15370);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929776), 10250);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929780), 20490);
        // Code 10 shares this string with 3082. The next line registers a different string under
        // 1034, so GetSecondaryName(3082) and GetSecondaryName(1034) return different names.
        AddEnumName(StringTable2.Lookup(-2076929736), 10);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929736), 3082);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929737), 1034);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929759), 14346);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929699), 8202);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929719), 1072);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929728), 2077);
        AddEnumName(StringTable2.Lookup(-2076929668), 29);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929668), 1053);
        AddEnumName(StringTable2.Lookup(-2076929685), 90);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929685), 1114);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929695), 1064);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929640), 1119);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929643), 2143);
        AddEnumName(StringTable2.Lookup(-2076929662), 73);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929662), 1097);
        AddEnumName(StringTable2.Lookup(-2076929607), 68);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929607), 1092);
        AddEnumName(StringTable2.Lookup(-2076929616), 74);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929616), 1098);
        AddEnumName(StringTable2.Lookup(-2076929617), 30);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929617), 1054);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929626), 2129);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929581), 1105);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929590), 2163);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929594), 1139);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929550), 1073);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929559), 1074);
        AddEnumName(StringTable2.Lookup(-2076929568), 31);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929568), 1055);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076930017), 1090);
        AddEnumName(StringTable2.Lookup(-2076930026), 34);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076930026), 1058);
        AddEnumName(StringTable2.Lookup(-2076930035), 32);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076930035), 1056);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076930044), 2115);
        AddEnumName(StringTable2.Lookup(-2076929993), 67);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929993), 1091);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076930002), 1075);
        AddEnumName(StringTable2.Lookup(-2076930012), 42);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076930012), 1066);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076903762), 1106);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929965), 1076);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929974), 1144);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929977), 1085);
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929922), 1130);
        // Last alternative entry. After the constructor returns, all five collections stay as
        // built for the rest of the program.
        enumAlternativeNames.Add(StringTable2.Lookup(-2076929931), 1077);
    }
    /// <summary>
    /// Resolves a name to a code using the primary table, then the primary fallback map. It returns
    /// 127 when neither has the name, as traced in ParseEnum.
    /// </summary>
    public static int GetPrimaryCode(string value)
    {
        return ParseEnum(value, enumNames, fieldNames);
    }
    /// <summary>
    /// Resolves a name using the alternative table, then its fallback map. It never looks in
    /// enumUnknownNames, so a short code given only through AddEnumName cannot be returned here.
    /// </summary>
    public static int GetSecondaryCode(string value)
    {
        return ParseEnum(value, enumAlternativeNames, fieldAlternativeNames);
    }
    /// <summary>
    /// Reverse lookup in the primary table only. A code with no entry there comes back as
    /// string.Empty, never null, so callers need no null check.
    /// </summary>
    public static string GetPrimaryName(int value)
    {
        return enumNames.GetNameOr(value, string.Empty);
    }
    /// <summary>
    /// Looks up a name for a code in two stages and never returns null. For example, 1078 is found
    /// in the alternative table, and 54 falls through to enumUnknownNames. A code in neither yields
    /// string.Empty.
    /// </summary>
    public static string GetSecondaryName(int value)
    {
        // Here the code treats a null result from GetName as no name for this code in the
        // alternative table. That null is what allows the fallback below to run.
        string result = enumAlternativeNames.GetName(value);
        // The fallback is read only when the first lookup gave nothing. The ContainsKey check
        // avoids indexing enumUnknownNames with a code it does not hold.
        if (result == null && enumUnknownNames.ContainsKey(value))
        {
            result = enumUnknownNames[value];
        }
        // Turns a remaining null into string.Empty, matching the empty-string result of
        // GetPrimaryName for unknown codes.
        if(result != null)
        {
            return result;
        }
        else
        {
            return string.Empty;
        }
    }
    private static void AddEnumName(string name, int value)
    {
        enumUnknownNames.Add(value, name);
    }
    /// <summary>
    /// Shared resolver for both code lookups. The caller picks which name table and which fallback
    /// map it searches. The name table always takes precedence, so a fallback entry matters only
    /// for a name the table lacks.
    /// </summary>
    private static int ParseEnum(string value, NameCodeTable values, BookmarkIds valueCache)
    {
        // Here the code treats int.MinValue as the no-match result of GetCode. Any other value,
        // including a negative one, is returned as the found code.
        int result = values.GetCode(value);
        if(result != int.MinValue)
        {
            return result;
        }
        // Example: a name in neither the table nor the fallback map returns 127. Callers receive
        // that same value for every unmatched name, so they cannot tell one unmatched name from
        // another.
        if (!valueCache.ContainsKey(value))
        {
            return 127;
        }
        // Reached only after ContainsKey succeeded, so the indexer is never asked for a missing
        // name.
        return valueCache[value];
    }
    /// <summary>
    /// Builds the primary fallback map with two entries, mapping strings to codes 2072 and 2073. A
    /// new map is created on each call, and the constructor calls this only once.
    /// </summary>
    private static BookmarkIds MakeFieldNames()
    {
        BookmarkIds result = new BookmarkIds(false);
        // The argument false matches the one passed to the NameCodeTable instances in the
        // constructor.
        result.Add(StringTable2.Lookup(-2076929940), 2072);
        result.Add(StringTable2.Lookup(-2076929896), 2073);
        return result;
    }
    /// <summary>
    /// Builds the alternative fallback map with two entries, for the same codes 2072 and 2073 as
    /// MakeFieldNames but under different string keys. GetSecondaryCode reaches these only when
    /// enumAlternativeNames has no match for the name.
    /// </summary>
    private static BookmarkIds MakeFieldAlternativeNames()
    {
        BookmarkIds result = new BookmarkIds(false);
        result.Add(StringTable2.Lookup(-2076929900), 2072);
        result.Add(StringTable2.Lookup(-2076929920), 2073);
        return result;
    }
}
