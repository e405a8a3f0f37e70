/// <summary>
/// Converts between enum values and their string names in both directions. The static constructor
/// fills 28 NameCodeTable instances with name/code pairs, taking each name from
/// StringTable2.Lookup. Each table-backed Parse method asks its table for a code with GetCodeOr and
/// casts the result to the target enum. Each table-backed Format method casts the enum to int and
/// asks for a name with GetNameOr. Both pass a fallback chosen per kind. Language tags, ligature
/// sets, numeral styles, number spacing, stylistic sets, text form field types and vertical
/// positions skip the tables and compare strings directly. Every method is static, so no instance
/// state is shared or needed.
/// </summary>
internal sealed class EnumStringConverter
{
    /// <summary>
    /// Holds codes 0 to 59 except 40, plus 255 and 65280, all registered in the static constructor.
    /// ParseNumberStyle and FormatNumberStyle read this table and nothing writes to it afterwards.
    /// </summary>
    private static readonly NameCodeTable numberStyles;

    /// <summary>
    /// Holds codes 0 to 5, which the static constructor adds in the order 0, 5, 3, 1, 4, 2. Two of
    /// its keys are shared with paragraphAlignments.
    /// </summary>
    private static readonly NameCodeTable fontFamilies;

    /// <summary>
    /// Holds codes 0 to 3, 6 to 27 and 64 to 235. Codes 4, 5 and 28 to 63 have no entry, so
    /// formatting them goes to FormatLineStyle's fallback.
    /// </summary>
    private static readonly NameCodeTable lineStyles;

    /// <summary>
    /// Holds codes 1 to 4 with no code 0. The parse default and the format fallback are both tied
    /// to code 1.
    /// </summary>
    private static readonly NameCodeTable styleTypes;

    /// <summary>
    /// Footnote and endnote separators use the same four lookup keys. The footnote table maps them
    /// to -1, 0, 1 and 2.
    /// </summary>
    private static readonly NameCodeTable footnoteSeparatorTypes;

    /// <summary>
    /// Uses the same four keys as footnoteSeparatorTypes, but maps them to -1, 3, 4 and 5. The same
    /// name therefore yields a different code depending on which table is chosen.
    /// </summary>
    private static readonly NameCodeTable endnoteSeparatorTypes;

    private static readonly NameCodeTable buildingBlockBehaviors;

    /// <summary>
    /// Holds contiguous codes 0 to 37.
    /// </summary>
    private static readonly NameCodeTable buildingBlockGalleries;

    private static readonly NameCodeTable buildingBlockTypes;

    /// <summary>
    /// Holds codes 0 to 13. ParseSdtCalendarType uses code 10, not 0, as its default.
    /// </summary>
    private static readonly NameCodeTable sdtCalendarTypes;

    private static readonly NameCodeTable sdtContentKinds;

    private static readonly NameCodeTable sdtDateStorageFormats;

    private static readonly NameCodeTable sdtAppearances;

    /// <summary>
    /// Has no entry for code 0. Its three keys are also used, under different codes, by
    /// pageNumberFormats, taskPaneDockStates and FormatVerticalPosition.
    /// </summary>
    private static readonly NameCodeTable officeMathJustifications;

    private static readonly NameCodeTable paragraphAlignments;

    private static readonly NameCodeTable sectionStartTypes;

    /// <summary>
    /// Registers the same two key/code pairs as documentViewTypes.
    /// </summary>
    private static readonly NameCodeTable contentControlLocks;

    private static readonly NameCodeTable frameWraps;

    private static readonly NameCodeTable documentViewTypes;

    private static readonly NameCodeTable textDirections;

    private static readonly NameCodeTable numeralForms;

    private static readonly NameCodeTable pageNumberFormats;

    private static readonly NameCodeTable tableStyleOptions;

    /// <summary>
    /// Its code 3 entry shares its key with the code 0 entry of lineStyles. That code 3 is also
    /// ParseVerticalAlignment's default.
    /// </summary>
    private static readonly NameCodeTable verticalAlignments;

    private static readonly NameCodeTable revisionViews;

    private static readonly NameCodeTable taskPaneDockStates;

    /// <summary>
    /// Holds codes 0 to 6, which the static constructor registers out of numeric order.
    /// </summary>
    private static readonly NameCodeTable webExtensionStoreTypes;

    private static readonly NameCodeTable webExtensionBindingTypes;

    /// <summary>
    /// C# runs this once, before the first use of any static member, so every Parse and Format call
    /// sees fully filled tables. All 28 tables are created first and filled afterwards. Each Add
    /// pairs a lookup string with an explicit code, so the meaning of a name lives entirely in
    /// these calls. Adding a new kind means declaring a field, constructing and filling it here,
    /// and writing a Parse/Format pair below.
    /// </summary>
    static EnumStringConverter()
    {
        numberStyles = new NameCodeTable();
        fontFamilies = new NameCodeTable();
        lineStyles = new NameCodeTable();
        styleTypes = new NameCodeTable();
        footnoteSeparatorTypes = new NameCodeTable();
        endnoteSeparatorTypes = new NameCodeTable();
        buildingBlockBehaviors = new NameCodeTable();
        buildingBlockGalleries = new NameCodeTable();
        buildingBlockTypes = new NameCodeTable();
        sdtCalendarTypes = new NameCodeTable();
        sdtContentKinds = new NameCodeTable();
        sdtDateStorageFormats = new NameCodeTable();
        sdtAppearances = new NameCodeTable();
        officeMathJustifications = new NameCodeTable();
        paragraphAlignments = new NameCodeTable();
        sectionStartTypes = new NameCodeTable();
        contentControlLocks = new NameCodeTable();
        frameWraps = new NameCodeTable();
        documentViewTypes = new NameCodeTable();
        textDirections = new NameCodeTable();
        numeralForms = new NameCodeTable();
        pageNumberFormats = new NameCodeTable();
        tableStyleOptions = new NameCodeTable();
        verticalAlignments = new NameCodeTable();
        revisionViews = new NameCodeTable();
        taskPaneDockStates = new NameCodeTable();
        webExtensionStoreTypes = new NameCodeTable();
        webExtensionBindingTypes = new NameCodeTable();
        // Lookup key -2076936680, the name for line style code 0, is reused for numberStyles 255,
        // buildingBlockTypes 0, sdtCalendarTypes 10 and verticalAlignments 3. The ligature methods
        // use it for LigatureSet.None. Changing the string behind this key changes all of those
        // names at once.
        lineStyles.Add(StringTable2.Lookup(-2076936680), 0);
        // FormatLineStyle also returns this code 1 string directly for LineStyle.Hairline, without
        // consulting the table.
        lineStyles.Add(StringTable2.Lookup(-2076997559), 1);
        lineStyles.Add(StringTable2.Lookup(-2076997564), 2);
        lineStyles.Add(StringTable2.Lookup(-2076907319), 3);
        // Numbering jumps from 3 to 6 here, and later from 27 to 64. The skipped codes get no name
        // in this table.
        lineStyles.Add(StringTable2.Lookup(-2076799406), 6);
        lineStyles.Add(StringTable2.Lookup(-2076997520), 7);
        lineStyles.Add(StringTable2.Lookup(-2076799360), 8);
        lineStyles.Add(StringTable2.Lookup(-2076799321), 9);
        lineStyles.Add(StringTable2.Lookup(-2076997533), 10);
        lineStyles.Add(StringTable2.Lookup(-2076997474), 11);
        lineStyles.Add(StringTable2.Lookup(-2076997498), 12);
        lineStyles.Add(StringTable2.Lookup(-2076997458), 13);
        lineStyles.Add(StringTable2.Lookup(-2076997430), 14);
        lineStyles.Add(StringTable2.Lookup(-2076997391), 15);
        lineStyles.Add(StringTable2.Lookup(-2076996840), 16);
        lineStyles.Add(StringTable2.Lookup(-2076996805), 17);
        lineStyles.Add(StringTable2.Lookup(-2076996829), 18);
        lineStyles.Add(StringTable2.Lookup(-2076996789), 19);
        lineStyles.Add(StringTable2.Lookup(-2076795097), 20);
        lineStyles.Add(StringTable2.Lookup(-2076796634), 21);
        lineStyles.Add(StringTable2.Lookup(-2076996745), 22);
        lineStyles.Add(StringTable2.Lookup(-2076996764), 23);
        lineStyles.Add(StringTable2.Lookup(-2076996721), 24);
        lineStyles.Add(StringTable2.Lookup(-2076996676), 25);
        lineStyles.Add(StringTable2.Lookup(-2076996704), 26);
        lineStyles.Add(StringTable2.Lookup(-2076996653), 27);
        lineStyles.Add(StringTable2.Lookup(-2076996657), 64);
        lineStyles.Add(StringTable2.Lookup(-2076996614), 65);
        lineStyles.Add(StringTable2.Lookup(-2076996627), 66);
        lineStyles.Add(StringTable2.Lookup(-2076997102), 67);
        lineStyles.Add(StringTable2.Lookup(-2076997119), 68);
        lineStyles.Add(StringTable2.Lookup(-2076997077), 69);
        lineStyles.Add(StringTable2.Lookup(-2076997026), 70);
        lineStyles.Add(StringTable2.Lookup(-2076997049), 71);
        lineStyles.Add(StringTable2.Lookup(-2076997014), 72);
        lineStyles.Add(StringTable2.Lookup(-2076996974), 73);
        lineStyles.Add(StringTable2.Lookup(-2076996987), 74);
        lineStyles.Add(StringTable2.Lookup(-2076996946), 75);
        lineStyles.Add(StringTable2.Lookup(-2076996911), 76);
        lineStyles.Add(StringTable2.Lookup(-2076996871), 77);
        lineStyles.Add(StringTable2.Lookup(-2076996893), 78);
        lineStyles.Add(StringTable2.Lookup(-2076996332), 79);
        lineStyles.Add(StringTable2.Lookup(-2076996291), 80);
        lineStyles.Add(StringTable2.Lookup(-2076996310), 81);
        lineStyles.Add(StringTable2.Lookup(-2076996314), 82);
        lineStyles.Add(StringTable2.Lookup(-2076996268), 83);
        lineStyles.Add(StringTable2.Lookup(-2076996281), 84);
        lineStyles.Add(StringTable2.Lookup(-2076996233), 85);
        lineStyles.Add(StringTable2.Lookup(-2076996249), 86);
        lineStyles.Add(StringTable2.Lookup(-2076996214), 87);
        lineStyles.Add(StringTable2.Lookup(-2076996174), 88);
        lineStyles.Add(StringTable2.Lookup(-2076996190), 89);
        lineStyles.Add(StringTable2.Lookup(-2076996140), 90);
        lineStyles.Add(StringTable2.Lookup(-2076996098), 91);
        lineStyles.Add(StringTable2.Lookup(-2076996128), 92);
        lineStyles.Add(StringTable2.Lookup(-2076996592), 93);
        lineStyles.Add(StringTable2.Lookup(-2076996604), 94);
        lineStyles.Add(StringTable2.Lookup(-2076996567), 95);
        lineStyles.Add(StringTable2.Lookup(-2076996527), 96);
        lineStyles.Add(StringTable2.Lookup(-2076996539), 97);
        lineStyles.Add(StringTable2.Lookup(-2076996496), 98);
        lineStyles.Add(StringTable2.Lookup(-2076996510), 99);
        lineStyles.Add(StringTable2.Lookup(-2076996461), 100);
        lineStyles.Add(StringTable2.Lookup(-2076996473), 101);
        lineStyles.Add(StringTable2.Lookup(-2076996439), 102);
        lineStyles.Add(StringTable2.Lookup(-2076996399), 103);
        lineStyles.Add(StringTable2.Lookup(-2076996411), 104);
        lineStyles.Add(StringTable2.Lookup(-2076996369), 105);
        lineStyles.Add(StringTable2.Lookup(-2076995818), 106);
        lineStyles.Add(StringTable2.Lookup(-2076995777), 107);
        lineStyles.Add(StringTable2.Lookup(-2076995793), 108);
        lineStyles.Add(StringTable2.Lookup(-2076995754), 109);
        lineStyles.Add(StringTable2.Lookup(-2076995718), 110);
        lineStyles.Add(StringTable2.Lookup(-2076995741), 111);
        lineStyles.Add(StringTable2.Lookup(-2076995692), 112);
        lineStyles.Add(StringTable2.Lookup(-2076995654), 113);
        lineStyles.Add(StringTable2.Lookup(-2076995664), 114);
        lineStyles.Add(StringTable2.Lookup(-2076995679), 115);
        lineStyles.Add(StringTable2.Lookup(-2076995627), 116);
        lineStyles.Add(StringTable2.Lookup(-2076995644), 117);
        lineStyles.Add(StringTable2.Lookup(-2076995607), 118);
        lineStyles.Add(StringTable2.Lookup(-2076996069), 119);
        lineStyles.Add(StringTable2.Lookup(-2076996082), 120);
        lineStyles.Add(StringTable2.Lookup(-2076996039), 121);
        lineStyles.Add(StringTable2.Lookup(-2076996044), 122);
        lineStyles.Add(StringTable2.Lookup(-2076996004), 123);
        lineStyles.Add(StringTable2.Lookup(-2076996028), 124);
        lineStyles.Add(StringTable2.Lookup(-2076995980), 125);
        lineStyles.Add(StringTable2.Lookup(-2076995999), 126);
        lineStyles.Add(StringTable2.Lookup(-2076995938), 127);
        lineStyles.Add(StringTable2.Lookup(-2076995965), 128);
        lineStyles.Add(StringTable2.Lookup(-2076995925), 129);
        lineStyles.Add(StringTable2.Lookup(-2076995874), 130);
        lineStyles.Add(StringTable2.Lookup(-2076995903), 131);
        lineStyles.Add(StringTable2.Lookup(-2076995852), 132);
        lineStyles.Add(StringTable2.Lookup(-2076999399), 133);
        lineStyles.Add(StringTable2.Lookup(-2076999412), 134);
        lineStyles.Add(StringTable2.Lookup(-2076999375), 135);
        lineStyles.Add(StringTable2.Lookup(-2076999387), 136);
        lineStyles.Add(StringTable2.Lookup(-2076999349), 137);
        lineStyles.Add(StringTable2.Lookup(-2076999360), 138);
        lineStyles.Add(StringTable2.Lookup(-2076719844), 139);
        lineStyles.Add(StringTable2.Lookup(-2076999317), 140);
        lineStyles.Add(StringTable2.Lookup(-2076999269), 141);
        lineStyles.Add(StringTable2.Lookup(-2076999285), 142);
        lineStyles.Add(StringTable2.Lookup(-2076999240), 143);
        lineStyles.Add(StringTable2.Lookup(-2076999256), 144);
        lineStyles.Add(StringTable2.Lookup(-2076999205), 145);
        lineStyles.Add(StringTable2.Lookup(-2076999217), 146);
        lineStyles.Add(StringTable2.Lookup(-2076999173), 147);
        lineStyles.Add(StringTable2.Lookup(-2076999190), 148);
        lineStyles.Add(StringTable2.Lookup(-2076999653), 149);
        lineStyles.Add(StringTable2.Lookup(-2076999665), 150);
        lineStyles.Add(StringTable2.Lookup(-2076999617), 151);
        lineStyles.Add(StringTable2.Lookup(-2076999634), 152);
        lineStyles.Add(StringTable2.Lookup(-2076999587), 153);
        lineStyles.Add(StringTable2.Lookup(-2076999601), 154);
        lineStyles.Add(StringTable2.Lookup(-2076999553), 155);
        lineStyles.Add(StringTable2.Lookup(-2076999572), 156);
        lineStyles.Add(StringTable2.Lookup(-2076999522), 157);
        lineStyles.Add(StringTable2.Lookup(-2076999551), 158);
        lineStyles.Add(StringTable2.Lookup(-2076999491), 159);
        lineStyles.Add(StringTable2.Lookup(-2076999512), 160);
        lineStyles.Add(StringTable2.Lookup(-2076999457), 161);
        lineStyles.Add(StringTable2.Lookup(-2076999473), 162);
        lineStyles.Add(StringTable2.Lookup(-2076999429), 163);
        lineStyles.Add(StringTable2.Lookup(-2076999436), 164);
        lineStyles.Add(StringTable2.Lookup(-2076998885), 165);
        lineStyles.Add(StringTable2.Lookup(-2076998902), 166);
        lineStyles.Add(StringTable2.Lookup(-2076998855), 167);
        lineStyles.Add(StringTable2.Lookup(-2076998869), 168);
        lineStyles.Add(StringTable2.Lookup(-2076998822), 169);
        lineStyles.Add(StringTable2.Lookup(-2076998839), 170);
        lineStyles.Add(StringTable2.Lookup(-2076998789), 171);
        lineStyles.Add(StringTable2.Lookup(-2076998794), 172);
        lineStyles.Add(StringTable2.Lookup(-2076998757), 173);
        lineStyles.Add(StringTable2.Lookup(-2076998774), 174);
        lineStyles.Add(StringTable2.Lookup(-2076998728), 175);
        lineStyles.Add(StringTable2.Lookup(-2076998739), 176);
        // Code 178 is registered before 177. Each call still states its own code, so the pairing
        // is unaffected.
        lineStyles.Add(StringTable2.Lookup(-2076998690), 178);
        lineStyles.Add(StringTable2.Lookup(-2076998717), 177);
        lineStyles.Add(StringTable2.Lookup(-2076998672), 179);
        lineStyles.Add(StringTable2.Lookup(-2076998687), 180);
        lineStyles.Add(StringTable2.Lookup(-2076999147), 181);
        lineStyles.Add(StringTable2.Lookup(-2076999163), 182);
        lineStyles.Add(StringTable2.Lookup(-2076999119), 183);
        lineStyles.Add(StringTable2.Lookup(-2076999124), 184);
        lineStyles.Add(StringTable2.Lookup(-2076999075), 185);
        lineStyles.Add(StringTable2.Lookup(-2076999102), 186);
        lineStyles.Add(StringTable2.Lookup(-2076999054), 187);
        lineStyles.Add(StringTable2.Lookup(-2076999060), 188);
        lineStyles.Add(StringTable2.Lookup(-2076999018), 189);
        lineStyles.Add(StringTable2.Lookup(-2076999036), 190);
        lineStyles.Add(StringTable2.Lookup(-2076998994), 191);
        lineStyles.Add(StringTable2.Lookup(-2076998946), 192);
        lineStyles.Add(StringTable2.Lookup(-2076998975), 193);
        lineStyles.Add(StringTable2.Lookup(-2076998928), 194);
        lineStyles.Add(StringTable2.Lookup(-2076998943), 195);
        lineStyles.Add(StringTable2.Lookup(-2076998383), 196);
        lineStyles.Add(StringTable2.Lookup(-2076998387), 197);
        lineStyles.Add(StringTable2.Lookup(-2076998338), 198);
        lineStyles.Add(StringTable2.Lookup(-2076998360), 199);
        lineStyles.Add(StringTable2.Lookup(-2076998305), 200);
        lineStyles.Add(StringTable2.Lookup(-2076795685), 201);
        lineStyles.Add(StringTable2.Lookup(-2076998333), 202);
        lineStyles.Add(StringTable2.Lookup(-2076998285), 203);
        lineStyles.Add(StringTable2.Lookup(-2076998301), 204);
        lineStyles.Add(StringTable2.Lookup(-2076998250), 205);
        lineStyles.Add(StringTable2.Lookup(-2076998270), 206);
        lineStyles.Add(StringTable2.Lookup(-2076998218), 207);
        lineStyles.Add(StringTable2.Lookup(-2076998234), 208);
        lineStyles.Add(StringTable2.Lookup(-2076998192), 209);
        lineStyles.Add(StringTable2.Lookup(-2076998206), 210);
        lineStyles.Add(StringTable2.Lookup(-2076998148), 211);
        lineStyles.Add(StringTable2.Lookup(-2076998162), 212);
        lineStyles.Add(StringTable2.Lookup(-2076998632), 213);
        lineStyles.Add(StringTable2.Lookup(-2076998646), 214);
        lineStyles.Add(StringTable2.Lookup(-2076998594), 215);
        lineStyles.Add(StringTable2.Lookup(-2076921645), 216);
        lineStyles.Add(StringTable2.Lookup(-2076998622), 217);
        lineStyles.Add(StringTable2.Lookup(-2076998573), 218);
        lineStyles.Add(StringTable2.Lookup(-2076998585), 219);
        lineStyles.Add(StringTable2.Lookup(-2076998540), 220);
        lineStyles.Add(StringTable2.Lookup(-2076998504), 221);
        lineStyles.Add(StringTable2.Lookup(-2076998516), 222);
        lineStyles.Add(StringTable2.Lookup(-2076998479), 223);
        lineStyles.Add(StringTable2.Lookup(-2076998494), 224);
        lineStyles.Add(StringTable2.Lookup(-2076998447), 225);
        lineStyles.Add(StringTable2.Lookup(-2076802144), 226);
        lineStyles.Add(StringTable2.Lookup(-2076998459), 227);
        lineStyles.Add(StringTable2.Lookup(-2076998422), 228);
        lineStyles.Add(StringTable2.Lookup(-2076998427), 229);
        lineStyles.Add(StringTable2.Lookup(-2076997867), 230);
        lineStyles.Add(StringTable2.Lookup(-2076997883), 231);
        lineStyles.Add(StringTable2.Lookup(-2076997841), 232);
        lineStyles.Add(StringTable2.Lookup(-2076997807), 233);
        lineStyles.Add(StringTable2.Lookup(-2076997821), 234);
        // Key -2076997763 is used again below as the name for number style code 65280.
        lineStyles.Add(StringTable2.Lookup(-2076997763), 235);
        // Number style codes are registered mostly in ascending order. After 59 come 255, 57, 45,
        // 47, 46 and then 48 to 55 and 65280.
        numberStyles.Add(StringTable2.Lookup(-2076907347), 0);
        numberStyles.Add(StringTable2.Lookup(-2076997784), 1);
        numberStyles.Add(StringTable2.Lookup(-2076997729), 2);
        numberStyles.Add(StringTable2.Lookup(-2076997746), 3);
        numberStyles.Add(StringTable2.Lookup(-2076997700), 4);
        numberStyles.Add(StringTable2.Lookup(-2076726586), 5);
        numberStyles.Add(StringTable2.Lookup(-2076997726), 6);
        numberStyles.Add(StringTable2.Lookup(-2076726544), 7);
        numberStyles.Add(StringTable2.Lookup(-2076725993), 8);
        numberStyles.Add(StringTable2.Lookup(-2076997673), 9);
        numberStyles.Add(StringTable2.Lookup(-2076997695), 10);
        numberStyles.Add(StringTable2.Lookup(-2076997654), 11);
        numberStyles.Add(StringTable2.Lookup(-2076998125), 12);
        numberStyles.Add(StringTable2.Lookup(-2076998129), 13);
        numberStyles.Add(StringTable2.Lookup(-2076998085), 14);
        numberStyles.Add(StringTable2.Lookup(-2076998100), 15);
        numberStyles.Add(StringTable2.Lookup(-2076998059), 16);
        numberStyles.Add(StringTable2.Lookup(-2076998023), 17);
        numberStyles.Add(StringTable2.Lookup(-2076997992), 18);
        numberStyles.Add(StringTable2.Lookup(-2076998012), 19);
        numberStyles.Add(StringTable2.Lookup(-2076997972), 20);
        numberStyles.Add(StringTable2.Lookup(-2076997929), 21);
        numberStyles.Add(StringTable2.Lookup(-2076997894), 22);
        numberStyles.Add(StringTable2.Lookup(-2076890631), 23);
        numberStyles.Add(StringTable2.Lookup(-2076997912), 24);
        numberStyles.Add(StringTable2.Lookup(-2076985061), 25);
        numberStyles.Add(StringTable2.Lookup(-2076985067), 26);
        numberStyles.Add(StringTable2.Lookup(-2076985033), 27);
        numberStyles.Add(StringTable2.Lookup(-2076984996), 28);
        numberStyles.Add(StringTable2.Lookup(-2076984975), 29);
        numberStyles.Add(StringTable2.Lookup(-2076984941), 30);
        numberStyles.Add(StringTable2.Lookup(-2076984904), 31);
        numberStyles.Add(StringTable2.Lookup(-2076984926), 32);
        numberStyles.Add(StringTable2.Lookup(-2076984895), 33);
        numberStyles.Add(StringTable2.Lookup(-2076984855), 34);
        numberStyles.Add(StringTable2.Lookup(-2076985335), 35);
        numberStyles.Add(StringTable2.Lookup(-2076985303), 36);
        numberStyles.Add(StringTable2.Lookup(-2076985262), 37);
        numberStyles.Add(StringTable2.Lookup(-2076985276), 38);
        numberStyles.Add(StringTable2.Lookup(-2076985241), 39);
        // No name is registered for code 40, so FormatNumberStyle gives string.Empty for it.
        numberStyles.Add(StringTable2.Lookup(-2076985215), 41);
        numberStyles.Add(StringTable2.Lookup(-2076985163), 42);
        numberStyles.Add(StringTable2.Lookup(-2076985128), 43);
        numberStyles.Add(StringTable2.Lookup(-2076985138), 44);
        numberStyles.Add(StringTable2.Lookup(-2076985103), 56);
        numberStyles.Add(StringTable2.Lookup(-2076984552), 58);
        numberStyles.Add(StringTable2.Lookup(-2076984563), 59);
        // This entry reuses the line style code 0 key for number style code 255.
        numberStyles.Add(StringTable2.Lookup(-2076936680), 255);
        numberStyles.Add(StringTable2.Lookup(-2076984526), 57);
        numberStyles.Add(StringTable2.Lookup(-2076984537), 45);
        numberStyles.Add(StringTable2.Lookup(-2076984495), 47);
        numberStyles.Add(StringTable2.Lookup(-2076984509), 46);
        numberStyles.Add(StringTable2.Lookup(-2076984463), 48);
        numberStyles.Add(StringTable2.Lookup(-2076984473), 49);
        numberStyles.Add(StringTable2.Lookup(-2076984427), 50);
        numberStyles.Add(StringTable2.Lookup(-2076984385), 51);
        numberStyles.Add(StringTable2.Lookup(-2076984404), 52);
        numberStyles.Add(StringTable2.Lookup(-2076984368), 53);
        numberStyles.Add(StringTable2.Lookup(-2076984378), 54);
        numberStyles.Add(StringTable2.Lookup(-2076984332), 55);
        // This is the same key as line style code 235, here paired with number style code 65280.
        numberStyles.Add(StringTable2.Lookup(-2076997763), 65280);
        // The key for style type code 3 (-2076873820) is also webExtensionBindingTypes code 1.
        styleTypes.Add(StringTable2.Lookup(-2076890679), 1);
        styleTypes.Add(StringTable2.Lookup(-2076799705), 2);
        styleTypes.Add(StringTable2.Lookup(-2076873820), 3);
        styleTypes.Add(StringTable2.Lookup(-2076984807), 4);
        // The code 1 key (-2076726582) is reused below for paragraph alignment code 0. The code 4
        // key (-2076984789) is reused for paragraph alignment code 1.
        fontFamilies.Add(StringTable2.Lookup(-2076768867), 0);
        fontFamilies.Add(StringTable2.Lookup(-2076984823), 5);
        fontFamilies.Add(StringTable2.Lookup(-2076984776), 3);
        fontFamilies.Add(StringTable2.Lookup(-2076726582), 1);
        fontFamilies.Add(StringTable2.Lookup(-2076984789), 4);
        fontFamilies.Add(StringTable2.Lookup(-2076984794), 2);
        // Key -2076939930 maps to -1 in both separator tables and also names buildingBlockTypes
        // code 4. For example, key -2076984766 gives 1 here and 4 in the endnote table.
        footnoteSeparatorTypes.Add(StringTable2.Lookup(-2076939930), -1);
        footnoteSeparatorTypes.Add(StringTable2.Lookup(-2076984750), 0);
        footnoteSeparatorTypes.Add(StringTable2.Lookup(-2076984766), 1);
        footnoteSeparatorTypes.Add(StringTable2.Lookup(-2076984722), 2);
        endnoteSeparatorTypes.Add(StringTable2.Lookup(-2076939930), -1);
        endnoteSeparatorTypes.Add(StringTable2.Lookup(-2076984750), 3);
        endnoteSeparatorTypes.Add(StringTable2.Lookup(-2076984766), 4);
        endnoteSeparatorTypes.Add(StringTable2.Lookup(-2076984722), 5);
        // The code 1 key (-2076887490) also names sectionStartTypes code 0.
        buildingBlockBehaviors.Add(StringTable2.Lookup(-2076937128), 0);
        buildingBlockBehaviors.Add(StringTable2.Lookup(-2076887490), 1);
        buildingBlockBehaviors.Add(StringTable2.Lookup(-2076984683), 2);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984692), 0);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984646), 1);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984652), 2);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984670), 3);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984612), 4);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984638), 5);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984580), 6);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984606), 7);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984035), 8);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984050), 9);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984001), 10);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984023), 11);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983973), 12);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983979), 13);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983993), 14);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983951), 15);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983967), 16);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983920), 17);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983879), 18);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983896), 19);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983853), 20);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983813), 21);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076983820), 22);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984293), 23);
        // The code 24 key (-2076997250) is the same string that the numeral style and number
        // spacing methods use for Default. It is also the string ParseStylisticSet never returns a
        // set for.
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076997250), 24);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984306), 25);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984257), 26);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984266), 27);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984285), 28);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984232), 29);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984236), 30);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984249), 31);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984204), 32);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984217), 33);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984171), 34);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984135), 35);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984138), 36);
        buildingBlockGalleries.Add(StringTable2.Lookup(-2076984159), 37);
        // Registered in the order 1, 2, 3, 0, 4, 5, 6, covering codes 0 to 6.
        buildingBlockTypes.Add(StringTable2.Lookup(-2076984112), 1);
        buildingBlockTypes.Add(StringTable2.Lookup(-2076984126), 2);
        buildingBlockTypes.Add(StringTable2.Lookup(-2076984077), 3);
        buildingBlockTypes.Add(StringTable2.Lookup(-2076936680), 0);
        buildingBlockTypes.Add(StringTable2.Lookup(-2076939930), 4);
        buildingBlockTypes.Add(StringTable2.Lookup(-2076984083), 5);
        buildingBlockTypes.Add(StringTable2.Lookup(-2076983521), 6);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983543), 0);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983495), 1);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983517), 2);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983477), 3);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983431), 4);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983450), 5);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983412), 6);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983361), 7);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983381), 8);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983385), 9);
        // Code 10 shares its key with line style code 0 and is ParseSdtCalendarType's default.
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076936680), 10);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983341), 11);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983352), 12);
        sdtCalendarTypes.Add(StringTable2.Lookup(-2076983301), 13);
        // Codes 1 to 3 are added before code 0. The parse default is 0 and the format fallback is
        // string.Empty.
        sdtContentKinds.Add(StringTable2.Lookup(-2076983312), 1);
        sdtContentKinds.Add(StringTable2.Lookup(-2076983324), 2);
        sdtContentKinds.Add(StringTable2.Lookup(-2076983795), 3);
        sdtContentKinds.Add(StringTable2.Lookup(-2076983747), 0);
        // The code 0 key (-2076983762) is the same string that the text form field type methods
        // use for Date. The code 2 key (-2076721033) also names webExtensionBindingTypes code 2.
        sdtDateStorageFormats.Add(StringTable2.Lookup(-2076983762), 0);
        sdtDateStorageFormats.Add(StringTable2.Lookup(-2076746696), 1);
        sdtDateStorageFormats.Add(StringTable2.Lookup(-2076721033), 2);
        sdtAppearances.Add(StringTable2.Lookup(-2076983717), 0);
        sdtAppearances.Add(StringTable2.Lookup(-2076983735), 1);
        sdtAppearances.Add(StringTable2.Lookup(-2076936620), 2);
        // Registered as codes 2, 1, 3, 4. Key -2076873741 (code 2) is also pageNumberFormats code
        // 1 and the string FormatVerticalPosition writes for its default case.
        officeMathJustifications.Add(StringTable2.Lookup(-2076873741), 2);
        officeMathJustifications.Add(StringTable2.Lookup(-2076983738), 1);
        officeMathJustifications.Add(StringTable2.Lookup(-2076939395), 3);
        officeMathJustifications.Add(StringTable2.Lookup(-2076799633), 4);
        // Codes 0 to 5 are registered out of order, with keys shared with fontFamilies codes 1 and
        // 4.
        paragraphAlignments.Add(StringTable2.Lookup(-2076983692), 3);
        paragraphAlignments.Add(StringTable2.Lookup(-2076983656), 2);
        paragraphAlignments.Add(StringTable2.Lookup(-2076983670), 5);
        paragraphAlignments.Add(StringTable2.Lookup(-2076726582), 0);
        paragraphAlignments.Add(StringTable2.Lookup(-2076983622), 4);
        paragraphAlignments.Add(StringTable2.Lookup(-2076984789), 1);
        sectionStartTypes.Add(StringTable2.Lookup(-2076887490), 0);
        sectionStartTypes.Add(StringTable2.Lookup(-2076873746), 1);
        sectionStartTypes.Add(StringTable2.Lookup(-2076873754), 2);
        sectionStartTypes.Add(StringTable2.Lookup(-2076918776), 3);
        // Key -2076939414 (0) and key -2076983639 (1) are repeated for documentViewTypes. The same
        // two strings are FormatVerticalPosition's Top and non-alternate Bottom.
        contentControlLocks.Add(StringTable2.Lookup(-2076939414), 0);
        contentControlLocks.Add(StringTable2.Lookup(-2076983639), 1);
        frameWraps.Add(StringTable2.Lookup(-2076983641), 0);
        frameWraps.Add(StringTable2.Lookup(-2076983600), 1);
        documentViewTypes.Add(StringTable2.Lookup(-2076939414), 0);
        documentViewTypes.Add(StringTable2.Lookup(-2076983639), 1);
        textDirections.Add(StringTable2.Lookup(-2076887394), 0);
        textDirections.Add(StringTable2.Lookup(-2076766213), 1);
        textDirections.Add(StringTable2.Lookup(-2076983604), 2);
        textDirections.Add(StringTable2.Lookup(-2076983560), 3);
        numeralForms.Add(StringTable2.Lookup(-2076983562), 0);
        numeralForms.Add(StringTable2.Lookup(-2076983583), 1);
        // These three keys also appear in officeMathJustifications and taskPaneDockStates, each
        // paired with a different code. For example, key -2076799633 is 4 there, 2 here and 0 in
        // taskPaneDockStates.
        pageNumberFormats.Add(StringTable2.Lookup(-2076873741), 1);
        pageNumberFormats.Add(StringTable2.Lookup(-2076939395), 0);
        pageNumberFormats.Add(StringTable2.Lookup(-2076799633), 2);
        verticalAlignments.Add(StringTable2.Lookup(-2076894723), 0);
        verticalAlignments.Add(StringTable2.Lookup(-2076887589), 1);
        verticalAlignments.Add(StringTable2.Lookup(-2076987108), 2);
        verticalAlignments.Add(StringTable2.Lookup(-2076936680), 3);
        verticalAlignments.Add(StringTable2.Lookup(-2076887113), 4);
        tableStyleOptions.Add(StringTable2.Lookup(-2076987124), 0);
        tableStyleOptions.Add(StringTable2.Lookup(-2076936589), 1);
        revisionViews.Add(StringTable2.Lookup(-2076939626), 0);
        revisionViews.Add(StringTable2.Lookup(-2076987073), 1);
        revisionViews.Add(StringTable2.Lookup(-2076987082), 2);
        taskPaneDockStates.Add(StringTable2.Lookup(-2076799633), 0);
        taskPaneDockStates.Add(StringTable2.Lookup(-2076939395), 1);
        // Codes are added as 1, 2, 5, 3, 0, 6, 4. The code 0 key (-2076987026) doubles as
        // FormatWebExtensionStoreType's fallback.
        webExtensionStoreTypes.Add(StringTable2.Lookup(-2076987045), 1);
        webExtensionStoreTypes.Add(StringTable2.Lookup(-2076987056), 2);
        webExtensionStoreTypes.Add(StringTable2.Lookup(-2076987060), 5);
        webExtensionStoreTypes.Add(StringTable2.Lookup(-2076987011), 3);
        webExtensionStoreTypes.Add(StringTable2.Lookup(-2076987026), 0);
        webExtensionStoreTypes.Add(StringTable2.Lookup(-2076986978), 6);
        webExtensionStoreTypes.Add(StringTable2.Lookup(-2076986994), 4);
        // The code 0 key (-2076720600) doubles as FormatWebExtensionBindingType's fallback.
        webExtensionBindingTypes.Add(StringTable2.Lookup(-2076721033), 2);
        webExtensionBindingTypes.Add(StringTable2.Lookup(-2076873820), 1);
        webExtensionBindingTypes.Add(StringTable2.Lookup(-2076720600), 0);
    }

    /// <summary>
    /// Sets nothing up, because the conversion tables are static and built by the static
    /// constructor.
    /// </summary>
    public EnumStringConverter()
    {
    }

    /// <summary>
    /// Compares tag with == against 18 lookup strings in a fixed order and returns the string
    /// paired with the first match. That is ordinal, case-sensitive equality with no trimming. The
    /// result is always one of 19 lookup strings and never the input itself. A tag differing only
    /// in letter case from a listed one therefore falls through to the final fallback.
    /// </summary>
    internal static string NormalizeLanguageTag(string tag)
    {
        if (tag == StringTable2.Lookup(-2076894431))
        {
            return StringTable2.Lookup(-2076771789);
        }
        if (tag == StringTable2.Lookup(-2076894224))
        {
            return StringTable2.Lookup(-2076986852);
        }
        if (tag == StringTable2.Lookup(-2076894331))
        {
            return StringTable2.Lookup(-2076986872);
        }
        if (tag == StringTable2.Lookup(-2076894636))
        {
            return StringTable2.Lookup(-2076986876);
        }
        if (tag == StringTable2.Lookup(-2076894814))
        {
            return StringTable2.Lookup(-2076811843);
        }
        if (tag == StringTable2.Lookup(-2076986947))
        {
            return StringTable2.Lookup(-2076811904);
        }
        if (tag == StringTable2.Lookup(-2076986914))
        {
            return StringTable2.Lookup(-2076811824);
        }
        if (tag == StringTable2.Lookup(-2076986894))
        {
            return StringTable2.Lookup(-2076811791);
        }
        if (tag == StringTable2.Lookup(-2076893244))
        {
            return StringTable2.Lookup(-2076811794);
        }
        if (tag == StringTable2.Lookup(-2076811744))
        {
            return StringTable2.Lookup(-2076986832);
        }
        if (tag == StringTable2.Lookup(-2076987362))
        {
            return StringTable2.Lookup(-2076986836);
        }
        if (tag == StringTable2.Lookup(-2076987302))
        {
            return StringTable2.Lookup(-2076812262);
        }
        if (tag == StringTable2.Lookup(-2076987254))
        {
            return StringTable2.Lookup(-2076986792);
        }
        if (tag == StringTable2.Lookup(-2076987191))
        {
            return StringTable2.Lookup(-2076986796);
        }
        if (tag == StringTable2.Lookup(-2076986620))
        {
            return StringTable2.Lookup(-2076986816);
        }
        if (tag == StringTable2.Lookup(-2076986554))
        {
            return StringTable2.Lookup(-2076986756);
        }
        if (tag == StringTable2.Lookup(-2076986435))
        {
            return StringTable2.Lookup(-2076986776);
        }
        if (tag == StringTable2.Lookup(-2076986373))
        {
            return StringTable2.Lookup(-2076812266);
        }
        // This is reached by any tag matching none of the 18 comparisons above.
        return StringTable2.Lookup(-2076986780);
    }

    /// <summary>
    /// Handles the two whole-value strings by exact equality before doing any substring search.
    /// </summary>
    internal static LigatureSet ParseLigatureSet(string value)
    {
        // The None string shares key -2076936680 with line style code 0. FormatLigatureSet writes
        // the same key, so None round-trips exactly.
        if (value == StringTable2.Lookup(-2076936680))
        {
            return LigatureSet.None;
        }
        if (value == StringTable2.Lookup(-2076936327))
        {
            return LigatureSet.All;
        }
        // Each Contains test below is independent and ORs in its own flag, so one value can switch
        // on several flags. For example, a value containing both the Standard and Historical
        // substrings gives Standard | Historical. A value containing none of the four gives None.
        LigatureSet result = LigatureSet.None;
        // These searched substrings come from different lookup keys than the pieces
        // FormatLigatureSet appends; for instance, -2076762352 here and -2077113310 there.
        // Changing one side's string means checking the other.
        if (StringHelper.Contains(value, StringTable2.Lookup(-2076762352), true))
        {
            result |= LigatureSet.Standard;
        }
        if (StringHelper.Contains(value, StringTable2.Lookup(-2076986735), true))
        {
            result |= LigatureSet.Contextual;
        }
        if (StringHelper.Contains(value, StringTable2.Lookup(-2076986752), true))
        {
            result |= LigatureSet.Historical;
        }
        if (StringHelper.Contains(value, StringTable2.Lookup(-2076986697), true))
        {
            result |= LigatureSet.Discretional;
        }
        return result;
    }

    /// <summary>
    /// None and All are tested by whole-value equality first. All other combinations are built from
    /// their individual flags.
    /// </summary>
    internal static string FormatLigatureSet(LigatureSet value)
    {
        if (value == LigatureSet.None)
        {
            return StringTable2.Lookup(-2076936680);
        }
        if (value == LigatureSet.All)
        {
            return StringTable2.Lookup(-2076936327);
        }
        // Pieces are appended in the fixed order Standard, Contextual, Historical, Discretional,
        // whatever order the flags were combined in.
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        if ((value & LigatureSet.Standard) != 0)
        {
            builder.Append(StringTable2.Lookup(-2077113310));
        }
        if ((value & LigatureSet.Contextual) != 0)
        {
            builder.Append(StringTable2.Lookup(-2076986716));
        }
        if ((value & LigatureSet.Historical) != 0)
        {
            builder.Append(StringTable2.Lookup(-2076986677));
        }
        if ((value & LigatureSet.Discretional) != 0)
        {
            builder.Append(StringTable2.Lookup(-2076986630));
        }
        // Only the first character of the joined text is lowered, with culture-sensitive ToLower.
        // It is passed with the rest of the text as arguments 0 and 1 to the format string from
        // key -2076897589. For Contextual | Discretional, the Contextual piece's first character
        // is lowered and the Discretional piece is kept as is. The text must be non-empty: if none
        // of the four flags is set, Substring(0, 1) throws ArgumentOutOfRangeException.
        string text = builder.ToString();
        return string.Format(StringTable2.Lookup(-2076897589), text.Substring(0, 1).ToLower(), text.Substring(1));
    }

    /// <summary>
    /// Both the explicit default string and any unrecognised string return Default, so a caller
    /// cannot tell them apart from the result.
    /// </summary>
    internal static NumeralStyle ParseNumeralStyle(string value)
    {
        if (value == StringTable2.Lookup(-2076997250))
        {
            return NumeralStyle.Default;
        }
        if (value == StringTable2.Lookup(-2076986641))
        {
            return NumeralStyle.Lining;
        }
        if (value == StringTable2.Lookup(-2076986086))
        {
            return NumeralStyle.OldStyle;
        }
        return NumeralStyle.Default;
    }

    /// <summary>
    /// Lining and OldStyle write the same strings that ParseNumeralStyle compares against, so those
    /// two round-trip. A numeric value outside the three members yields string.Empty.
    /// </summary>
    internal static string FormatNumeralStyle(NumeralStyle value)
    {
        switch (value)
        {
            case NumeralStyle.Default:
            {
                return StringTable2.Lookup(-2076997250);
            }
            case NumeralStyle.Lining:
            {
                return StringTable2.Lookup(-2076986641);
            }
            case NumeralStyle.OldStyle:
            {
                return StringTable2.Lookup(-2076986086);
            }
            default:
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// This has the same shape as ParseNumeralStyle and uses the same default key -2076997250.
    /// Unmatched input returns Default.
    /// </summary>
    internal static ZenbeMex.NumSpacing ParseNumSpacing(string value)
    {
        if (value == StringTable2.Lookup(-2076997250))
        {
            return ZenbeMex.NumSpacing.Default;
        }
        if (value == StringTable2.Lookup(-2076986101))
        {
            return ZenbeMex.NumSpacing.Proportional;
        }
        if (value == StringTable2.Lookup(-2076986056))
        {
            return ZenbeMex.NumSpacing.Tabular;
        }
        return ZenbeMex.NumSpacing.Default;
    }

    /// <summary>
    /// Proportional and Tabular write the strings that ParseNumSpacing accepts. Values outside the
    /// three members give string.Empty.
    /// </summary>
    internal static string FormatNumSpacing(ZenbeMex.NumSpacing value)
    {
        switch (value)
        {
            case ZenbeMex.NumSpacing.Default:
            {
                return StringTable2.Lookup(-2076997250);
            }
            case ZenbeMex.NumSpacing.Proportional:
            {
                return StringTable2.Lookup(-2076986101);
            }
            case ZenbeMex.NumSpacing.Tabular:
            {
                return StringTable2.Lookup(-2076986056);
            }
            default:
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Works in three stages: null gives Default, one-character values go through a switch, and
    /// longer values are compared with eleven lookup strings.
    /// </summary>
    internal static StylisticSet ParseStylisticSet(string value)
    {
        if (value == null)
        {
            return StylisticSet.Default;
        }
        // Only the characters '1' through '9' map to Set01 to Set09. Any other single character,
        // such as '0', returns Default without reaching the longer comparisons below.
        if (value.Length == 1)
        {
            switch (value[0])
            {
                case '1':
                {
                    return StylisticSet.Set01;
                }
                case '2':
                {
                    return StylisticSet.Set02;
                }
                case '3':
                {
                    return StylisticSet.Set03;
                }
                case '4':
                {
                    return StylisticSet.Set04;
                }
                case '5':
                {
                    return StylisticSet.Set05;
                }
                case '6':
                {
                    return StylisticSet.Set06;
                }
                case '7':
                {
                    return StylisticSet.Set07;
                }
                case '8':
                {
                    return StylisticSet.Set08;
                }
                case '9':
                {
                    return StylisticSet.Set09;
                }
            }
            return StylisticSet.Default;
        }
        // Each of these eleven strings maps to one of Set10 to Set20. A value of two or more
        // characters that matches none of them returns Default.
        if (value == StringTable2.Lookup(-2076986070))
        {
            return StylisticSet.Set10;
        }
        if (value == StringTable2.Lookup(-2076986024))
        {
            return StylisticSet.Set11;
        }
        if (value == StringTable2.Lookup(-2076986025))
        {
            return StylisticSet.Set12;
        }
        if (value == StringTable2.Lookup(-2076986034))
        {
            return StylisticSet.Set13;
        }
        if (value == StringTable2.Lookup(-2076986043))
        {
            return StylisticSet.Set14;
        }
        if (value == StringTable2.Lookup(-2076985988))
        {
            return StylisticSet.Set15;
        }
        if (value == StringTable2.Lookup(-2076780012))
        {
            return StylisticSet.Set16;
        }
        if (value == StringTable2.Lookup(-2076986005))
        {
            return StylisticSet.Set17;
        }
        if (value == StringTable2.Lookup(-2076986014))
        {
            return StylisticSet.Set18;
        }
        if (value == StringTable2.Lookup(-2076985959))
        {
            return StylisticSet.Set19;
        }
        if (value == StringTable2.Lookup(-2076986079))
        {
            return StylisticSet.Set20;
        }
        return StylisticSet.Default;
    }

    /// <summary>
    /// Set10 to Set20 return exactly the strings ParseStylisticSet compares against, so they
    /// round-trip. Set01 to Set09 use their own keys, and Default or any other value yields the key
    /// -2076847721 string.
    /// </summary>
    internal static string FormatStylisticSet(StylisticSet value)
    {
        switch (value)
        {
            case StylisticSet.Set01:
            {
                return StringTable2.Lookup(-2076898735);
            }
            case StylisticSet.Set02:
            {
                return StringTable2.Lookup(-2076934533);
            }
            case StylisticSet.Set03:
            {
                return StringTable2.Lookup(-2076955947);
            }
            case StylisticSet.Set04:
            {
                return StringTable2.Lookup(-2076955955);
            }
            case StylisticSet.Set05:
            {
                return StringTable2.Lookup(-2076985968);
            }
            case StylisticSet.Set06:
            {
                return StringTable2.Lookup(-2076779524);
            }
            case StylisticSet.Set07:
            {
                return StringTable2.Lookup(-2076779135);
            }
            case StylisticSet.Set08:
            {
                return StringTable2.Lookup(-2076985976);
            }
            case StylisticSet.Set09:
            {
                return StringTable2.Lookup(-2076985984);
            }
            case StylisticSet.Set10:
            {
                return StringTable2.Lookup(-2076986070);
            }
            case StylisticSet.Set11:
            {
                return StringTable2.Lookup(-2076986024);
            }
            case StylisticSet.Set12:
            {
                return StringTable2.Lookup(-2076986025);
            }
            case StylisticSet.Set13:
            {
                return StringTable2.Lookup(-2076986034);
            }
            case StylisticSet.Set14:
            {
                return StringTable2.Lookup(-2076986043);
            }
            case StylisticSet.Set15:
            {
                return StringTable2.Lookup(-2076985988);
            }
            case StylisticSet.Set16:
            {
                return StringTable2.Lookup(-2076780012);
            }
            case StylisticSet.Set17:
            {
                return StringTable2.Lookup(-2076986005);
            }
            case StylisticSet.Set18:
            {
                return StringTable2.Lookup(-2076986014);
            }
            case StylisticSet.Set19:
            {
                return StringTable2.Lookup(-2076985959);
            }
            case StylisticSet.Set20:
            {
                return StringTable2.Lookup(-2076986079);
            }
            default:
            {
                return StringTable2.Lookup(-2076847721);
            }
        }
    }

    /// <summary>
    /// Five exact comparisons choose a specific type; every other string falls through to Regular.
    /// The Date key is the same one sdtDateStorageFormats uses for code 0.
    /// </summary>
    internal static ZenbeMex.Fields.TextFormFieldType ParseTextFormFieldType(string value)
    {
        if (value == StringTable2.Lookup(-2076985928))
        {
            return ZenbeMex.Fields.TextFormFieldType.Calculated;
        }
        if (value == StringTable2.Lookup(-2076985937))
        {
            return ZenbeMex.Fields.TextFormFieldType.CurrentDate;
        }
        if (value == StringTable2.Lookup(-2076985891))
        {
            return ZenbeMex.Fields.TextFormFieldType.CurrentTime;
        }
        if (value == StringTable2.Lookup(-2076983762))
        {
            return ZenbeMex.Fields.TextFormFieldType.Date;
        }
        if (value == StringTable2.Lookup(-2076985917))
        {
            return ZenbeMex.Fields.TextFormFieldType.Number;
        }
        return ZenbeMex.Fields.TextFormFieldType.Regular;
    }

    /// <summary>
    /// Regular and any value outside the listed members both produce string.Empty. Every
    /// non-Regular member writes the string ParseTextFormFieldType maps back to it.
    /// </summary>
    internal static string FormatTextFormFieldType(ZenbeMex.Fields.TextFormFieldType value)
    {
        switch (value)
        {
            case ZenbeMex.Fields.TextFormFieldType.Calculated:
            {
                return StringTable2.Lookup(-2076985928);
            }
            case ZenbeMex.Fields.TextFormFieldType.CurrentDate:
            {
                return StringTable2.Lookup(-2076985937);
            }
            case ZenbeMex.Fields.TextFormFieldType.CurrentTime:
            {
                return StringTable2.Lookup(-2076985891);
            }
            case ZenbeMex.Fields.TextFormFieldType.Date:
            {
                return StringTable2.Lookup(-2076983762);
            }
            case ZenbeMex.Fields.TextFormFieldType.Number:
            {
                return StringTable2.Lookup(-2076985917);
            }
            case ZenbeMex.Fields.TextFormFieldType.Regular:
            {
                return string.Empty;
            }
            default:
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Passes 0 as the fallback to GetCodeOr. The returned int is cast to the enum without a range
    /// check, so registered codes such as 255 or 65280 come through as those numbers.
    /// </summary>
    internal static ZenbeMex.NumberStyle ParseNumberStyle(string value)
    {
        return (ZenbeMex.NumberStyle)(numberStyles.GetCodeOr(value, 0));
    }

    /// <summary>
    /// Casts the enum to int for the lookup and passes string.Empty as the fallback. Code 40 is one
    /// of the codes with no name.
    /// </summary>
    internal static string FormatNumberStyle(ZenbeMex.NumberStyle value)
    {
        return numberStyles.GetNameOr((int)value, string.Empty);
    }

    internal static ZenbeMex.Fonts.FontFamily ParseFontFamily(string value)
    {
        return (ZenbeMex.Fonts.FontFamily)(fontFamilies.GetCodeOr(value, 0));
    }

    internal static string FormatFontFamily(ZenbeMex.Fonts.FontFamily value)
    {
        return fontFamilies.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 0 as the fallback, the code whose name shares key -2076936680 with several other
    /// tables.
    /// </summary>
    internal static ZenbeMex.LineStyle ParseLineStyle(string value)
    {
        return (ZenbeMex.LineStyle)(lineStyles.GetCodeOr(value, 0));
    }

    /// <summary>
    /// Hairline is answered before the table lookup with the string registered for line style code
    /// 1. The fallback is the code 0 name, which ParseLineStyle maps back to 0, so a value with no
    /// entry round-trips as 0.
    /// </summary>
    internal static string FormatLineStyle(ZenbeMex.LineStyle value)
    {
        if (value == ZenbeMex.LineStyle.Hairline)
        {
            return StringTable2.Lookup(-2076997559);
        }
        return lineStyles.GetNameOr((int)value, StringTable2.Lookup(-2076936680));
    }

    /// <summary>
    /// Uses 1 as the fallback because the table has no code 0.
    /// </summary>
    internal static ZenbeMex.StyleType ParseStyleType(string value)
    {
        return (ZenbeMex.StyleType)(styleTypes.GetCodeOr(value, 1));
    }

    /// <summary>
    /// The fallback is the code 1 name, matching ParseStyleType's default. A value with no entry
    /// therefore formats and re-parses as 1.
    /// </summary>
    internal static string FormatStyleType(ZenbeMex.StyleType value)
    {
        return styleTypes.GetNameOr((int)value, StringTable2.Lookup(-2076890679));
    }

    /// <summary>
    /// isEndnote selects the table, so the same string parses to 1 as a footnote separator but to 4
    /// as an endnote separator. A name found in neither table gives -1.
    /// </summary>
    internal static ZenbeMex.Notes.FootnoteSeparatorType ParseFootnoteSeparatorType(string value, bool isEndnote)
    {
        return (ZenbeMex.Notes.FootnoteSeparatorType)((isEndnote ? endnoteSeparatorTypes : footnoteSeparatorTypes).GetCodeOr(value, -1));
    }

    /// <summary>
    /// The code must belong to the chosen table. For example, footnote code 2 passed with isEndnote
    /// true has no endnote entry and gives string.Empty; only -1 is shared by both tables.
    /// </summary>
    internal static string FormatFootnoteSeparatorType(ZenbeMex.Notes.FootnoteSeparatorType value, bool isEndnote)
    {
        return (isEndnote ? endnoteSeparatorTypes : footnoteSeparatorTypes).GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Covers codes 0 to 2. Any other code gives string.Empty.
    /// </summary>
    internal static string FormatBuildingBlockBehavior(ZenbeMex.BuildingBlocks.BuildingBlockBehavior value)
    {
        return buildingBlockBehaviors.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 0 as the fallback code when the name is not registered.
    /// </summary>
    internal static ZenbeMex.BuildingBlocks.BuildingBlockBehavior ParseBuildingBlockBehavior(string value)
    {
        return (ZenbeMex.BuildingBlocks.BuildingBlockBehavior)(buildingBlockBehaviors.GetCodeOr(value, 0));
    }

    /// <summary>
    /// The fallback is the name registered for code 0, the same code ParseBuildingBlockGallery uses
    /// as its default.
    /// </summary>
    internal static string FormatBuildingBlockGallery(ZenbeMex.BuildingBlocks.BuildingBlockGallery value)
    {
        return buildingBlockGalleries.GetNameOr((int)value, StringTable2.Lookup(-2076984692));
    }

    internal static ZenbeMex.BuildingBlocks.BuildingBlockGallery ParseBuildingBlockGallery(string value)
    {
        return (ZenbeMex.BuildingBlocks.BuildingBlockGallery)(buildingBlockGalleries.GetCodeOr(value, 0));
    }

    /// <summary>
    /// The table covers codes 0 to 6, with string.Empty as the fallback.
    /// </summary>
    internal static string FormatBuildingBlockType(ZenbeMex.BuildingBlocks.BuildingBlockType value)
    {
        return buildingBlockTypes.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 0 as the fallback; code 0 shares its name with line style code 0.
    /// </summary>
    internal static ZenbeMex.BuildingBlocks.BuildingBlockType ParseBuildingBlockType(string value)
    {
        return (ZenbeMex.BuildingBlocks.BuildingBlockType)(buildingBlockTypes.GetCodeOr(value, 0));
    }

    /// <summary>
    /// The table covers codes 0 to 13, with string.Empty as the fallback.
    /// </summary>
    internal static string FormatSdtCalendarType(ZenbeMex.Markup.SdtCalendarType value)
    {
        return sdtCalendarTypes.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Uses code 10 as the fallback rather than 0.
    /// </summary>
    internal static ZenbeMex.Markup.SdtCalendarType ParseSdtCalendarType(string value)
    {
        return (ZenbeMex.Markup.SdtCalendarType)(sdtCalendarTypes.GetCodeOr(value, 10));
    }

    /// <summary>
    /// The table covers codes 0 to 3, with string.Empty as the fallback.
    /// </summary>
    internal static string FormatSdtContentKind(SdtContentKind value)
    {
        return sdtContentKinds.GetNameOr((int)value, string.Empty);
    }

    internal static SdtContentKind ParseSdtContentKind(string value)
    {
        return (SdtContentKind)(sdtContentKinds.GetCodeOr(value, 0));
    }

    /// <summary>
    /// The default is code 1, and FormatSdtDateStorageFormat falls back to that code's name, so the
    /// two agree.
    /// </summary>
    internal static ZenbeMex.Markup.SdtDateStorageFormat ParseSdtDateStorageFormat(string value)
    {
        return (ZenbeMex.Markup.SdtDateStorageFormat)(sdtDateStorageFormats.GetCodeOr(value, 1));
    }

    internal static string FormatSdtDateStorageFormat(ZenbeMex.Markup.SdtDateStorageFormat value)
    {
        return sdtDateStorageFormats.GetNameOr((int)value, StringTable2.Lookup(-2076746696));
    }

    /// <summary>
    /// Passes 0 as the fallback, matching the name FormatSdtAppearance uses as its own fallback.
    /// </summary>
    internal static ZenbeMex.Markup.SdtAppearance ParseSdtAppearance(string value)
    {
        return (ZenbeMex.Markup.SdtAppearance)(sdtAppearances.GetCodeOr(value, 0));
    }

    internal static string FormatSdtAppearance(ZenbeMex.Markup.SdtAppearance value)
    {
        return sdtAppearances.GetNameOr((int)value, StringTable2.Lookup(-2076983717));
    }

    /// <summary>
    /// Code 0 has no entry, so formatting 0 gives string.Empty.
    /// </summary>
    internal static string FormatOfficeMathJustification(ZenbeMex.Math.OfficeMathJustification value)
    {
        return officeMathJustifications.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 1 as the fallback, one of the four registered codes 1 to 4.
    /// </summary>
    internal static ZenbeMex.Math.OfficeMathJustification ParseOfficeMathJustification(string value)
    {
        return (ZenbeMex.Math.OfficeMathJustification)(officeMathJustifications.GetCodeOr(value, 1));
    }

    /// <summary>
    /// Works on MathVariant values through the paragraphAlignments table, covering codes 0 to 5.
    /// </summary>
    internal static string FormatParagraphAlignment(MathVariant value)
    {
        return paragraphAlignments.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 0 as the fallback, the code registered with the key shared with fontFamilies code 1.
    /// </summary>
    internal static MathVariant ParseParagraphAlignment(string value)
    {
        return (MathVariant)(paragraphAlignments.GetCodeOr(value, 0));
    }

    /// <summary>
    /// Works on FontStyle2 values through the sectionStartTypes table, covering codes 0 to 3.
    /// </summary>
    internal static string FormatSectionStartType(FontStyle2 value)
    {
        return sectionStartTypes.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 2 as the fallback when the name is not registered.
    /// </summary>
    internal static FontStyle2 ParseSectionStartType(string value)
    {
        return (FontStyle2)(sectionStartTypes.GetCodeOr(value, 2));
    }

    /// <summary>
    /// Works on VerticalAlignment2 values through the contentControlLocks table, whose two entries
    /// are codes 0 and 1.
    /// </summary>
    internal static string FormatContentControlLock(VerticalAlignment2 value)
    {
        return contentControlLocks.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 1 as the fallback when the name is not registered.
    /// </summary>
    internal static VerticalAlignment2 ParseContentControlLock(string value)
    {
        return (VerticalAlignment2)(contentControlLocks.GetCodeOr(value, 1));
    }

    /// <summary>
    /// The table has two entries, codes 0 and 1. Any other code gives string.Empty.
    /// </summary>
    internal static string FormatFrameWrap(FrameWrap value)
    {
        return frameWraps.GetNameOr((int)value, string.Empty);
    }

    internal static FrameWrap ParseFrameWrap(string value)
    {
        return (FrameWrap)(frameWraps.GetCodeOr(value, 0));
    }

    /// <summary>
    /// Writes Top and Bottom with the two strings registered in contentControlLocks. Any other
    /// value, Center included, writes key -2076873741. With useAlternate true, Bottom writes key
    /// -2076799589 instead, which ParseVerticalPosition still reads as Bottom.
    /// </summary>
    internal static string FormatVerticalPosition(MathSymbolSpec value, bool useAlternate)
    {
        switch (value)
        {
            case MathSymbolSpec.Top:
            {
                return StringTable2.Lookup(-2076939414);
            }
            case MathSymbolSpec.Bottom:
            {
                if (!useAlternate)
                {
                    return StringTable2.Lookup(-2076983639);
                }
                return StringTable2.Lookup(-2076799589);
            }
            default:
            {
                return StringTable2.Lookup(-2076873741);
            }
        }
    }

    /// <summary>
    /// The alternate Bottom string is checked before the standard one and is the only case that
    /// calls MarkLegacyValue. A null state is allowed and simply skips that call. For example,
    /// Bottom formatted with useAlternate true parses back to Bottom and marks the state.
    /// </summary>
    internal static MathSymbolSpec ParseVerticalPosition(string value, ParseState3 state)
    {
        if (value == StringTable2.Lookup(-2076939414))
        {
            return MathSymbolSpec.Top;
        }
        if (value == StringTable2.Lookup(-2076799589))
        {
            if (state != null)
            {
                state.MarkLegacyValue();
            }
            return MathSymbolSpec.Bottom;
        }
        if (value == StringTable2.Lookup(-2076983639))
        {
            return MathSymbolSpec.Bottom;
        }
        // The explicit center match and the final return give the same result, so any unmatched
        // string, null included, reads as Center.
        if (value == StringTable2.Lookup(-2076873741))
        {
            return MathSymbolSpec.Center;
        }
        return MathSymbolSpec.Center;
    }

    /// <summary>
    /// The table has the same two entries as contentControlLocks, with string.Empty as the
    /// fallback.
    /// </summary>
    internal static string FormatDocumentViewType(DocumentViewType value)
    {
        return documentViewTypes.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 1 as the fallback, the same default as ParseContentControlLock.
    /// </summary>
    internal static DocumentViewType ParseDocumentViewType(string value)
    {
        return (DocumentViewType)(documentViewTypes.GetCodeOr(value, 1));
    }

    /// <summary>
    /// Works on BarStyle values through the textDirections table, covering codes 0 to 3.
    /// </summary>
    internal static string FormatTextDirection(BarStyle value)
    {
        return textDirections.GetNameOr((int)value, string.Empty);
    }

    internal static BarStyle ParseTextDirection(string value)
    {
        return (BarStyle)(textDirections.GetCodeOr(value, 0));
    }

    /// <summary>
    /// Works on ScriptLayoutKind values through the numeralForms table, whose two entries are codes
    /// 0 and 1.
    /// </summary>
    internal static string FormatNumeralForm(ScriptLayoutKind value)
    {
        return numeralForms.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 1 as the fallback when the name is not registered.
    /// </summary>
    internal static ScriptLayoutKind ParseNumeralForm(string value)
    {
        return (ScriptLayoutKind)(numeralForms.GetCodeOr(value, 1));
    }

    internal static string FormatPageNumberFormat(PageNumberFormat value)
    {
        return pageNumberFormats.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 0 as the fallback, the code registered here for key -2076939395;
    /// officeMathJustifications registers that key as 3.
    /// </summary>
    internal static PageNumberFormat ParsePageNumberFormat(string value)
    {
        return (PageNumberFormat)(pageNumberFormats.GetCodeOr(value, 0));
    }

    /// <summary>
    /// Works on TabLeaderKind values through the verticalAlignments table, covering codes 0 to 4.
    /// </summary>
    internal static string FormatVerticalAlignment(TabLeaderKind value)
    {
        return verticalAlignments.GetNameOr((int)value, string.Empty);
    }

    /// <summary>
    /// Passes 3 as the fallback, the code whose name shares key -2076936680 with line style code 0.
    /// </summary>
    internal static TabLeaderKind ParseVerticalAlignment(string value)
    {
        return (TabLeaderKind)(verticalAlignments.GetCodeOr(value, 3));
    }

    /// <summary>
    /// The table has two entries, codes 0 and 1, with string.Empty as the fallback.
    /// </summary>
    internal static string FormatTableStyleOption(TableStyleOption value)
    {
        return tableStyleOptions.GetNameOr((int)value, string.Empty);
    }

    internal static TableStyleOption ParseTableStyleOption(string value)
    {
        return (TableStyleOption)(tableStyleOptions.GetCodeOr(value, 0));
    }

    /// <summary>
    /// The fallback is the code 0 name, matching ParseRevisionView's default, so a value with no
    /// entry round-trips as 0.
    /// </summary>
    internal static string FormatRevisionView(RevisionView value)
    {
        return revisionViews.GetNameOr((int)value, StringTable2.Lookup(-2076939626));
    }

    internal static RevisionView ParseRevisionView(string value)
    {
        return (RevisionView)(revisionViews.GetCodeOr(value, 0));
    }

    /// <summary>
    /// Passes 0 as the fallback; code 0 and code 1 are the only entries.
    /// </summary>
    internal static ZenbeMex.WebExtensions.TaskPaneDockState ParseTaskPaneDockState(string value)
    {
        return (ZenbeMex.WebExtensions.TaskPaneDockState)(taskPaneDockStates.GetCodeOr(value, 0));
    }

    /// <summary>
    /// The fallback is the code 0 name, so a value with no entry formats and re-parses as 0.
    /// </summary>
    internal static string FormatTaskPaneDockState(ZenbeMex.WebExtensions.TaskPaneDockState value)
    {
        return taskPaneDockStates.GetNameOr((int)value, StringTable2.Lookup(-2076799633));
    }

    /// <summary>
    /// Passes 0 as the fallback, whose key (-2076987026) is also the format fallback below.
    /// </summary>
    internal static ZenbeMex.WebExtensions.WebExtensionStoreType ParseWebExtensionStoreType(string value)
    {
        return (ZenbeMex.WebExtensions.WebExtensionStoreType)(webExtensionStoreTypes.GetCodeOr(value, 0));
    }

    internal static string FormatWebExtensionStoreType(ZenbeMex.WebExtensions.WebExtensionStoreType value)
    {
        // A value with no entry writes the code 0 name, which ParseWebExtensionStoreType reads
        // back as 0.
        return webExtensionStoreTypes.GetNameOr((int)value, StringTable2.Lookup(-2076987026));
    }

    internal static ZenbeMex.WebExtensions.WebExtensionBindingType ParseWebExtensionBindingType(string value)
    {
        // Passes 0 as the fallback; the table holds codes 0, 1 and 2.
        return (ZenbeMex.WebExtensions.WebExtensionBindingType)(webExtensionBindingTypes.GetCodeOr(value, 0));
    }

    internal static string FormatWebExtensionBindingType(ZenbeMex.WebExtensions.WebExtensionBindingType value)
    {
        // A value with no entry writes the code 0 name, which ParseWebExtensionBindingType maps
        // back to 0.
        return webExtensionBindingTypes.GetNameOr((int)value, StringTable2.Lookup(-2076720600));
    }
}
