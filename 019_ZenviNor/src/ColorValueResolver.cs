/*
 * Turns a parsed style value into a color primitive, and later resolves the current-color
 * placeholder against computed styles. The static constructor fills two tables under the same
 * keys. The table that GetLookupTable returns is used in CreateExpression only to test whether a
 * name is known; the parallel keyword table supplies the value that is actually returned.
 * CreateExpression dispatches on the node's short value: an identifier goes through the tables and
 * two special words, a function node is routed by its lowercased title to the RGBA, HSL or HSV
 * builder, and one node kind builds an RGB color from its sibling arguments. Numeric components
 * are clamped and scaled by GetBytesToReadForByte, while hue-based inputs are normalized and
 * converted through SetColorByHe and SetParseBorder before VectorPoint.Create packs them.
 */
using System;

/// <summary>
/// Resolves color values written as color names or as color functions.
/// </summary>
internal abstract class ColorValueResolver : NamedValueReader2
{
    /// <summary>
    /// Name table returned by GetLookupTable, keyed by strings fetched from ResourceStrings2.
    /// CreateExpression only checks whether a name is present here; the value it returns comes from
    /// _enumStrMap under the same key. The two tables must therefore be kept with identical key
    /// sets, or a name could pass the presence check here and then miss in the other table.
    /// </summary>
    private static Registry2<CodedValue> _sMap;
    /// <summary>
    /// Parallel table that maps each key in _sMap to its keyword primitive instead of its plain
    /// color primitive. In CreateExpression this is the table whose value is returned for a known
    /// name, so adding a name here without adding it to _sMap makes it unreachable through that
    /// path.
    /// </summary>
    private static Registry2<CodedValue> _enumStrMap;

    /// <summary>
    /// Runs once, before any static member of the class is first used, so both tables are complete
    /// before GetLookupTable or CreateExpression can read them. The entries come in twin blocks:
    /// the line pairing a key with NamedColor k is repeated 178 lines further down, with the same
    /// GetString id paired with NamedColorKeyword k. Any edit to one block needs the same edit in
    /// the other.
    /// </summary>
    static ColorValueResolver()
    {
        _sMap = new Registry2<CodedValue>();
        // Each key comes from ResourceStrings2.GetString by its numeric id. CreateExpression
        // lowercases input before looking it up, so a key can only be matched if the string this
        // id yields compares equal to that lowercased input.
        _sMap.Add(ResourceStrings2.GetString(-923516519), StyleCatalog.Primitives2.NamedColor1);
        _sMap.Add(ResourceStrings2.GetString(-923516567), StyleCatalog.Primitives2.NamedColor2);
        _sMap.Add(ResourceStrings2.GetString(-923516602), StyleCatalog.Primitives2.NamedColor3);
        _sMap.Add(ResourceStrings2.GetString(-923516597), StyleCatalog.Primitives2.NamedColor4);
        _sMap.Add(ResourceStrings2.GetString(-923516582), StyleCatalog.Primitives2.NamedColor5);
        _sMap.Add(ResourceStrings2.GetString(-923516626), StyleCatalog.Primitives2.NamedColor6);
        _sMap.Add(ResourceStrings2.GetString(-923516622), StyleCatalog.Primitives2.NamedColor7);
        _sMap.Add(ResourceStrings2.GetString(-923321548), StyleCatalog.Primitives2.NamedColor8);
        _sMap.Add(ResourceStrings2.GetString(-923516667), StyleCatalog.Primitives2.NamedColor9);
        _sMap.Add(ResourceStrings2.GetString(-923320759), StyleCatalog.Primitives2.NamedColor10);
        _sMap.Add(ResourceStrings2.GetString(-923516656), StyleCatalog.Primitives2.NamedColor11);
        _sMap.Add(ResourceStrings2.GetString(-923516177), StyleCatalog.Primitives2.NamedColor12);
        _sMap.Add(ResourceStrings2.GetString(-923516173), StyleCatalog.Primitives2.NamedColor13);
        _sMap.Add(ResourceStrings2.GetString(-923516221), StyleCatalog.Primitives2.NamedColor14);
        _sMap.Add(ResourceStrings2.GetString(-923516205), StyleCatalog.Primitives2.NamedColor15);
        _sMap.Add(ResourceStrings2.GetString(-923516254), StyleCatalog.Primitives2.NamedColor16);
        _sMap.Add(ResourceStrings2.GetString(-923516238), StyleCatalog.Primitives2.NamedColor17);
        _sMap.Add(ResourceStrings2.GetString(-923516282), StyleCatalog.Primitives2.NamedColor18);
        _sMap.Add(ResourceStrings2.GetString(-923516271), StyleCatalog.Primitives2.NamedColor19);
        _sMap.Add(ResourceStrings2.GetString(-923516318), StyleCatalog.Primitives2.NamedColor20);
        _sMap.Add(ResourceStrings2.GetString(-923321526), StyleCatalog.Primitives2.NamedColor21);
        _sMap.Add(ResourceStrings2.GetString(-923516300), StyleCatalog.Primitives2.NamedColor22);
        _sMap.Add(ResourceStrings2.GetString(-923516347), StyleCatalog.Primitives2.NamedColor23);
        _sMap.Add(ResourceStrings2.GetString(-923516330), StyleCatalog.Primitives2.NamedColor24);
        _sMap.Add(ResourceStrings2.GetString(-923516382), StyleCatalog.Primitives2.NamedColor25);
        _sMap.Add(ResourceStrings2.GetString(-923516365), StyleCatalog.Primitives2.NamedColor26);
        _sMap.Add(ResourceStrings2.GetString(-923516413), StyleCatalog.Primitives2.NamedColor27);
        _sMap.Add(ResourceStrings2.GetString(-923516396), StyleCatalog.Primitives2.NamedColor28);
        _sMap.Add(ResourceStrings2.GetString(-923515932), StyleCatalog.Primitives2.NamedColor29);
        _sMap.Add(ResourceStrings2.GetString(-923515918), StyleCatalog.Primitives2.NamedColor30);
        _sMap.Add(ResourceStrings2.GetString(-923515955), StyleCatalog.Primitives2.NamedColor31);
        _sMap.Add(ResourceStrings2.GetString(-923515940), StyleCatalog.Primitives2.NamedColor32);
        _sMap.Add(ResourceStrings2.GetString(-923515989), StyleCatalog.Primitives2.NamedColor33);
        _sMap.Add(ResourceStrings2.GetString(-923515971), StyleCatalog.Primitives2.NamedColor34);
        _sMap.Add(ResourceStrings2.GetString(-923516020), StyleCatalog.Primitives2.NamedColor35);
        _sMap.Add(ResourceStrings2.GetString(-923516007), StyleCatalog.Primitives2.NamedColor36);
        _sMap.Add(ResourceStrings2.GetString(-923516043), StyleCatalog.Primitives2.NamedColor37);
        _sMap.Add(ResourceStrings2.GetString(-923516095), StyleCatalog.Primitives2.NamedColor38);
        _sMap.Add(ResourceStrings2.GetString(-923516067), StyleCatalog.Primitives2.NamedColor39);
        _sMap.Add(ResourceStrings2.GetString(-923516119), StyleCatalog.Primitives2.NamedColor40);
        _sMap.Add(ResourceStrings2.GetString(-923516104), StyleCatalog.Primitives2.NamedColor41);
        _sMap.Add(ResourceStrings2.GetString(-923516151), StyleCatalog.Primitives2.NamedColor42);
        _sMap.Add(ResourceStrings2.GetString(-923515673), StyleCatalog.Primitives2.NamedColor43);
        _sMap.Add(ResourceStrings2.GetString(-923515671), StyleCatalog.Primitives2.NamedColor44);
        _sMap.Add(ResourceStrings2.GetString(-923515653), StyleCatalog.Primitives2.NamedColor45);
        _sMap.Add(ResourceStrings2.GetString(-923515702), StyleCatalog.Primitives2.NamedColor46);
        _sMap.Add(ResourceStrings2.GetString(-923515686), StyleCatalog.Primitives2.NamedColor47);
        _sMap.Add(ResourceStrings2.GetString(-923515736), StyleCatalog.Primitives2.NamedColor48);
        _sMap.Add(ResourceStrings2.GetString(-923515770), StyleCatalog.Primitives2.NamedColor49);
        _sMap.Add(ResourceStrings2.GetString(-923515768), StyleCatalog.Primitives2.NamedColor50);
        _sMap.Add(ResourceStrings2.GetString(-923515752), StyleCatalog.Primitives2.NamedColor51);
        _sMap.Add(ResourceStrings2.GetString(-923515785), StyleCatalog.Primitives2.NamedColor52);
        _sMap.Add(ResourceStrings2.GetString(-923515780), StyleCatalog.Primitives2.NamedColor53);
        _sMap.Add(ResourceStrings2.GetString(-923515828), StyleCatalog.Primitives2.NamedColor54);
        _sMap.Add(ResourceStrings2.GetString(-923320763), StyleCatalog.Primitives2.NamedColor55);
        _sMap.Add(ResourceStrings2.GetString(-923515823), StyleCatalog.Primitives2.NamedColor56);
        _sMap.Add(ResourceStrings2.GetString(-923515857), StyleCatalog.Primitives2.NamedColor57);
        _sMap.Add(ResourceStrings2.GetString(-923515852), StyleCatalog.Primitives2.NamedColor58);
        _sMap.Add(ResourceStrings2.GetString(-923515899), StyleCatalog.Primitives2.NamedColor59);
        _sMap.Add(ResourceStrings2.GetString(-923515881), StyleCatalog.Primitives2.NamedColor60);
        _sMap.Add(ResourceStrings2.GetString(-923515417), StyleCatalog.Primitives2.NamedColor61);
        _sMap.Add(ResourceStrings2.GetString(-923515414), StyleCatalog.Primitives2.NamedColor62);
        _sMap.Add(ResourceStrings2.GetString(-923515394), StyleCatalog.Primitives2.NamedColor63);
        _sMap.Add(ResourceStrings2.GetString(-923515454), StyleCatalog.Primitives2.NamedColor64);
        _sMap.Add(ResourceStrings2.GetString(-923515437), StyleCatalog.Primitives2.NamedColor65);
        _sMap.Add(ResourceStrings2.GetString(-923515473), StyleCatalog.Primitives2.NamedColor66);
        _sMap.Add(ResourceStrings2.GetString(-923515457), StyleCatalog.Primitives2.NamedColor67);
        _sMap.Add(ResourceStrings2.GetString(-923515508), StyleCatalog.Primitives2.NamedColor68);
        _sMap.Add(ResourceStrings2.GetString(-923515492), StyleCatalog.Primitives2.NamedColor69);
        _sMap.Add(ResourceStrings2.GetString(-923515541), StyleCatalog.Primitives2.NamedColor70);
        _sMap.Add(ResourceStrings2.GetString(-923515525), StyleCatalog.Primitives2.NamedColor71);
        _sMap.Add(ResourceStrings2.GetString(-923515568), StyleCatalog.Primitives2.NamedColor72);
        _sMap.Add(ResourceStrings2.GetString(-923515616), StyleCatalog.Primitives2.NamedColor73);
        _sMap.Add(ResourceStrings2.GetString(-923515585), StyleCatalog.Primitives2.NamedColor74);
        _sMap.Add(ResourceStrings2.GetString(-923515633), StyleCatalog.Primitives2.NamedColor75);
        _sMap.Add(ResourceStrings2.GetString(-923515617), StyleCatalog.Primitives2.NamedColor76);
        _sMap.Add(ResourceStrings2.GetString(-923515155), StyleCatalog.Primitives2.NamedColor77);
        _sMap.Add(ResourceStrings2.GetString(-923515143), StyleCatalog.Primitives2.NamedColor78);
        _sMap.Add(ResourceStrings2.GetString(-923515178), StyleCatalog.Primitives2.NamedColor79);
        _sMap.Add(ResourceStrings2.GetString(-923515231), StyleCatalog.Primitives2.NamedColor80);
        _sMap.Add(ResourceStrings2.GetString(-923515204), StyleCatalog.Primitives2.NamedColor81);
        _sMap.Add(ResourceStrings2.GetString(-923515241), StyleCatalog.Primitives2.NamedColor82);
        _sMap.Add(ResourceStrings2.GetString(-923515291), StyleCatalog.Primitives2.NamedColor83);
        _sMap.Add(ResourceStrings2.GetString(-923515286), StyleCatalog.Primitives2.NamedColor84);
        _sMap.Add(ResourceStrings2.GetString(-923515270), StyleCatalog.Primitives2.NamedColor85);
        _sMap.Add(ResourceStrings2.GetString(-923321505), StyleCatalog.Primitives2.NamedColor86);
        _sMap.Add(ResourceStrings2.GetString(-923515314), StyleCatalog.Primitives2.NamedColor87);
        _sMap.Add(ResourceStrings2.GetString(-923515311), StyleCatalog.Primitives2.NamedColor88);
        _sMap.Add(ResourceStrings2.GetString(-923515350), StyleCatalog.Primitives2.NamedColor89);
        _sMap.Add(ResourceStrings2.GetString(-923515335), StyleCatalog.Primitives2.NamedColor90);
        _sMap.Add(ResourceStrings2.GetString(-923515370), StyleCatalog.Primitives2.NamedColor91);
        _sMap.Add(ResourceStrings2.GetString(-923514909), StyleCatalog.Primitives2.NamedColor92);
        _sMap.Add(ResourceStrings2.GetString(-923514882), StyleCatalog.Primitives2.NamedColor93);
        _sMap.Add(ResourceStrings2.GetString(-923514936), StyleCatalog.Primitives2.NamedColor94);
        _sMap.Add(ResourceStrings2.GetString(-923514976), StyleCatalog.Primitives2.NamedColor95);
        _sMap.Add(ResourceStrings2.GetString(-923514950), StyleCatalog.Primitives2.NamedColor96);
        _sMap.Add(ResourceStrings2.GetString(-923514988), StyleCatalog.Primitives2.NamedColor97);
        _sMap.Add(ResourceStrings2.GetString(-923515039), StyleCatalog.Primitives2.NamedColor98);
        _sMap.Add(ResourceStrings2.GetString(-923515023), StyleCatalog.Primitives2.NamedColor99);
        _sMap.Add(ResourceStrings2.GetString(-923515071), StyleCatalog.Primitives2.NamedColor100);
        _sMap.Add(ResourceStrings2.GetString(-923515054), StyleCatalog.Primitives2.NamedColor101);
        _sMap.Add(ResourceStrings2.GetString(-923515104), StyleCatalog.Primitives2.NamedColor102);
        _sMap.Add(ResourceStrings2.GetString(-923515083), StyleCatalog.Primitives2.NamedColor103);
        _sMap.Add(ResourceStrings2.GetString(-923515129), StyleCatalog.Primitives2.NamedColor104);
        _sMap.Add(ResourceStrings2.GetString(-923515125), StyleCatalog.Primitives2.NamedColor105);
        _sMap.Add(ResourceStrings2.GetString(-923515109), StyleCatalog.Primitives2.NamedColor106);
        _sMap.Add(ResourceStrings2.GetString(-923510546), StyleCatalog.Primitives2.NamedColor107);
        _sMap.Add(ResourceStrings2.GetString(-923510530), StyleCatalog.Primitives2.NamedColor108);
        _sMap.Add(ResourceStrings2.GetString(-923510591), StyleCatalog.Primitives2.NamedColor109);
        _sMap.Add(ResourceStrings2.GetString(-923510563), StyleCatalog.Primitives2.NamedColor110);
        _sMap.Add(ResourceStrings2.GetString(-923510611), StyleCatalog.Primitives2.NamedColor111);
        _sMap.Add(ResourceStrings2.GetString(-923510599), StyleCatalog.Primitives2.NamedColor112);
        _sMap.Add(ResourceStrings2.GetString(-923510635), StyleCatalog.Primitives2.NamedColor113);
        _sMap.Add(ResourceStrings2.GetString(-923510684), StyleCatalog.Primitives2.NamedColor114);
        _sMap.Add(ResourceStrings2.GetString(-923510668), StyleCatalog.Primitives2.NamedColor115);
        _sMap.Add(ResourceStrings2.GetString(-923510663), StyleCatalog.Primitives2.NamedColor116);
        _sMap.Add(ResourceStrings2.GetString(-923510706), StyleCatalog.Primitives2.NamedColor117);
        _sMap.Add(ResourceStrings2.GetString(-923510701), StyleCatalog.Primitives2.NamedColor118);
        _sMap.Add(ResourceStrings2.GetString(-923510750), StyleCatalog.Primitives2.NamedColor119);
        _sMap.Add(ResourceStrings2.GetString(-923320705), StyleCatalog.Primitives2.NamedColor120);
        _sMap.Add(ResourceStrings2.GetString(-923510731), StyleCatalog.Primitives2.NamedColor121);
        _sMap.Add(ResourceStrings2.GetString(-923510779), StyleCatalog.Primitives2.NamedColor122);
        _sMap.Add(ResourceStrings2.GetString(-923510763), StyleCatalog.Primitives2.NamedColor123);
        _sMap.Add(ResourceStrings2.GetString(-923510301), StyleCatalog.Primitives2.NamedColor124);
        _sMap.Add(ResourceStrings2.GetString(-923510282), StyleCatalog.Primitives2.NamedColor125);
        _sMap.Add(ResourceStrings2.GetString(-923510331), StyleCatalog.Primitives2.NamedColor126);
        _sMap.Add(ResourceStrings2.GetString(-923510314), StyleCatalog.Primitives2.NamedColor127);
        _sMap.Add(ResourceStrings2.GetString(-923510361), StyleCatalog.Primitives2.NamedColor128);
        _sMap.Add(ResourceStrings2.GetString(-923510358), StyleCatalog.Primitives2.NamedColor129);
        _sMap.Add(ResourceStrings2.GetString(-923510339), StyleCatalog.Primitives2.NamedColor130);
        _sMap.Add(ResourceStrings2.GetString(-923510385), StyleCatalog.Primitives2.NamedColor131);
        _sMap.Add(ResourceStrings2.GetString(-923510369), StyleCatalog.Primitives2.NamedColor132);
        _sMap.Add(ResourceStrings2.GetString(-923510417), StyleCatalog.Primitives2.NamedColor133);
        _sMap.Add(ResourceStrings2.GetString(-923510401), StyleCatalog.Primitives2.NamedColor134);
        _sMap.Add(ResourceStrings2.GetString(-923510460), StyleCatalog.Primitives2.NamedColor135);
        _sMap.Add(ResourceStrings2.GetString(-923510446), StyleCatalog.Primitives2.NamedColor136);
        _sMap.Add(ResourceStrings2.GetString(-923510494), StyleCatalog.Primitives2.NamedColor137);
        _sMap.Add(ResourceStrings2.GetString(-923510488), StyleCatalog.Primitives2.NamedColor138);
        _sMap.Add(ResourceStrings2.GetString(-923510467), StyleCatalog.Primitives2.NamedColor139);
        _sMap.Add(ResourceStrings2.GetString(-923510513), StyleCatalog.Primitives2.NamedColor140);
        _sMap.Add(ResourceStrings2.GetString(-923510510), StyleCatalog.Primitives2.NamedColor141);
        _sMap.Add(ResourceStrings2.GetString(-923510046), StyleCatalog.Primitives2.NamedColor142);
        _sMap.Add(ResourceStrings2.GetString(-923510027), StyleCatalog.Primitives2.NamedColor143);
        _sMap.Add(ResourceStrings2.GetString(-923510023), StyleCatalog.Primitives2.NamedColor144);
        _sMap.Add(ResourceStrings2.GetString(-923510067), StyleCatalog.Primitives2.NamedColor145);
        _sMap.Add(ResourceStrings2.GetString(-923321567), StyleCatalog.Primitives2.NamedColor146);
        _sMap.Add(ResourceStrings2.GetString(-923510052), StyleCatalog.Primitives2.NamedColor147);
        // This entry is out of numeric sequence, placed between 147 and 148. The pairing is set by
        // the key on this line, not by its position, and the twin line in the keyword block
        // repeats the same id with keyword 176, so the two tables still agree.
        _sMap.Add(ResourceStrings2.GetString(-923509508), StyleCatalog.Primitives2.NamedColor176);
        _sMap.Add(ResourceStrings2.GetString(-923510102), StyleCatalog.Primitives2.NamedColor148);
        _sMap.Add(ResourceStrings2.GetString(-923510137), StyleCatalog.Primitives2.NamedColor149);
        _sMap.Add(ResourceStrings2.GetString(-923510125), StyleCatalog.Primitives2.NamedColor150);
        _sMap.Add(ResourceStrings2.GetString(-923514787), StyleCatalog.Primitives2.NamedColor151);
        _sMap.Add(ResourceStrings2.GetString(-923510176), StyleCatalog.Primitives2.NamedColor152);
        _sMap.Add(ResourceStrings2.GetString(-923510145), StyleCatalog.Primitives2.NamedColor153);
        _sMap.Add(ResourceStrings2.GetString(-923510199), StyleCatalog.Primitives2.NamedColor154);
        _sMap.Add(ResourceStrings2.GetString(-923510234), StyleCatalog.Primitives2.NamedColor155);
        _sMap.Add(ResourceStrings2.GetString(-923510219), StyleCatalog.Primitives2.NamedColor156);
        _sMap.Add(ResourceStrings2.GetString(-923510269), StyleCatalog.Primitives2.NamedColor157);
        _sMap.Add(ResourceStrings2.GetString(-923510252), StyleCatalog.Primitives2.NamedColor158);
        _sMap.Add(ResourceStrings2.GetString(-923509788), StyleCatalog.Primitives2.NamedColor159);
        _sMap.Add(ResourceStrings2.GetString(-923509776), StyleCatalog.Primitives2.NamedColor160);
        _sMap.Add(ResourceStrings2.GetString(-923509813), StyleCatalog.Primitives2.NamedColor161);
        _sMap.Add(ResourceStrings2.GetString(-923509851), StyleCatalog.Primitives2.NamedColor162);
        _sMap.Add(ResourceStrings2.GetString(-923509829), StyleCatalog.Primitives2.NamedColor163);
        _sMap.Add(ResourceStrings2.GetString(-923509866), StyleCatalog.Primitives2.NamedColor164);
        _sMap.Add(ResourceStrings2.GetString(-923520309), StyleCatalog.Primitives2.NamedColor165);
        _sMap.Add(ResourceStrings2.GetString(-923509913), StyleCatalog.Primitives2.NamedColor166);
        _sMap.Add(ResourceStrings2.GetString(-923520938), StyleCatalog.Primitives2.NamedColor167);
        _sMap.Add(ResourceStrings2.GetString(-923509912), StyleCatalog.Primitives2.NamedColor168);
        _sMap.Add(ResourceStrings2.GetString(-923509951), StyleCatalog.Primitives2.NamedColor169);
        _sMap.Add(ResourceStrings2.GetString(-923509936), StyleCatalog.Primitives2.NamedColor170);
        _sMap.Add(ResourceStrings2.GetString(-923509974), StyleCatalog.Primitives2.NamedColor171);
        _sMap.Add(ResourceStrings2.GetString(-923510014), StyleCatalog.Primitives2.NamedColor172);
        _sMap.Add(ResourceStrings2.GetString(-923519747), StyleCatalog.Primitives2.NamedColor173);
        _sMap.Add(ResourceStrings2.GetString(-923509985), StyleCatalog.Primitives2.NamedColor174);
        // Last entry of the first block. The keyword block that follows must end with the same id,
        // so both tables close on the same key.
        _sMap.Add(ResourceStrings2.GetString(-923509523), StyleCatalog.Primitives2.NamedColor175);

        // Built with the same ids, in the same order, as the block above. Only the value side
        // differs: each key is paired with a keyword primitive instead of a plain color primitive.
        _enumStrMap = new Registry2<CodedValue>();
        _enumStrMap.Add(ResourceStrings2.GetString(-923516519), StyleCatalog.Primitives2.NamedColorKeyword1);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516567), StyleCatalog.Primitives2.NamedColorKeyword2);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516602), StyleCatalog.Primitives2.NamedColorKeyword3);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516597), StyleCatalog.Primitives2.NamedColorKeyword4);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516582), StyleCatalog.Primitives2.NamedColorKeyword5);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516626), StyleCatalog.Primitives2.NamedColorKeyword6);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516622), StyleCatalog.Primitives2.NamedColorKeyword7);
        _enumStrMap.Add(ResourceStrings2.GetString(-923321548), StyleCatalog.Primitives2.NamedColorKeyword8);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516667), StyleCatalog.Primitives2.NamedColorKeyword9);
        _enumStrMap.Add(ResourceStrings2.GetString(-923320759), StyleCatalog.Primitives2.NamedColorKeyword10);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516656), StyleCatalog.Primitives2.NamedColorKeyword11);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516177), StyleCatalog.Primitives2.NamedColorKeyword12);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516173), StyleCatalog.Primitives2.NamedColorKeyword13);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516221), StyleCatalog.Primitives2.NamedColorKeyword14);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516205), StyleCatalog.Primitives2.NamedColorKeyword15);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516254), StyleCatalog.Primitives2.NamedColorKeyword16);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516238), StyleCatalog.Primitives2.NamedColorKeyword17);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516282), StyleCatalog.Primitives2.NamedColorKeyword18);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516271), StyleCatalog.Primitives2.NamedColorKeyword19);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516318), StyleCatalog.Primitives2.NamedColorKeyword20);
        _enumStrMap.Add(ResourceStrings2.GetString(-923321526), StyleCatalog.Primitives2.NamedColorKeyword21);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516300), StyleCatalog.Primitives2.NamedColorKeyword22);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516347), StyleCatalog.Primitives2.NamedColorKeyword23);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516330), StyleCatalog.Primitives2.NamedColorKeyword24);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516382), StyleCatalog.Primitives2.NamedColorKeyword25);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516365), StyleCatalog.Primitives2.NamedColorKeyword26);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516413), StyleCatalog.Primitives2.NamedColorKeyword27);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516396), StyleCatalog.Primitives2.NamedColorKeyword28);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515932), StyleCatalog.Primitives2.NamedColorKeyword29);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515918), StyleCatalog.Primitives2.NamedColorKeyword30);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515955), StyleCatalog.Primitives2.NamedColorKeyword31);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515940), StyleCatalog.Primitives2.NamedColorKeyword32);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515989), StyleCatalog.Primitives2.NamedColorKeyword33);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515971), StyleCatalog.Primitives2.NamedColorKeyword34);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516020), StyleCatalog.Primitives2.NamedColorKeyword35);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516007), StyleCatalog.Primitives2.NamedColorKeyword36);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516043), StyleCatalog.Primitives2.NamedColorKeyword37);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516095), StyleCatalog.Primitives2.NamedColorKeyword38);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516067), StyleCatalog.Primitives2.NamedColorKeyword39);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516119), StyleCatalog.Primitives2.NamedColorKeyword40);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516104), StyleCatalog.Primitives2.NamedColorKeyword41);
        _enumStrMap.Add(ResourceStrings2.GetString(-923516151), StyleCatalog.Primitives2.NamedColorKeyword42);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515673), StyleCatalog.Primitives2.NamedColorKeyword43);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515671), StyleCatalog.Primitives2.NamedColorKeyword44);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515653), StyleCatalog.Primitives2.NamedColorKeyword45);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515702), StyleCatalog.Primitives2.NamedColorKeyword46);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515686), StyleCatalog.Primitives2.NamedColorKeyword47);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515736), StyleCatalog.Primitives2.NamedColorKeyword48);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515770), StyleCatalog.Primitives2.NamedColorKeyword49);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515768), StyleCatalog.Primitives2.NamedColorKeyword50);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515752), StyleCatalog.Primitives2.NamedColorKeyword51);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515785), StyleCatalog.Primitives2.NamedColorKeyword52);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515780), StyleCatalog.Primitives2.NamedColorKeyword53);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515828), StyleCatalog.Primitives2.NamedColorKeyword54);
        _enumStrMap.Add(ResourceStrings2.GetString(-923320763), StyleCatalog.Primitives2.NamedColorKeyword55);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515823), StyleCatalog.Primitives2.NamedColorKeyword56);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515857), StyleCatalog.Primitives2.NamedColorKeyword57);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515852), StyleCatalog.Primitives2.NamedColorKeyword58);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515899), StyleCatalog.Primitives2.NamedColorKeyword59);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515881), StyleCatalog.Primitives2.NamedColorKeyword60);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515417), StyleCatalog.Primitives2.NamedColorKeyword61);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515414), StyleCatalog.Primitives2.NamedColorKeyword62);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515394), StyleCatalog.Primitives2.NamedColorKeyword63);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515454), StyleCatalog.Primitives2.NamedColorKeyword64);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515437), StyleCatalog.Primitives2.NamedColorKeyword65);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515473), StyleCatalog.Primitives2.NamedColorKeyword66);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515457), StyleCatalog.Primitives2.NamedColorKeyword67);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515508), StyleCatalog.Primitives2.NamedColorKeyword68);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515492), StyleCatalog.Primitives2.NamedColorKeyword69);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515541), StyleCatalog.Primitives2.NamedColorKeyword70);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515525), StyleCatalog.Primitives2.NamedColorKeyword71);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515568), StyleCatalog.Primitives2.NamedColorKeyword72);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515616), StyleCatalog.Primitives2.NamedColorKeyword73);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515585), StyleCatalog.Primitives2.NamedColorKeyword74);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515633), StyleCatalog.Primitives2.NamedColorKeyword75);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515617), StyleCatalog.Primitives2.NamedColorKeyword76);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515155), StyleCatalog.Primitives2.NamedColorKeyword77);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515143), StyleCatalog.Primitives2.NamedColorKeyword78);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515178), StyleCatalog.Primitives2.NamedColorKeyword79);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515231), StyleCatalog.Primitives2.NamedColorKeyword80);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515204), StyleCatalog.Primitives2.NamedColorKeyword81);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515241), StyleCatalog.Primitives2.NamedColorKeyword82);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515291), StyleCatalog.Primitives2.NamedColorKeyword83);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515286), StyleCatalog.Primitives2.NamedColorKeyword84);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515270), StyleCatalog.Primitives2.NamedColorKeyword85);
        _enumStrMap.Add(ResourceStrings2.GetString(-923321505), StyleCatalog.Primitives2.NamedColorKeyword86);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515314), StyleCatalog.Primitives2.NamedColorKeyword87);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515311), StyleCatalog.Primitives2.NamedColorKeyword88);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515350), StyleCatalog.Primitives2.NamedColorKeyword89);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515335), StyleCatalog.Primitives2.NamedColorKeyword90);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515370), StyleCatalog.Primitives2.NamedColorKeyword91);
        _enumStrMap.Add(ResourceStrings2.GetString(-923514909), StyleCatalog.Primitives2.NamedColorKeyword92);
        _enumStrMap.Add(ResourceStrings2.GetString(-923514882), StyleCatalog.Primitives2.NamedColorKeyword93);
        _enumStrMap.Add(ResourceStrings2.GetString(-923514936), StyleCatalog.Primitives2.NamedColorKeyword94);
        _enumStrMap.Add(ResourceStrings2.GetString(-923514976), StyleCatalog.Primitives2.NamedColorKeyword95);
        _enumStrMap.Add(ResourceStrings2.GetString(-923514950), StyleCatalog.Primitives2.NamedColorKeyword96);
        _enumStrMap.Add(ResourceStrings2.GetString(-923514988), StyleCatalog.Primitives2.NamedColorKeyword97);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515039), StyleCatalog.Primitives2.NamedColorKeyword98);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515023), StyleCatalog.Primitives2.NamedColorKeyword99);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515071), StyleCatalog.Primitives2.NamedColorKeyword100);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515054), StyleCatalog.Primitives2.NamedColorKeyword101);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515104), StyleCatalog.Primitives2.NamedColorKeyword102);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515083), StyleCatalog.Primitives2.NamedColorKeyword103);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515129), StyleCatalog.Primitives2.NamedColorKeyword104);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515125), StyleCatalog.Primitives2.NamedColorKeyword105);
        _enumStrMap.Add(ResourceStrings2.GetString(-923515109), StyleCatalog.Primitives2.NamedColorKeyword106);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510546), StyleCatalog.Primitives2.NamedColorKeyword107);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510530), StyleCatalog.Primitives2.NamedColorKeyword108);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510591), StyleCatalog.Primitives2.NamedColorKeyword109);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510563), StyleCatalog.Primitives2.NamedColorKeyword110);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510611), StyleCatalog.Primitives2.NamedColorKeyword111);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510599), StyleCatalog.Primitives2.NamedColorKeyword112);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510635), StyleCatalog.Primitives2.NamedColorKeyword113);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510684), StyleCatalog.Primitives2.NamedColorKeyword114);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510668), StyleCatalog.Primitives2.NamedColorKeyword115);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510663), StyleCatalog.Primitives2.NamedColorKeyword116);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510706), StyleCatalog.Primitives2.NamedColorKeyword117);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510701), StyleCatalog.Primitives2.NamedColorKeyword118);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510750), StyleCatalog.Primitives2.NamedColorKeyword119);
        _enumStrMap.Add(ResourceStrings2.GetString(-923320705), StyleCatalog.Primitives2.NamedColorKeyword120);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510731), StyleCatalog.Primitives2.NamedColorKeyword121);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510779), StyleCatalog.Primitives2.NamedColorKeyword122);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510763), StyleCatalog.Primitives2.NamedColorKeyword123);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510301), StyleCatalog.Primitives2.NamedColorKeyword124);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510282), StyleCatalog.Primitives2.NamedColorKeyword125);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510331), StyleCatalog.Primitives2.NamedColorKeyword126);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510314), StyleCatalog.Primitives2.NamedColorKeyword127);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510361), StyleCatalog.Primitives2.NamedColorKeyword128);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510358), StyleCatalog.Primitives2.NamedColorKeyword129);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510339), StyleCatalog.Primitives2.NamedColorKeyword130);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510385), StyleCatalog.Primitives2.NamedColorKeyword131);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510369), StyleCatalog.Primitives2.NamedColorKeyword132);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510417), StyleCatalog.Primitives2.NamedColorKeyword133);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510401), StyleCatalog.Primitives2.NamedColorKeyword134);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510460), StyleCatalog.Primitives2.NamedColorKeyword135);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510446), StyleCatalog.Primitives2.NamedColorKeyword136);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510494), StyleCatalog.Primitives2.NamedColorKeyword137);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510488), StyleCatalog.Primitives2.NamedColorKeyword138);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510467), StyleCatalog.Primitives2.NamedColorKeyword139);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510513), StyleCatalog.Primitives2.NamedColorKeyword140);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510510), StyleCatalog.Primitives2.NamedColorKeyword141);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510046), StyleCatalog.Primitives2.NamedColorKeyword142);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510027), StyleCatalog.Primitives2.NamedColorKeyword143);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510023), StyleCatalog.Primitives2.NamedColorKeyword144);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510067), StyleCatalog.Primitives2.NamedColorKeyword145);
        _enumStrMap.Add(ResourceStrings2.GetString(-923321567), StyleCatalog.Primitives2.NamedColorKeyword146);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510052), StyleCatalog.Primitives2.NamedColorKeyword147);
        // Twin of the out-of-order entry in the first block: the same id is paired with keyword
        // 176, keeping both tables aligned by key.
        _enumStrMap.Add(ResourceStrings2.GetString(-923509508), StyleCatalog.Primitives2.NamedColorKeyword176);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510102), StyleCatalog.Primitives2.NamedColorKeyword148);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510137), StyleCatalog.Primitives2.NamedColorKeyword149);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510125), StyleCatalog.Primitives2.NamedColorKeyword150);
        _enumStrMap.Add(ResourceStrings2.GetString(-923514787), StyleCatalog.Primitives2.NamedColorKeyword151);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510176), StyleCatalog.Primitives2.NamedColorKeyword152);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510145), StyleCatalog.Primitives2.NamedColorKeyword153);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510199), StyleCatalog.Primitives2.NamedColorKeyword154);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510234), StyleCatalog.Primitives2.NamedColorKeyword155);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510219), StyleCatalog.Primitives2.NamedColorKeyword156);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510269), StyleCatalog.Primitives2.NamedColorKeyword157);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510252), StyleCatalog.Primitives2.NamedColorKeyword158);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509788), StyleCatalog.Primitives2.NamedColorKeyword159);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509776), StyleCatalog.Primitives2.NamedColorKeyword160);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509813), StyleCatalog.Primitives2.NamedColorKeyword161);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509851), StyleCatalog.Primitives2.NamedColorKeyword162);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509829), StyleCatalog.Primitives2.NamedColorKeyword163);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509866), StyleCatalog.Primitives2.NamedColorKeyword164);
        _enumStrMap.Add(ResourceStrings2.GetString(-923520309), StyleCatalog.Primitives2.NamedColorKeyword165);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509913), StyleCatalog.Primitives2.NamedColorKeyword166);
        _enumStrMap.Add(ResourceStrings2.GetString(-923520938), StyleCatalog.Primitives2.NamedColorKeyword167);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509912), StyleCatalog.Primitives2.NamedColorKeyword168);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509951), StyleCatalog.Primitives2.NamedColorKeyword169);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509936), StyleCatalog.Primitives2.NamedColorKeyword170);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509974), StyleCatalog.Primitives2.NamedColorKeyword171);
        _enumStrMap.Add(ResourceStrings2.GetString(-923510014), StyleCatalog.Primitives2.NamedColorKeyword172);
        _enumStrMap.Add(ResourceStrings2.GetString(-923519747), StyleCatalog.Primitives2.NamedColorKeyword173);
        _enumStrMap.Add(ResourceStrings2.GetString(-923509985), StyleCatalog.Primitives2.NamedColorKeyword174);
        // Closes the keyword block. Its id matches the last id of the name block, so every key
        // registered there also has a keyword value here.
        _enumStrMap.Add(ResourceStrings2.GetString(-923509523), StyleCatalog.Primitives2.NamedColorKeyword175);
    }

    /// <summary>
    /// Returns _sMap, the table CreateExpression uses to decide whether an identifier is a known
    /// name. The method is overridable, so a subclass that returns a different table changes that
    /// presence test, while the returned value is still read from _enumStrMap.
    /// </summary>
    public override Registry2<CodedValue> GetLookupTable()
    {
        return _sMap;
    }

    /// <summary>
    /// Builds a color primitive from a parsed node by switching on its short value. Four values are
    /// handled: 12 returns NoColor, 27 builds an RGB color from the sibling arguments, 35 resolves
    /// an identifier, and 41 dispatches a function by its title. Every other short value ends in
    /// the FromShort throw, and an unknown identifier ends in the FromString throw. A function with
    /// an unrecognized title throws FromShort carrying 41, not the title.
    /// </summary>
    public override CodedValue CreateExpression(IValueAccessor node, StyleResolver resolver)
    {
        short nodeType = node.GetShortValue();
        // Inside this range only 12 and 27 produce a value. Any other short value up to 27 leaves
        // the block without returning and reaches the final throw, the same as an unhandled value
        // above 27.
        if (nodeType <= 27)
        {
            if (nodeType == 12)
            {
                // Returned directly, without reading any argument nodes.
                return StyleCatalog.Primitives2.NoColor;
            }
            if (nodeType == 27)
            {
                // Argument nodes begin at the sibling, not at this node. SetColorByRgb walks
                // forward from there with GetNext, reading exactly three components.
                return SetColorByRgb(node.GetSibling());
            }
        }
        else if (nodeType == 35)
        {
            // Lowercasing the description means the lookup below and the two comparisons use its
            // lowercase form. The original text is kept for the error message at the end of this
            // branch.
            string text = node.GetDescription().ToLowerInvariant();
            // Presence is tested against GetLookupTable, but the value comes from _enumStrMap. For
            // a key found in both tables, the result is therefore the keyword primitive registered
            // for it, not the NamedColor entry that _sMap holds.
            if (GetLookupTable().GetValue(text) != null)
            {
                return _enumStrMap.GetValue(text);
            }
            // The two special words are checked only after the table lookup, so if the tables ever
            // held either string, the table entry would win. Because the input is lowercased
            // first, this comparison can only succeed if the resource string is itself lowercase.
            if (text == ResourceStrings2.GetString(-923436942))
            {
                // ResolveExpression recognizes this placeholder by reference comparison, so the
                // shared CurrentColor instance must be returned here. An equal but separate object
                // would not be resolved later.
                return StyleCatalog.Primitives2.CurrentColor;
            }
            if (text == ResourceStrings2.GetString(-923354851))
            {
                // Like the previous case, this word is matched only after the table lookup fails,
                // and it returns a shared primitive without reading any argument nodes.
                return StyleCatalog.Primitives2.Transparent;
            }
            // Reports the description as written, before lowercasing, so the message shows the
            // user's original spelling.
            throw FromString(node.GetDescription());
        }
        else if (nodeType == 41)
        {
            // The function title is compared in lowercase form, so each of the three resource
            // strings below can only match if it is lowercase itself. The first match wins.
            string text = node.GetTitle().ToLowerInvariant();
            if (text == ResourceStrings2.GetString(-923505896))
            {
                // Arguments again start at the sibling node. Each builder below reads a fixed
                // number of values and steps over one node between each pair of values.
                return SetColorByRgba(node.GetSibling());
            }
            if (text == ResourceStrings2.GetString(-923505428))
            {
                return SetColorByHsl(node.GetSibling());
            }
            if (text == ResourceStrings2.GetString(-923505423))
            {
                // This builder reads a fourth value as alpha, unlike the HSL builder above, which
                // takes no alpha argument.
                return SetColorByHsv(node.GetSibling());
            }
            // An unrecognized function title is reported with the node's short value, not with the
            // title text.
            throw FromShort(node.GetShortValue());
        }
        // Reached by every short value not handled above, including values up to 27 other than 12
        // and 27.
        throw FromShort(node.GetShortValue());
    }

    /// <summary>
    /// Replaces the CurrentColor placeholder with a computed color. Any other type falls through to
    /// the base class. v is the index of the property being resolved. It is compared with the index
    /// of the Color property to choose where the color is read from.
    /// </summary>
    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string name, ObjectFlagTable flags, CodedValue type, int v)
    {
        // Identity, not equality, is tested. Only the exact shared instance returned by
        // CreateExpression triggers this path.
        if (ReferenceEquals(StyleCatalog.Primitives2.CurrentColor, type))
        {
            int num = resolver.GetPropertyIndex(CssProperty.Color);
            // When the Color property itself holds the placeholder, reading this store's own
            // computed color would ask for the value being resolved, so the color is read from the
            // ancestor instead.
            if (v == num)
            {
                // The store is cast with 'as', so a store that is not an IDrawingDocument is
                // passed as null, and the result depends on how FindAncestorContext treats that.
                IResourceStore parent = StyleResolver.FindAncestorContext(store as IDrawingDocument);
                if (parent == null)
                {
                    // With no ancestor to inherit from, the reader's own default value is used
                    // instead of a computed color.
                    return CreateDefault();
                }
                // Reads the Color property, at index num, from the ancestor store under the same
                // name argument, so the element inherits its parent's computed color.
                return resolver.GetComputedValue(parent, name, num);
            }
            // For every other property index, the placeholder takes this store's own computed
            // Color value, which was already resolved for the element.
            return resolver.GetComputedValue(store, name, num);
        }
        return base.ResolveExpression(store, resolver, name, flags, type, v);
    }

    /// <summary>
    /// Reads red, green and blue in that order from consecutive nodes. After each of the first two
    /// components, a node whose short value is 0 is skipped, so that separator is optional. When
    /// the next node is not 0, it is read directly as the next component. Nodes after blue are not
    /// read.
    /// </summary>
    private static CodedValue SetColorByRgb(IValueAccessor node)
    {
        // A short value of 23 switches GetBytesToReadForByte to its 0..100 scaling; otherwise the
        // float is clamped to 0..255 and truncated. For example, 50 with flag 23 gives 127, and
        // 300 without it gives 255.
        int red = GetBytesToReadForByte(node.GetFloatValue(), node.GetShortValue() == 23);
        node = node.GetNext();
        // Only one node is skipped. Two consecutive nodes with short value 0 would leave the
        // second one to be read as the green value.
        if (node.GetShortValue() == 0)
        {
            node = node.GetNext();
        }
        int green = GetBytesToReadForByte(node.GetFloatValue(), node.GetShortValue() == 23);
        node = node.GetNext();
        if (node.GetShortValue() == 0)
        {
            node = node.GetNext();
        }
        // Blue is the last value read. No separator check follows, and no alpha is looked for.
        int blue = GetBytesToReadForByte(node.GetFloatValue(), node.GetShortValue() == 23);
        // The three-argument form carries no alpha. The four-argument form used by the other
        // builders puts alpha first.
        return VectorPoint.Create(red, green, blue);
    }

    /// <summary>
    /// Reads red, green, blue and alpha. Unlike SetColorByRgb, it always steps two nodes with
    /// GetNext().GetNext() and never checks the skipped node's type, so exactly one node must sit
    /// between components.
    /// </summary>
    private static CodedValue SetColorByRgba(IValueAccessor node)
    {
        // Each color component is scaled like the RGB components: clamped to 0..255, or mapped
        // from 0..100 when the node's short value is 23.
        int red = GetBytesToReadForByte(node.GetFloatValue(), node.GetShortValue() == 23);
        node = node.GetNext().GetNext();
        int green = GetBytesToReadForByte(node.GetFloatValue(), node.GetShortValue() == 23);
        node = node.GetNext().GetNext();
        int blue = GetBytesToReadForByte(node.GetFloatValue(), node.GetShortValue() == 23);
        node = node.GetNext().GetNext();
        // The alpha float is multiplied by 255 and truncated to int before it is clamped. Without
        // flag 23, 0.5 gives 127, 1 gives 255, and 2 gives 510, which is clamped to 255.
        int alpha = GetBytesToReadForByte((int)(node.GetFloatValue() * 255f), node.GetShortValue() == 23);
        // Packed in alpha, red, green, blue order, unlike the three-value order used for plain
        // RGB.
        return VectorPoint.Create(alpha, red, green, blue);
    }

    /// <summary>
    /// Reads hue, then two percentage values, stepping over one node between each. Hue is divided
    /// by 360 and the others by 100, and the three fractions go through SetColorByHe with alpha
    /// fixed at 1.
    /// </summary>
    private static CodedValue SetColorByHsl(IValueAccessor node)
    {
        // Hue in degrees becomes a fraction of a turn: 120 gives 0.3333 and 240 gives 0.6667. It
        // is not clamped or wrapped here.
        float bytesToRead = node.GetFloatValue() / 360f;
        node = node.GetNext().GetNext();
        // Percentages become fractions, so 50 gives 0.5. SetColorByHe clamps them to 0..1, so 150
        // behaves like 100.
        float bytesToRead2 = node.GetFloatValue() / 100f;
        node = node.GetNext().GetNext();
        float bytesToRead3 = node.GetFloatValue() / 100f;
        // No alpha argument is read for this form; opacity 1 is passed, and SetColorByHe turns it
        // into an alpha of (int)(1 * 255) = 255.
        Color2 color = SetColorByHe(bytesToRead, bytesToRead2, bytesToRead3, 1f);
        if (color.GetAlpha() != 255)
        {
            return VectorPoint.Create(color.GetAlpha(), color.GetRed(), color.GetGreen(), color.GetBlue());
        }
        return VectorPoint.Create(color.GetRed(), color.GetGreen(), color.GetBlue());
    }

    /// <summary>
    /// Reads four values, each separated by exactly one skipped node: hue in degrees, two
    /// percentages and an alpha fraction. They are converted through SetColorByHe, and the color is
    /// packed with or without alpha depending on the resulting alpha.
    /// </summary>
    private static CodedValue SetColorByHsv(IValueAccessor node)
    {
        // Same normalization as the HSL builder: degrees divided by 360, so 180 gives 0.5.
        float num = node.GetFloatValue() / 360f;
        node = node.GetNext().GetNext();
        // Percentage to fraction, so 25 gives 0.25. Out-of-range values are clamped later, inside
        // SetColorByHe.
        float bytesToReadForByte = node.GetFloatValue() / 100f;
        node = node.GetNext().GetNext();
        float v = node.GetFloatValue() / 100f;
        // Steps past the separator to the alpha value, which, unlike the three components before
        // it, is clamped here rather than in SetColorByHe.
        node = node.GetNext().GetNext();
        // The alpha is clamped to 0..1 here. It is multiplied by 255 and cast to int inside
        // SetColorByHe, so 0.5 gives 127.
        float v2 = Math.Max(0f, Math.Min(1f, node.GetFloatValue()));
        Color2 color = SetColorByHe(num, bytesToReadForByte, v, v2);
        // An alpha of exactly 255 is packed as a three-component color; anything lower keeps the
        // four-component form with alpha first. For example, an alpha fraction of 0.5 becomes 127,
        // which selects the four-value form.
        if (color.GetAlpha() != 255)
        {
            return VectorPoint.Create(color.GetAlpha(), color.GetRed(), color.GetGreen(), color.GetBlue());
        }
        return VectorPoint.Create(color.GetRed(), color.GetGreen(), color.GetBlue());
    }

    /// <summary>
    /// Converts one component to an int from 0 to 255. Without the flag, length is a direct channel
    /// value; with it, length is a 0..100 value scaled to 0..255. Both paths truncate toward zero
    /// instead of rounding.
    /// </summary>
    private static int GetBytesToReadForByte(float length, bool v)
    {
        if (!v)
        {
            // The first branch handles plain channel values: negative values become 0 and values
            // above 255 become 255, so -5 gives 0 and 300 gives 255.
            if (length < 0f)
            {
                return 0;
            }
            if (length > 255f)
            {
                return 255;
            }
            // The value is truncated, not rounded: 127.9 gives 127.
            return (int)length;
        }
        // In the flagged branch the value is clamped into 0..100 before scaling, so -10 becomes 0
        // and 120 becomes 100.
        if (length < 0f)
        {
            length = 0f;
        }
        if (length > 100f)
        {
            length = 100f;
        }
        // 100 gives 255, 50 gives 127.5 truncated to 127, and 1 gives 2.55 truncated to 2.
        return (int)(length * 255f / 100f);
    }

    /// <summary>
    /// Converts a hue fraction h and two 0..1 fractions into an ARGB color. s and v are clamped to
    /// 0..1, but h is not. The two bounds p and q are computed here, then each channel is read from
    /// SetParseBorder at hue offsets of +1/3, 0 and -1/3.
    /// </summary>
    private static Color2 SetColorByHe(float h, float s, float v, float alpha)
    {
        // With s and v clamped, both bounds computed below stay within 0..1, so each channel
        // result times 255 fits in a byte.
        s = Math.Max(0f, Math.Min(1f, s));
        v = Math.Max(0f, Math.Min(1f, v));
        // Upper bound q. When v is below 0.5 it is v*(1+s); otherwise it is v+s-s*v. For example,
        // v = 0.25 and s = 0.5 give 0.375, while v = 0.5 and s = 1 give 0.5+1-0.5 = 1.
        float num2 = ((v < 0.5) ? (v * (1f + s)) : (v + s - s * v));
        // Lower bound p = 2v - q. For v = 0.25 and q = 0.375 it is 0.125; for v = 0.5 and q = 1 it
        // is 0. A saturation of 0 gives p = q = v, so all three channels come out equal.
        float value = v * 2f - num2;
        // Red samples the hue one third of a turn ahead. Worked case h = 0, s = 1, v = 0.5: p = 0
        // and q = 1, red uses t = 0.3333, which falls in the flat top, giving 1 and then 255.
        // Green at t = 0 gives 0, and blue after wrapping also works out to 0, so the result is
        // red 255, green 0, blue 0.
        byte red = (byte)(SetParseBorder(value, num2, h + 0.33333334f) * 255f);
        byte green = (byte)(SetParseBorder(value, num2, h) * 255f);
        byte blue = (byte)(SetParseBorder(value, num2, h - 0.33333334f) * 255f);
        // Alpha is scaled and truncated the same way as the channels: 1 gives 255 and 0.5 gives
        // 127. The byte casts above also truncate, so a channel value of 0.5 becomes 127.
        return Color2.FromArgb((int)(alpha * 255f), red, green, blue);
    }

    /// <summary>
    /// Reads one channel from the hue position t, between the bounds p and q. t is first wrapped
    /// into 0..1, then mapped piecewise: a rising ramp from p to q for the first sixth, q up to one
    /// half, a falling ramp back to p until two thirds, and p for the rest.
    /// </summary>
    private static float SetParseBorder(float p, float q, float t)
    {
        // Each check shifts t by at most one unit, so only positions within one turn outside 0..1
        // are brought back into range. SetColorByHe itself passes h, h+1/3 and h-1/3 without
        // wrapping.
        if (t < 0f)
        {
            t += 1f;
        }
        if (t > 1f)
        {
            t -= 1f;
        }
        // Rising ramp for t below 1/6. With p = 0 and q = 1, t = 0.1 gives 0.6, and the value
        // reaches q as t approaches 1/6.
        if (6f * t < 1f)
        {
            return p + (q - p) * t * 6f;
        }
        // For t from 1/6 up to one half, the channel sits at the upper bound q.
        if (2f * t < 1f)
        {
            return q;
        }
        // Falling ramp for t below 2/3, mirroring the rising one. With p = 0 and q = 1, t = 0.6
        // gives (0.6667 - 0.6) * 6 = 0.4.
        if (3f * t < 2f)
        {
            return p + (q - p) * (2f / 3f - t) * 6f;
        }
        // For the last third of the turn, t from 2/3 to 1, the channel stays at the lower bound p.
        return p;
    }
}
