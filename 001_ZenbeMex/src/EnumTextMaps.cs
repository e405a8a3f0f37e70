/// <summary>
/// Converts enum values to text and back, mostly through static SymbolTable instances that the
/// static constructor fills once with pairs of a text and an integer id. Each table-backed ParseX
/// method looks a text up with GetIdOrDefault and casts the id to the target enum. The matching
/// FormatX method looks the enum's integer value up in the same table with GetNameOrDefault. Figure
/// style, number spacing, symbol set, text form field type, vertical alignment, content categories
/// and NormalizeKeyword use hand-written comparisons instead. Every text comes from a
/// StringTable.cgza call by numeric id, so two places passing the same id use the same text.
/// </summary>
internal sealed class EnumTextMaps
{
	/// <summary>
	/// Ids are not registered in ascending order, and they include 255 and 65280 as well as 0 to
	/// 59. Id 40 is never registered.
	/// </summary>
	private static readonly SymbolTable numberStyles;

	/// <summary>
	/// Holds ids 0 to 5. The texts for ids 0 and 4 are the same texts that extentUnits registers
	/// for ids 0 and 1.
	/// </summary>
	private static readonly SymbolTable fontFamilies;

	/// <summary>
	/// Registers ids 0 to 3, 6 to 27 and 64 to 235. Ids 4, 5 and 28 to 63 have no entry, so
	/// formatting them falls to the default that FormatLineStyle passes.
	/// </summary>
	private static readonly SymbolTable lineStyles;

	/// <summary>
	/// Holds ids 1 to 4 and has no id 0.
	/// </summary>
	private static readonly SymbolTable styleTypes;

	/// <summary>
	/// Uses the same four text ids as endnoteSeparators, but maps them to -1, 0, 1 and 2 instead of
	/// -1, 3, 4 and 5.
	/// </summary>
	private static readonly SymbolTable footnoteSeparators;

	private static readonly SymbolTable endnoteSeparators;

	private static readonly SymbolTable buildingBlockBehaviors;

	/// <summary>
	/// Holds ids 0 to 37 with no gaps. Id 24 reuses the text that figure style and number spacing
	/// use for their Default value.
	/// </summary>
	private static readonly SymbolTable buildingBlockGalleries;

	private static readonly SymbolTable buildingBlockTypes;

	/// <summary>
	/// Holds ids 0 to 13. Id 10 uses the same text that lineStyles registers for 0.
	/// </summary>
	private static readonly SymbolTable calendarTypes;

	private static readonly SymbolTable lockModes;

	private static readonly SymbolTable dateStorageFormats;

	private static readonly SymbolTable sdtAppearances;

	/// <summary>
	/// Holds ids 1 to 4. Three of its texts are also keys in shadingKinds and dockStates, each
	/// under different ids.
	/// </summary>
	private static readonly SymbolTable mathJustifications;

	private static readonly SymbolTable extentUnits;

	private static readonly SymbolTable tableStyleKinds;

	/// <summary>
	/// Holds exactly the same two text-and-id pairs as paragraphModes. FormatVerticalAlignment also
	/// returns these two texts for Top and Bottom.
	/// </summary>
	private static readonly SymbolTable chartKinds;

	private static readonly SymbolTable alignmentSides;

	private static readonly SymbolTable paragraphModes;

	private static readonly SymbolTable readingDirections;

	private static readonly SymbolTable borderKinds;

	private static readonly SymbolTable shadingKinds;

	private static readonly SymbolTable drawingKinds;

	private static readonly SymbolTable tabLeaders;

	private static readonly SymbolTable componentKinds;

	private static readonly SymbolTable dockStates;

	/// <summary>
	/// Holds ids 0 to 6, added out of order.
	/// </summary>
	private static readonly SymbolTable storeTypes;

	private static readonly SymbolTable bindingTypes;

	/// <summary>
	/// The runtime runs this once, before the first access to any member. Every Parse and Format
	/// call therefore sees fully filled tables, and no other method here adds entries later.
	/// </summary>
	static EnumTextMaps()
	{
		// All tables are created before any Add call. That lets the fill order below differ from
		// the creation order, with lineStyles filled before numberStyles.
		numberStyles = new SymbolTable();
		fontFamilies = new SymbolTable();
		lineStyles = new SymbolTable();
		styleTypes = new SymbolTable();
		footnoteSeparators = new SymbolTable();
		endnoteSeparators = new SymbolTable();
		buildingBlockBehaviors = new SymbolTable();
		buildingBlockGalleries = new SymbolTable();
		buildingBlockTypes = new SymbolTable();
		calendarTypes = new SymbolTable();
		lockModes = new SymbolTable();
		dateStorageFormats = new SymbolTable();
		sdtAppearances = new SymbolTable();
		mathJustifications = new SymbolTable();
		extentUnits = new SymbolTable();
		tableStyleKinds = new SymbolTable();
		chartKinds = new SymbolTable();
		alignmentSides = new SymbolTable();
		paragraphModes = new SymbolTable();
		readingDirections = new SymbolTable();
		borderKinds = new SymbolTable();
		shadingKinds = new SymbolTable();
		drawingKinds = new SymbolTable();
		tabLeaders = new SymbolTable();
		componentKinds = new SymbolTable();
		dockStates = new SymbolTable();
		storeTypes = new SymbolTable();
		bindingTypes = new SymbolTable();
		// This text id is reused across tables under different ids: 0 here, 255 in numberStyles, 0
		// in buildingBlockTypes, 10 in calendarTypes and 3 in tabLeaders.
		lineStyles.Add(StringTable.cgza(1247103498), 0);
		lineStyles.Add(StringTable.cgza(1246932860), 1);
		lineStyles.Add(StringTable.cgza(1246932847), 2);
		lineStyles.Add(StringTable.cgza(1247136140), 3);
		lineStyles.Add(StringTable.cgza(1247256946), 6);
		lineStyles.Add(StringTable.cgza(1246932827), 7);
		lineStyles.Add(StringTable.cgza(1247256864), 8);
		lineStyles.Add(StringTable.cgza(1247256839), 9);
		lineStyles.Add(StringTable.cgza(1246932822), 10);
		lineStyles.Add(StringTable.cgza(1246932801), 11);
		lineStyles.Add(StringTable.cgza(1246932777), 12);
		lineStyles.Add(StringTable.cgza(1246932753), 13);
		lineStyles.Add(StringTable.cgza(1246932733), 14);
		lineStyles.Add(StringTable.cgza(1246932708), 15);
		lineStyles.Add(StringTable.cgza(1246932675), 16);
		lineStyles.Add(StringTable.cgza(1246932654), 17);
		lineStyles.Add(StringTable.cgza(1246932630), 18);
		lineStyles.Add(StringTable.cgza(1246932606), 19);
		lineStyles.Add(StringTable.cgza(1247261319), 20);
		lineStyles.Add(StringTable.cgza(1247262854), 21);
		lineStyles.Add(StringTable.cgza(1246932570), 22);
		lineStyles.Add(StringTable.cgza(1246932559), 23);
		lineStyles.Add(StringTable.cgza(1246932530), 24);
		lineStyles.Add(StringTable.cgza(1246932519), 25);
		lineStyles.Add(StringTable.cgza(1246932491), 26);
		lineStyles.Add(StringTable.cgza(1246932486), 27);
		// The ids jump here from 27 to 64.
		lineStyles.Add(StringTable.cgza(1246932466), 64);
		lineStyles.Add(StringTable.cgza(1246932461), 65);
		lineStyles.Add(StringTable.cgza(1246932432), 66);
		lineStyles.Add(StringTable.cgza(1246932421), 67);
		lineStyles.Add(StringTable.cgza(1246932404), 68);
		lineStyles.Add(StringTable.cgza(1246932382), 69);
		lineStyles.Add(StringTable.cgza(1246932353), 70);
		lineStyles.Add(StringTable.cgza(1246932330), 71);
		lineStyles.Add(StringTable.cgza(1246932317), 72);
		lineStyles.Add(StringTable.cgza(1246932293), 73);
		lineStyles.Add(StringTable.cgza(1246932264), 74);
		lineStyles.Add(StringTable.cgza(1246932241), 75);
		lineStyles.Add(StringTable.cgza(1246932228), 76);
		lineStyles.Add(StringTable.cgza(1246932204), 77);
		lineStyles.Add(StringTable.cgza(1246932182), 78);
		lineStyles.Add(StringTable.cgza(1246932159), 79);
		lineStyles.Add(StringTable.cgza(1246932128), 80);
		lineStyles.Add(StringTable.cgza(1246932125), 81);
		lineStyles.Add(StringTable.cgza(1246932105), 82);
		lineStyles.Add(StringTable.cgza(1246932095), 83);
		lineStyles.Add(StringTable.cgza(1246932074), 84);
		lineStyles.Add(StringTable.cgza(1246932058), 85);
		lineStyles.Add(StringTable.cgza(1246932042), 86);
		lineStyles.Add(StringTable.cgza(1246932029), 87);
		lineStyles.Add(StringTable.cgza(1246932005), 88);
		lineStyles.Add(StringTable.cgza(1246931989), 89);
		lineStyles.Add(StringTable.cgza(1246929919), 90);
		lineStyles.Add(StringTable.cgza(1246929889), 91);
		lineStyles.Add(StringTable.cgza(1246929867), 92);
		lineStyles.Add(StringTable.cgza(1246929851), 93);
		lineStyles.Add(StringTable.cgza(1246929839), 94);
		lineStyles.Add(StringTable.cgza(1246929820), 95);
		lineStyles.Add(StringTable.cgza(1246929796), 96);
		lineStyles.Add(StringTable.cgza(1246929768), 97);
		lineStyles.Add(StringTable.cgza(1246929755), 98);
		lineStyles.Add(StringTable.cgza(1246929749), 99);
		lineStyles.Add(StringTable.cgza(1246929734), 100);
		lineStyles.Add(StringTable.cgza(1246929706), 101);
		lineStyles.Add(StringTable.cgza(1246929692), 102);
		lineStyles.Add(StringTable.cgza(1246929668), 103);
		lineStyles.Add(StringTable.cgza(1246929640), 104);
		lineStyles.Add(StringTable.cgza(1246929618), 105);
		lineStyles.Add(StringTable.cgza(1246929593), 106);
		lineStyles.Add(StringTable.cgza(1246929570), 107);
		lineStyles.Add(StringTable.cgza(1246929554), 108);
		lineStyles.Add(StringTable.cgza(1246929529), 109);
		lineStyles.Add(StringTable.cgza(1246929517), 110);
		lineStyles.Add(StringTable.cgza(1246929494), 111);
		lineStyles.Add(StringTable.cgza(1246929471), 112);
		lineStyles.Add(StringTable.cgza(1246929453), 113);
		lineStyles.Add(StringTable.cgza(1246929435), 114);
		lineStyles.Add(StringTable.cgza(1246929428), 115);
		lineStyles.Add(StringTable.cgza(1246929400), 116);
		lineStyles.Add(StringTable.cgza(1246929391), 117);
		lineStyles.Add(StringTable.cgza(1246929372), 118);
		lineStyles.Add(StringTable.cgza(1246929358), 119);
		lineStyles.Add(StringTable.cgza(1246929329), 120);
		lineStyles.Add(StringTable.cgza(1246929324), 121);
		lineStyles.Add(StringTable.cgza(1246929311), 122);
		lineStyles.Add(StringTable.cgza(1246929287), 123);
		lineStyles.Add(StringTable.cgza(1246929263), 124);
		lineStyles.Add(StringTable.cgza(1246929247), 125);
		lineStyles.Add(StringTable.cgza(1246929236), 126);
		lineStyles.Add(StringTable.cgza(1246929217), 127);
		lineStyles.Add(StringTable.cgza(1246929206), 128);
		lineStyles.Add(StringTable.cgza(1246929182), 129);
		lineStyles.Add(StringTable.cgza(1246929153), 130);
		lineStyles.Add(StringTable.cgza(1246929140), 131);
		lineStyles.Add(StringTable.cgza(1246929119), 132);
		lineStyles.Add(StringTable.cgza(1246929100), 133);
		lineStyles.Add(StringTable.cgza(1246929079), 134);
		lineStyles.Add(StringTable.cgza(1246929060), 135);
		lineStyles.Add(StringTable.cgza(1246929032), 136);
		lineStyles.Add(StringTable.cgza(1246929022), 137);
		lineStyles.Add(StringTable.cgza(1246929003), 138);
		lineStyles.Add(StringTable.cgza(1247209041), 139);
		lineStyles.Add(StringTable.cgza(1246928990), 140);
		lineStyles.Add(StringTable.cgza(1246928974), 141);
		lineStyles.Add(StringTable.cgza(1246928958), 142);
		lineStyles.Add(StringTable.cgza(1246928931), 143);
		lineStyles.Add(StringTable.cgza(1246928915), 144);
		lineStyles.Add(StringTable.cgza(1246928910), 145);
		lineStyles.Add(StringTable.cgza(1246930930), 146);
		lineStyles.Add(StringTable.cgza(1246930926), 147);
		lineStyles.Add(StringTable.cgza(1246930909), 148);
		lineStyles.Add(StringTable.cgza(1246930894), 149);
		lineStyles.Add(StringTable.cgza(1246930866), 150);
		lineStyles.Add(StringTable.cgza(1246930850), 151);
		lineStyles.Add(StringTable.cgza(1246930833), 152);
		lineStyles.Add(StringTable.cgza(1246930816), 153);
		lineStyles.Add(StringTable.cgza(1246930802), 154);
		lineStyles.Add(StringTable.cgza(1246930786), 155);
		lineStyles.Add(StringTable.cgza(1246930775), 156);
		lineStyles.Add(StringTable.cgza(1246930753), 157);
		lineStyles.Add(StringTable.cgza(1246930740), 158);
		lineStyles.Add(StringTable.cgza(1246930720), 159);
		lineStyles.Add(StringTable.cgza(1246930707), 160);
		lineStyles.Add(StringTable.cgza(1246930690), 161);
		lineStyles.Add(StringTable.cgza(1246930674), 162);
		lineStyles.Add(StringTable.cgza(1246930670), 163);
		lineStyles.Add(StringTable.cgza(1246930655), 164);
		lineStyles.Add(StringTable.cgza(1246930638), 165);
		lineStyles.Add(StringTable.cgza(1246930621), 166);
		lineStyles.Add(StringTable.cgza(1246930604), 167);
		lineStyles.Add(StringTable.cgza(1246930590), 168);
		lineStyles.Add(StringTable.cgza(1246930573), 169);
		lineStyles.Add(StringTable.cgza(1246930556), 170);
		lineStyles.Add(StringTable.cgza(1246930542), 171);
		lineStyles.Add(StringTable.cgza(1246930521), 172);
		lineStyles.Add(StringTable.cgza(1246930510), 173);
		lineStyles.Add(StringTable.cgza(1246930493), 174);
		lineStyles.Add(StringTable.cgza(1246930467), 175);
		lineStyles.Add(StringTable.cgza(1246930448), 176);
		// Ids are not always added in ascending order: 178 is added before 177.
		lineStyles.Add(StringTable.cgza(1246930433), 178);
		lineStyles.Add(StringTable.cgza(1246930422), 177);
		lineStyles.Add(StringTable.cgza(1246930395), 179);
		lineStyles.Add(StringTable.cgza(1246930388), 180);
		lineStyles.Add(StringTable.cgza(1246930360), 181);
		lineStyles.Add(StringTable.cgza(1246930344), 182);
		lineStyles.Add(StringTable.cgza(1246930340), 183);
		lineStyles.Add(StringTable.cgza(1246930327), 184);
		lineStyles.Add(StringTable.cgza(1246930304), 185);
		lineStyles.Add(StringTable.cgza(1246930293), 186);
		lineStyles.Add(StringTable.cgza(1246930277), 187);
		lineStyles.Add(StringTable.cgza(1246930263), 188);
		lineStyles.Add(StringTable.cgza(1246930233), 189);
		lineStyles.Add(StringTable.cgza(1246930223), 190);
		lineStyles.Add(StringTable.cgza(1246930193), 191);
		lineStyles.Add(StringTable.cgza(1246930177), 192);
		lineStyles.Add(StringTable.cgza(1246930164), 193);
		lineStyles.Add(StringTable.cgza(1246930139), 194);
		lineStyles.Add(StringTable.cgza(1246930132), 195);
		lineStyles.Add(StringTable.cgza(1246930116), 196);
		lineStyles.Add(StringTable.cgza(1246930096), 197);
		lineStyles.Add(StringTable.cgza(1246930081), 198);
		lineStyles.Add(StringTable.cgza(1246930067), 199);
		lineStyles.Add(StringTable.cgza(1246930050), 200);
		lineStyles.Add(StringTable.cgza(1247261435), 201);
		lineStyles.Add(StringTable.cgza(1246930038), 202);
		lineStyles.Add(StringTable.cgza(1246930022), 203);
		lineStyles.Add(StringTable.cgza(1246930006), 204);
		lineStyles.Add(StringTable.cgza(1246929977), 205);
		lineStyles.Add(StringTable.cgza(1246929973), 206);
		lineStyles.Add(StringTable.cgza(1246929945), 207);
		lineStyles.Add(StringTable.cgza(1246929929), 208);
		lineStyles.Add(StringTable.cgza(1246927867), 209);
		lineStyles.Add(StringTable.cgza(1246927861), 210);
		lineStyles.Add(StringTable.cgza(1246927847), 211);
		lineStyles.Add(StringTable.cgza(1246927825), 212);
		lineStyles.Add(StringTable.cgza(1246927811), 213);
		lineStyles.Add(StringTable.cgza(1246927805), 214);
		lineStyles.Add(StringTable.cgza(1246927777), 215);
		lineStyles.Add(StringTable.cgza(1247121814), 216);
		lineStyles.Add(StringTable.cgza(1246927765), 217);
		lineStyles.Add(StringTable.cgza(1246927750), 218);
		lineStyles.Add(StringTable.cgza(1246927722), 219);
		lineStyles.Add(StringTable.cgza(1246927711), 220);
		lineStyles.Add(StringTable.cgza(1246927683), 221);
		lineStyles.Add(StringTable.cgza(1246927671), 222);
		lineStyles.Add(StringTable.cgza(1246927652), 223);
		lineStyles.Add(StringTable.cgza(1246927637), 224);
		lineStyles.Add(StringTable.cgza(1246927620), 225);
		lineStyles.Add(StringTable.cgza(1247258112), 226);
		lineStyles.Add(StringTable.cgza(1246927592), 227);
		lineStyles.Add(StringTable.cgza(1246927581), 228);
		lineStyles.Add(StringTable.cgza(1246927560), 229);
		lineStyles.Add(StringTable.cgza(1246927544), 230);
		lineStyles.Add(StringTable.cgza(1246927528), 231);
		lineStyles.Add(StringTable.cgza(1246927506), 232);
		lineStyles.Add(StringTable.cgza(1246927492), 233);
		lineStyles.Add(StringTable.cgza(1246927478), 234);
		lineStyles.Add(StringTable.cgza(1246927456), 235);
		// Number styles start here. Their ids mostly follow the order of the Add calls, apart from
		// the run added after 59.
		numberStyles.Add(StringTable.cgza(1247136160), 0);
		numberStyles.Add(StringTable.cgza(1246927443), 1);
		numberStyles.Add(StringTable.cgza(1246927426), 2);
		numberStyles.Add(StringTable.cgza(1246927409), 3);
		numberStyles.Add(StringTable.cgza(1246927399), 4);
		numberStyles.Add(StringTable.cgza(1247186259), 5);
		numberStyles.Add(StringTable.cgza(1246927381), 6);
		numberStyles.Add(StringTable.cgza(1247186253), 7);
		numberStyles.Add(StringTable.cgza(1247186220), 8);
		numberStyles.Add(StringTable.cgza(1246927354), 9);
		numberStyles.Add(StringTable.cgza(1246927348), 10);
		numberStyles.Add(StringTable.cgza(1246927325), 11);
		numberStyles.Add(StringTable.cgza(1246927302), 12);
		numberStyles.Add(StringTable.cgza(1246927282), 13);
		numberStyles.Add(StringTable.cgza(1246927278), 14);
		numberStyles.Add(StringTable.cgza(1246927255), 15);
		numberStyles.Add(StringTable.cgza(1246927224), 16);
		numberStyles.Add(StringTable.cgza(1246927212), 17);
		numberStyles.Add(StringTable.cgza(1246927171), 18);
		numberStyles.Add(StringTable.cgza(1246927151), 19);
		numberStyles.Add(StringTable.cgza(1246927127), 20);
		numberStyles.Add(StringTable.cgza(1246927098), 21);
		numberStyles.Add(StringTable.cgza(1246927085), 22);
		numberStyles.Add(StringTable.cgza(1247021692), 23);
		numberStyles.Add(StringTable.cgza(1246927059), 24);
		numberStyles.Add(StringTable.cgza(1246927054), 25);
		numberStyles.Add(StringTable.cgza(1246927032), 26);
		numberStyles.Add(StringTable.cgza(1246927002), 27);
		numberStyles.Add(StringTable.cgza(1246926983), 28);
		numberStyles.Add(StringTable.cgza(1246926948), 29);
		numberStyles.Add(StringTable.cgza(1246926918), 30);
		numberStyles.Add(StringTable.cgza(1246926883), 31);
		numberStyles.Add(StringTable.cgza(1246926869), 32);
		numberStyles.Add(StringTable.cgza(1246928884), 33);
		numberStyles.Add(StringTable.cgza(1246928860), 34);
		numberStyles.Add(StringTable.cgza(1246928828), 35);
		numberStyles.Add(StringTable.cgza(1246928796), 36);
		numberStyles.Add(StringTable.cgza(1246928773), 37);
		numberStyles.Add(StringTable.cgza(1246928751), 38);
		numberStyles.Add(StringTable.cgza(1246928714), 39);
		numberStyles.Add(StringTable.cgza(1246928692), 41);
		numberStyles.Add(StringTable.cgza(1246928664), 42);
		numberStyles.Add(StringTable.cgza(1246928643), 43);
		numberStyles.Add(StringTable.cgza(1246928625), 44);
		numberStyles.Add(StringTable.cgza(1246928612), 56);
		numberStyles.Add(StringTable.cgza(1246928579), 58);
		numberStyles.Add(StringTable.cgza(1246928560), 59);
		// Uses the same text as lineStyles id 0, but registers it under 255.
		numberStyles.Add(StringTable.cgza(1247103498), 255);
		// From here, ids 57 and 45 to 55 are added out of numeric order after the 255 entry.
		numberStyles.Add(StringTable.cgza(1246928549), 57);
		numberStyles.Add(StringTable.cgza(1246928522), 45);
		numberStyles.Add(StringTable.cgza(1246928516), 47);
		numberStyles.Add(StringTable.cgza(1246928502), 46);
		numberStyles.Add(StringTable.cgza(1246928484), 48);
		numberStyles.Add(StringTable.cgza(1246928458), 49);
		numberStyles.Add(StringTable.cgza(1246928440), 50);
		numberStyles.Add(StringTable.cgza(1246928418), 51);
		numberStyles.Add(StringTable.cgza(1246928407), 52);
		numberStyles.Add(StringTable.cgza(1246928379), 53);
		numberStyles.Add(StringTable.cgza(1246928361), 54);
		numberStyles.Add(StringTable.cgza(1246928351), 55);
		// Shares its text with lineStyles id 235, under the much larger id 65280.
		numberStyles.Add(StringTable.cgza(1246927456), 65280);
		// Has no id 0. ParseStyleType and FormatStyleType both default to id 1, the first entry
		// here.
		styleTypes.Add(StringTable.cgza(1247021708), 1);
		styleTypes.Add(StringTable.cgza(1247259783), 2);
		styleTypes.Add(StringTable.cgza(1247037764), 3);
		styleTypes.Add(StringTable.cgza(1246928332), 4);
		// Font family ids are added in the order 0, 5, 3, 1, 4, 2.
		fontFamilies.Add(StringTable.cgza(1247159308), 0);
		fontFamilies.Add(StringTable.cgza(1246928316), 5);
		fontFamilies.Add(StringTable.cgza(1246928291), 3);
		fontFamilies.Add(StringTable.cgza(1247186279), 1);
		fontFamilies.Add(StringTable.cgza(1246928286), 4);
		fontFamilies.Add(StringTable.cgza(1246928265), 2);
		// The first text maps to -1 in both separator tables. The other three texts map to 0 to 2
		// here.
		footnoteSeparators.Add(StringTable.cgza(1247208837), -1);
		footnoteSeparators.Add(StringTable.cgza(1246928261), 0);
		footnoteSeparators.Add(StringTable.cgza(1246928245), 1);
		footnoteSeparators.Add(StringTable.cgza(1246928209), 2);
		// The same four texts as above, with the last three shifted to 3 to 5. For example, the
		// text at 1246928245 gives 1 for footnotes and 4 for endnotes.
		endnoteSeparators.Add(StringTable.cgza(1247208837), -1);
		endnoteSeparators.Add(StringTable.cgza(1246928261), 3);
		endnoteSeparators.Add(StringTable.cgza(1246928245), 4);
		endnoteSeparators.Add(StringTable.cgza(1246928209), 5);
		buildingBlockBehaviors.Add(StringTable.cgza(1247103946), 0);
		buildingBlockBehaviors.Add(StringTable.cgza(1247024177), 1);
		buildingBlockBehaviors.Add(StringTable.cgza(1246928184), 2);
		buildingBlockGalleries.Add(StringTable.cgza(1246928183), 0);
		buildingBlockGalleries.Add(StringTable.cgza(1246928173), 1);
		buildingBlockGalleries.Add(StringTable.cgza(1246928159), 2);
		buildingBlockGalleries.Add(StringTable.cgza(1246928149), 3);
		buildingBlockGalleries.Add(StringTable.cgza(1246928135), 4);
		buildingBlockGalleries.Add(StringTable.cgza(1246928117), 5);
		buildingBlockGalleries.Add(StringTable.cgza(1246928103), 6);
		buildingBlockGalleries.Add(StringTable.cgza(1246928085), 7);
		buildingBlockGalleries.Add(StringTable.cgza(1246928064), 8);
		buildingBlockGalleries.Add(StringTable.cgza(1246928049), 9);
		buildingBlockGalleries.Add(StringTable.cgza(1246928034), 10);
		buildingBlockGalleries.Add(StringTable.cgza(1246928028), 11);
		buildingBlockGalleries.Add(StringTable.cgza(1246928014), 12);
		buildingBlockGalleries.Add(StringTable.cgza(1246927992), 13);
		buildingBlockGalleries.Add(StringTable.cgza(1246927978), 14);
		buildingBlockGalleries.Add(StringTable.cgza(1246927972), 15);
		buildingBlockGalleries.Add(StringTable.cgza(1246927956), 16);
		buildingBlockGalleries.Add(StringTable.cgza(1246927931), 17);
		buildingBlockGalleries.Add(StringTable.cgza(1246927916), 18);
		buildingBlockGalleries.Add(StringTable.cgza(1246927891), 19);
		buildingBlockGalleries.Add(StringTable.cgza(1246927878), 20);
		buildingBlockGalleries.Add(StringTable.cgza(1246925806), 21);
		buildingBlockGalleries.Add(StringTable.cgza(1246925791), 22);
		buildingBlockGalleries.Add(StringTable.cgza(1246925774), 23);
		buildingBlockGalleries.Add(StringTable.cgza(1246931041), 24);
		buildingBlockGalleries.Add(StringTable.cgza(1246925745), 25);
		buildingBlockGalleries.Add(StringTable.cgza(1246925730), 26);
		buildingBlockGalleries.Add(StringTable.cgza(1246925721), 27);
		buildingBlockGalleries.Add(StringTable.cgza(1246925718), 28);
		buildingBlockGalleries.Add(StringTable.cgza(1246925699), 29);
		buildingBlockGalleries.Add(StringTable.cgza(1246925695), 30);
		buildingBlockGalleries.Add(StringTable.cgza(1246925674), 31);
		buildingBlockGalleries.Add(StringTable.cgza(1246925663), 32);
		buildingBlockGalleries.Add(StringTable.cgza(1246925642), 33);
		buildingBlockGalleries.Add(StringTable.cgza(1246925624), 34);
		buildingBlockGalleries.Add(StringTable.cgza(1246925612), 35);
		buildingBlockGalleries.Add(StringTable.cgza(1246925593), 36);
		buildingBlockGalleries.Add(StringTable.cgza(1246925588), 37);
		// Id 0 is added after ids 1 to 3 and uses the lineStyles id-0 text. Id 4 uses the same
		// text as the -1 separator entries.
		buildingBlockTypes.Add(StringTable.cgza(1246925563), 1);
		buildingBlockTypes.Add(StringTable.cgza(1246925557), 2);
		buildingBlockTypes.Add(StringTable.cgza(1246925542), 3);
		buildingBlockTypes.Add(StringTable.cgza(1247103498), 0);
		buildingBlockTypes.Add(StringTable.cgza(1247208837), 4);
		buildingBlockTypes.Add(StringTable.cgza(1246925520), 5);
		buildingBlockTypes.Add(StringTable.cgza(1246925506), 6);
		calendarTypes.Add(StringTable.cgza(1246925500), 0);
		calendarTypes.Add(StringTable.cgza(1246925484), 1);
		calendarTypes.Add(StringTable.cgza(1246925462), 2);
		calendarTypes.Add(StringTable.cgza(1246925438), 3);
		calendarTypes.Add(StringTable.cgza(1246925420), 4);
		calendarTypes.Add(StringTable.cgza(1246925385), 5);
		calendarTypes.Add(StringTable.cgza(1246925367), 6);
		calendarTypes.Add(StringTable.cgza(1246925346), 7);
		calendarTypes.Add(StringTable.cgza(1246925342), 8);
		calendarTypes.Add(StringTable.cgza(1246925322), 9);
		// Id 10 reuses the lineStyles id-0 text. ParseSdtCalendarType passes 10 as its default.
		calendarTypes.Add(StringTable.cgza(1247103498), 10);
		calendarTypes.Add(StringTable.cgza(1246925318), 11);
		calendarTypes.Add(StringTable.cgza(1246925299), 12);
		calendarTypes.Add(StringTable.cgza(1246925294), 13);
		lockModes.Add(StringTable.cgza(1246925275), 1);
		lockModes.Add(StringTable.cgza(1246925263), 2);
		lockModes.Add(StringTable.cgza(1246925232), 3);
		// Id 0 is added last, after ids 1 to 3.
		lockModes.Add(StringTable.cgza(1246925216), 0);
		dateStorageFormats.Add(StringTable.cgza(1246925201), 0);
		// This text id appears in dateStorageFormats only here, and FormatSdtDateStorageFormat
		// returns it as its default.
		dateStorageFormats.Add(StringTable.cgza(1247181845), 1);
		dateStorageFormats.Add(StringTable.cgza(1247207609), 2);
		sdtAppearances.Add(StringTable.cgza(1246925198), 0);
		sdtAppearances.Add(StringTable.cgza(1246925180), 1);
		sdtAppearances.Add(StringTable.cgza(1247103430), 2);
		// No id 0 is registered. ParseMathJustification's default, 1, is the second entry added.
		mathJustifications.Add(StringTable.cgza(1247037715), 2);
		mathJustifications.Add(StringTable.cgza(1246925161), 1);
		mathJustifications.Add(StringTable.cgza(1247104941), 3);
		mathJustifications.Add(StringTable.cgza(1247259727), 4);
		extentUnits.Add(StringTable.cgza(1246925151), 3);
		extentUnits.Add(StringTable.cgza(1246925123), 2);
		extentUnits.Add(StringTable.cgza(1246925117), 5);
		// Shares two texts with fontFamilies: one is id 0 in both tables, the other is id 4 there
		// and id 1 here.
		extentUnits.Add(StringTable.cgza(1247186279), 0);
		extentUnits.Add(StringTable.cgza(1246925101), 4);
		extentUnits.Add(StringTable.cgza(1246928286), 1);
		tableStyleKinds.Add(StringTable.cgza(1247024177), 0);
		tableStyleKinds.Add(StringTable.cgza(1247037710), 1);
		tableStyleKinds.Add(StringTable.cgza(1247037702), 2);
		tableStyleKinds.Add(StringTable.cgza(1247125059), 3);
		chartKinds.Add(StringTable.cgza(1247104922), 0);
		chartKinds.Add(StringTable.cgza(1246925084), 1);
		alignmentSides.Add(StringTable.cgza(1246925066), 0);
		alignmentSides.Add(StringTable.cgza(1246925051), 1);
		// These are the same two pairs as chartKinds, so either table turns each text into the
		// same number.
		paragraphModes.Add(StringTable.cgza(1247104922), 0);
		paragraphModes.Add(StringTable.cgza(1246925084), 1);
		readingDirections.Add(StringTable.cgza(1247022033), 0);
		readingDirections.Add(StringTable.cgza(1247158698), 1);
		readingDirections.Add(StringTable.cgza(1246925047), 2);
		readingDirections.Add(StringTable.cgza(1246925027), 3);
		borderKinds.Add(StringTable.cgza(1246925017), 0);
		borderKinds.Add(StringTable.cgza(1246925012), 1);
		// Same three texts as mathJustifications, with different ids. For example, text 1247104941
		// is 3 there, 0 here and 1 in dockStates.
		shadingKinds.Add(StringTable.cgza(1247037715), 1);
		shadingKinds.Add(StringTable.cgza(1247104941), 0);
		shadingKinds.Add(StringTable.cgza(1247259727), 2);
		tabLeaders.Add(StringTable.cgza(1247034141), 0);
		tabLeaders.Add(StringTable.cgza(1247024798), 1);
		tabLeaders.Add(StringTable.cgza(1246924999), 2);
		// Id 3 uses the lineStyles id-0 text, and ParseTabLeader passes 3 as its default.
		tabLeaders.Add(StringTable.cgza(1247103498), 3);
		tabLeaders.Add(StringTable.cgza(1247024298), 4);
		drawingKinds.Add(StringTable.cgza(1246924983), 0);
		drawingKinds.Add(StringTable.cgza(1247103405), 1);
		componentKinds.Add(StringTable.cgza(1247104682), 0);
		componentKinds.Add(StringTable.cgza(1246924962), 1);
		componentKinds.Add(StringTable.cgza(1246924953), 2);
		dockStates.Add(StringTable.cgza(1247259727), 0);
		dockStates.Add(StringTable.cgza(1247104941), 1);
		storeTypes.Add(StringTable.cgza(1246924942), 1);
		storeTypes.Add(StringTable.cgza(1246924923), 2);
		storeTypes.Add(StringTable.cgza(1246924919), 5);
		storeTypes.Add(StringTable.cgza(1246924896), 3);
		storeTypes.Add(StringTable.cgza(1246924881), 0);
		storeTypes.Add(StringTable.cgza(1246924865), 6);
		storeTypes.Add(StringTable.cgza(1246924849), 4);
		// Two of these texts are shared with other tables: 1247207609 is dateStorageFormats id 2,
		// and 1247037764 is styleTypes id 3.
		bindingTypes.Add(StringTable.cgza(1247207609), 2);
		bindingTypes.Add(StringTable.cgza(1247037764), 1);
		bindingTypes.Add(StringTable.cgza(1247208916), 0);
	}

	/// <summary>
	/// Returns a replacement text for each of eighteen exact keywords. Null and any other input get
	/// one shared fallback text.
	/// </summary>
	internal static string NormalizeKeyword(string keyword)
	{
		if (keyword != null)
		{
			int num = keyword.Length;
			// The length switch is only a prefilter: a keyword reaches a string comparison only
			// when its length equals the case label. A new keyword must therefore go under the
			// case for its own length, or it can never match.
			switch (num)
			{
			case 71:
				// Two keywords are 71 characters long, and the character at index 63 picks which
				// one to compare. Index 63 is always in range here because the length is already
				// known to be 71.
				switch (keyword[63])
				{
				case 'd':
					if (keyword == StringTable.cgza(1247033793))
					{
						return StringTable.cgza(1247272339);
					}
					// A failed comparison breaks out of both switches and ends at the fallback
					// return. It never tries another case.
					break;
				case 't':
					if (keyword == StringTable.cgza(1247033616))
					{
						return StringTable.cgza(1246926279);
					}
					break;
				}
				break;
			case 48:
				// The same scheme for the two 48-character keywords, split on the character at
				// index 24.
				switch (keyword[24])
				{
				case 'd':
					if (keyword == StringTable.cgza(1247033701))
					{
						return StringTable.cgza(1246926259);
					}
					break;
				case 't':
					if (keyword == StringTable.cgza(1247033524))
					{
						return StringTable.cgza(1246926255);
					}
					break;
				}
				break;
			case 18:
				if (keyword == StringTable.cgza(1247034178))
				{
					return StringTable.cgza(1247247389);
				}
				break;
			case 24:
				if (keyword == StringTable.cgza(1246924832))
				{
					return StringTable.cgza(1247247392);
				}
				break;
			case 29:
				if (keyword == StringTable.cgza(1246924801))
				{
					return StringTable.cgza(1247245296);
				}
				break;
			case 21:
				if (keyword == StringTable.cgza(1246926821))
				{
					return StringTable.cgza(1247245265);
				}
				break;
			case 65:
				if (keyword == StringTable.cgza(1247034660))
				{
					return StringTable.cgza(1247245262);
				}
				break;
			case 46:
				if (keyword == StringTable.cgza(1247244672))
				{
					return StringTable.cgza(1246926235);
				}
				break;
			case 53:
				if (keyword == StringTable.cgza(1246926785))
				{
					return StringTable.cgza(1246926231);
				}
				break;
			case 73:
				if (keyword == StringTable.cgza(1246926733))
				{
					return StringTable.cgza(1247245242);
				}
				break;
			case 58:
				if (keyword == StringTable.cgza(1246926653))
				{
					return StringTable.cgza(1246926211);
				}
				break;
			case 70:
				if (keyword == StringTable.cgza(1246926588))
				{
					return StringTable.cgza(1246926207);
				}
				break;
			case 55:
				if (keyword == StringTable.cgza(1246926511))
				{
					return StringTable.cgza(1246926187);
				}
				break;
			case 66:
				if (keyword == StringTable.cgza(1246926441))
				{
					return StringTable.cgza(1246926183);
				}
				break;
			case 51:
				if (keyword == StringTable.cgza(1246926368))
				{
					return StringTable.cgza(1246926163);
				}
				break;
			case 32:
				if (keyword == StringTable.cgza(1246926318))
				{
					return StringTable.cgza(1247245238);
				}
				break;
			}
		}
		// Reached for null, for any length with no case, and after every failed comparison.
		return StringTable.cgza(1246926159);
	}

	/// <summary>
	/// Two exact texts are tested first and return at once. Any other text is scanned for four
	/// tokens, each of which adds one flag.
	/// </summary>
	internal static FeatureSet ParseContentCategories(string text)
	{
		// This is the same text that lineStyles registers for id 0 and that
		// FormatContentCategories returns for the zero value.
		if (text == StringTable.cgza(1247103498))
		{
			return FeatureSet.None;
		}
		if (text == StringTable.cgza(1247103659))
		{
			return FeatureSet.All;
		}
		FeatureSet result = FeatureSet.None;
		// Each test calls StringHelper.dwld with ignoreCase: true, independently of the others, so
		// any mix of the four flags can be set. When all four calls return false, the result stays
		// FeatureSet.None.
		if (StringHelper.dwld(text, StringTable.cgza(1247163371), ignoreCase: true))
		{
			result |= FeatureSet.Standard;
		}
		if (StringHelper.dwld(text, StringTable.cgza(1246926148), ignoreCase: true))
		{
			result |= FeatureSet.Contextual;
		}
		if (StringHelper.dwld(text, StringTable.cgza(1246926123), ignoreCase: true))
		{
			result |= FeatureSet.Historical;
		}
		if (StringHelper.dwld(text, StringTable.cgza(1246926106), ignoreCase: true))
		{
			result |= FeatureSet.Discretional;
		}
		return result;
	}

	/// <summary>
	/// Reverses ParseContentCategories. The zero value and FeatureSet.All get the two exact texts
	/// the parser tests first; any other value is built from one fragment per set flag.
	/// </summary>
	internal static string FormatContentCategories(FeatureSet value)
	{
		if (value == 0)
		{
			return StringTable.cgza(1247103498);
		}
		if (value == FeatureSet.All)
		{
			return StringTable.cgza(1247103659);
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		// Fragments are always appended in the fixed order Standard, Contextual, Historical,
		// Discretional. For Standard | Historical, the builder holds the Standard fragment
		// followed by the Historical one. These fragments come from different text ids than the
		// tokens the parser searches for.
		if ((value & FeatureSet.Standard) != 0)
		{
			stringBuilder.Append(StringTable.cgza(1246813058));
		}
		if ((value & FeatureSet.Contextual) != 0)
		{
			stringBuilder.Append(StringTable.cgza(1246926095));
		}
		if ((value & FeatureSet.Historical) != 0)
		{
			stringBuilder.Append(StringTable.cgza(1246926078));
		}
		if ((value & FeatureSet.Discretional) != 0)
		{
			stringBuilder.Append(StringTable.cgza(1246926061));
		}
		string text = stringBuilder.ToString();
		// The format string from StringTable receives two arguments: the first character of the
		// joined fragments lowercased, then the rest unchanged. Only the leading character of the
		// first fragment changes case.
		return string.Format(StringTable.cgza(1247028110), text.Substring(0, 1).ToLower(), text.Substring(1));
	}

	/// <summary>
	/// Matches one text each to Lining and OldStyle. The Default text, null and any unknown text
	/// all give FigureStyle.Default.
	/// </summary>
	internal static FigureStyle ParseFigureStyle(string text)
	{
		if (!(text == StringTable.cgza(1246931041)))
		{
			if (!(text == StringTable.cgza(1246926034)))
			{
				if (text == StringTable.cgza(1246926029))
				{
					return FigureStyle.OldStyle;
				}
				return FigureStyle.Default;
			}
			return FigureStyle.Lining;
		}
		return FigureStyle.Default;
	}

	/// <summary>
	/// Returns exactly the texts that ParseFigureStyle compares against, so the three named values
	/// round-trip. Any other value gives string.Empty, which parses to Default.
	/// </summary>
	internal static string FormatFigureStyle(FigureStyle value)
	{
		switch (value)
		{
		case FigureStyle.Default:
			return StringTable.cgza(1246931041);
		case FigureStyle.Lining:
			return StringTable.cgza(1246926034);
		case FigureStyle.OldStyle:
			return StringTable.cgza(1246926029);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Same shape as ParseFigureStyle, reusing its Default text id. Proportional and Tabular each
	/// have one text, and everything else gives Default.
	/// </summary>
	internal static ZenbeMex.NumSpacing ParseNumSpacing(string text)
	{
		if (!(text == StringTable.cgza(1246931041)))
		{
			if (!(text == StringTable.cgza(1246926014)))
			{
				if (text == StringTable.cgza(1246925987))
				{
					return ZenbeMex.NumSpacing.Tabular;
				}
				return ZenbeMex.NumSpacing.Default;
			}
			return ZenbeMex.NumSpacing.Proportional;
		}
		return ZenbeMex.NumSpacing.Default;
	}

	/// <summary>
	/// The three named values round-trip through ParseNumSpacing. Any other value gives
	/// string.Empty, which parses back to Default.
	/// </summary>
	internal static string FormatNumSpacing(ZenbeMex.NumSpacing value)
	{
		switch (value)
		{
		case ZenbeMex.NumSpacing.Default:
			return StringTable.cgza(1246931041);
		case ZenbeMex.NumSpacing.Proportional:
			return StringTable.cgza(1246926014);
		case ZenbeMex.NumSpacing.Tabular:
			return StringTable.cgza(1246925987);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Accepts only one- or two-character texts. Null, empty and longer texts give
	/// FeatureFlags2.Default.
	/// </summary>
	internal static FeatureFlags2 ParseSymbolSet(string text)
	{
		if (text != null)
		{
			int num = text.Length;
			// For two characters, the second character selects the candidate comparison. '0' is
			// shared by Set10 and Set20, so both texts are tested in turn.
			if (num <= 2 && num == 2)
			{
				switch (text[1])
				{
				case '0':
					if (text == StringTable.cgza(1246925981))
					{
						return FeatureFlags2.Set10;
					}
					if (text == StringTable.cgza(1246925972))
					{
						return FeatureFlags2.Set20;
					}
					break;
				case '1':
					if (text == StringTable.cgza(1246925955))
					{
						return FeatureFlags2.Set11;
					}
					break;
				case '2':
					if (text == StringTable.cgza(1246925946))
					{
						return FeatureFlags2.Set12;
					}
					break;
				case '3':
					if (text == StringTable.cgza(1246925937))
					{
						return FeatureFlags2.Set13;
					}
					break;
				case '4':
					if (text == StringTable.cgza(1246925928))
					{
						return FeatureFlags2.Set14;
					}
					break;
				case '5':
					if (text == StringTable.cgza(1246925927))
					{
						return FeatureFlags2.Set15;
					}
					break;
				case '6':
					if (text == StringTable.cgza(1247280518))
					{
						return FeatureFlags2.Set16;
					}
					break;
				case '7':
					if (text == StringTable.cgza(1246925918))
					{
						return FeatureFlags2.Set17;
					}
					break;
				case '8':
					if (text == StringTable.cgza(1246925909))
					{
						return FeatureFlags2.Set18;
					}
					break;
				case '9':
					if (text == StringTable.cgza(1246925900))
					{
						return FeatureFlags2.Set19;
					}
					break;
				}
			}
			else if (num == 1)
			{
				// A single character is decided by the switch alone, with no string comparison.
				// '1' to '9' map to Set01 to Set09, and '0' or any non-digit falls through to
				// Default.
				switch (text[0])
				{
				case '1':
					return FeatureFlags2.Set01;
				case '2':
					return FeatureFlags2.Set02;
				case '3':
					return FeatureFlags2.Set03;
				case '4':
					return FeatureFlags2.Set04;
				case '5':
					return FeatureFlags2.Set05;
				case '6':
					return FeatureFlags2.Set06;
				case '7':
					return FeatureFlags2.Set07;
				case '8':
					return FeatureFlags2.Set08;
				case '9':
					return FeatureFlags2.Set09;
				}
			}
		}
		return FeatureFlags2.Default;
	}

	/// <summary>
	/// Set10 to Set20 return the same text ids the parser compares against, so those eleven values
	/// round-trip. Set01 to Set09 use text ids of their own, and Default or any unlisted value gets
	/// one further text.
	/// </summary>
	internal static string FormatSymbolSet(FeatureFlags2 value)
	{
		switch (value)
		{
		case FeatureFlags2.Set01:
			return StringTable.cgza(1247029289);
		case FeatureFlags2.Set02:
			return StringTable.cgza(1247106046);
		case FeatureFlags2.Set03:
			return StringTable.cgza(1247088233);
		case FeatureFlags2.Set04:
			return StringTable.cgza(1247088225);
		case FeatureFlags2.Set05:
			return StringTable.cgza(1246925883);
		case FeatureFlags2.Set06:
			return StringTable.cgza(1247280558);
		case FeatureFlags2.Set07:
			return StringTable.cgza(1247278067);
		case FeatureFlags2.Set08:
			return StringTable.cgza(1246925875);
		case FeatureFlags2.Set09:
			return StringTable.cgza(1246925867);
		case FeatureFlags2.Set10:
			return StringTable.cgza(1246925981);
		case FeatureFlags2.Set11:
			return StringTable.cgza(1246925955);
		case FeatureFlags2.Set12:
			return StringTable.cgza(1246925946);
		case FeatureFlags2.Set13:
			return StringTable.cgza(1246925937);
		case FeatureFlags2.Set14:
			return StringTable.cgza(1246925928);
		case FeatureFlags2.Set15:
			return StringTable.cgza(1246925927);
		case FeatureFlags2.Set16:
			return StringTable.cgza(1247280518);
		case FeatureFlags2.Set17:
			return StringTable.cgza(1246925918);
		case FeatureFlags2.Set18:
			return StringTable.cgza(1246925909);
		case FeatureFlags2.Set19:
			return StringTable.cgza(1246925900);
		case FeatureFlags2.Set20:
			return StringTable.cgza(1246925972);
		default:
			return StringTable.cgza(1247081335);
		}
	}

	/// <summary>
	/// Dispatches on length first, then for length 11 on the character at index 7, which separates
	/// CurrentDate from CurrentTime. Null and unmatched texts give Regular.
	/// </summary>
	internal static ZenbeMex.Fields.TextFormFieldType ParseTextFormFieldType(string text)
	{
		if (text != null)
		{
			switch (text.Length)
			{
			case 11:
				switch (text[7])
				{
				case 'D':
					if (text == StringTable.cgza(1246925842))
					{
						return ZenbeMex.Fields.TextFormFieldType.CurrentDate;
					}
					break;
				case 'T':
					if (text == StringTable.cgza(1246925824))
					{
						return ZenbeMex.Fields.TextFormFieldType.CurrentTime;
					}
					break;
				}
				break;
			case 10:
				if (text == StringTable.cgza(1246925859))
				{
					return ZenbeMex.Fields.TextFormFieldType.Calculated;
				}
				break;
			case 4:
				// Uses the same text id that dateStorageFormats registers for id 0.
				if (text == StringTable.cgza(1246925201))
				{
					return ZenbeMex.Fields.TextFormFieldType.Date;
				}
				break;
			case 6:
				if (text == StringTable.cgza(1246923766))
				{
					return ZenbeMex.Fields.TextFormFieldType.Number;
				}
				break;
			case 7:
				// The parser recognizes this Regular text, but FormatTextFormFieldType never
				// writes it.
				if (text == StringTable.cgza(1246923745))
				{
					return ZenbeMex.Fields.TextFormFieldType.Regular;
				}
				break;
			// An empty text returns Regular directly. That matches what FormatTextFormFieldType
			// writes for Regular, so Regular round-trips through string.Empty.
			case 0:
				return ZenbeMex.Fields.TextFormFieldType.Regular;
			}
		}
		return ZenbeMex.Fields.TextFormFieldType.Regular;
	}

	/// <summary>
	/// Calculated, CurrentDate, CurrentTime, Date and Number return the exact texts the parser
	/// compares against. Regular and any unlisted value give string.Empty.
	/// </summary>
	internal static string FormatTextFormFieldType(ZenbeMex.Fields.TextFormFieldType value)
	{
		switch (value)
		{
		case ZenbeMex.Fields.TextFormFieldType.Calculated:
			return StringTable.cgza(1246925859);
		case ZenbeMex.Fields.TextFormFieldType.CurrentDate:
			return StringTable.cgza(1246925842);
		case ZenbeMex.Fields.TextFormFieldType.CurrentTime:
			return StringTable.cgza(1246925824);
		case ZenbeMex.Fields.TextFormFieldType.Date:
			return StringTable.cgza(1246925201);
		case ZenbeMex.Fields.TextFormFieldType.Number:
			return StringTable.cgza(1246923766);
		case ZenbeMex.Fields.TextFormFieldType.Regular:
			return string.Empty;
		default:
			return string.Empty;
		}
	}

	internal static ZenbeMex.NumberStyle ParseNumberStyle(string text)
	{
		// Table-backed parsers pass a default id as the second argument to GetIdOrDefault. Here it
		// is 0, an id that numberStyles registers.
		return (ZenbeMex.NumberStyle)numberStyles.GetIdOrDefault(text, 0);
	}

	internal static string FormatNumberStyle(ZenbeMex.NumberStyle value)
	{
		// For an id that numberStyles never registers, such as 40, the default passed here is
		// string.Empty.
		return numberStyles.GetNameOrDefault((int)value, string.Empty);
	}

	internal static ZenbeMex.Fonts.FontFamily ParseFontFamily(string text)
	{
		return (ZenbeMex.Fonts.FontFamily)fontFamilies.GetIdOrDefault(text, 0);
	}

	internal static string FormatFontFamily(ZenbeMex.Fonts.FontFamily value)
	{
		return fontFamilies.GetNameOrDefault((int)value, string.Empty);
	}

	internal static ZenbeMex.LineStyle ParseLineStyle(string text)
	{
		// The default id is 0, which lineStyles registers with the same text that FormatLineStyle
		// passes as its own default.
		return (ZenbeMex.LineStyle)lineStyles.GetIdOrDefault(text, 0);
	}

	/// <summary>
	/// Hairline is tested before the lookup and returns the text lineStyles registers for id 1,
	/// whatever number Hairline has itself. Other values go through the table, with the id-0 text
	/// as the default for ids such as 4 or 30 that have no entry.
	/// </summary>
	internal static string FormatLineStyle(ZenbeMex.LineStyle value)
	{
		if (value == ZenbeMex.LineStyle.Hairline)
		{
			return StringTable.cgza(1246932860);
		}
		return lineStyles.GetNameOrDefault((int)value, StringTable.cgza(1247103498));
	}

	internal static ZenbeMex.StyleType ParseStyleType(string text)
	{
		// Passes 1, the lowest id in styleTypes, as the default. FormatStyleType passes the id-1
		// text as its default, so the two sides agree.
		return (ZenbeMex.StyleType)styleTypes.GetIdOrDefault(text, 1);
	}

	internal static string FormatStyleType(ZenbeMex.StyleType value)
	{
		return styleTypes.GetNameOrDefault((int)value, StringTable.cgza(1247021708));
	}

	internal static ZenbeMex.Notes.FootnoteSeparatorType ParseFootnoteSeparator(string text, bool isEndnote)
	{
		// isEndnote picks the table, so the same text can parse to different numbers. The shared
		// first text gives -1 in both tables, and -1 is also the default passed.
		return (ZenbeMex.Notes.FootnoteSeparatorType)(isEndnote ? endnoteSeparators : footnoteSeparators).GetIdOrDefault(text, -1);
	}

	internal static string FormatFootnoteSeparator(ZenbeMex.Notes.FootnoteSeparatorType value, bool isEndnote)
	{
		// The caller must pass the same isEndnote flag used when parsing. With the wrong flag, a
		// footnote value 0 to 2 or an endnote value 3 to 5 finds no id in the chosen table and
		// gets string.Empty.
		return (isEndnote ? endnoteSeparators : footnoteSeparators).GetNameOrDefault((int)value, string.Empty);
	}

	internal static string FormatBuildingBlockBehavior(ZenbeMex.BuildingBlocks.BuildingBlockBehavior value)
	{
		return buildingBlockBehaviors.GetNameOrDefault((int)value, string.Empty);
	}

	internal static ZenbeMex.BuildingBlocks.BuildingBlockBehavior ParseBuildingBlockBehavior(string text)
	{
		return (ZenbeMex.BuildingBlocks.BuildingBlockBehavior)buildingBlockBehaviors.GetIdOrDefault(text, 0);
	}

	internal static string FormatBuildingBlockGallery(ZenbeMex.BuildingBlocks.BuildingBlockGallery value)
	{
		// The default text is the one registered for id 0, which matches
		// ParseBuildingBlockGallery's default of 0.
		return buildingBlockGalleries.GetNameOrDefault((int)value, StringTable.cgza(1246928183));
	}

	internal static ZenbeMex.BuildingBlocks.BuildingBlockGallery ParseBuildingBlockGallery(string text)
	{
		return (ZenbeMex.BuildingBlocks.BuildingBlockGallery)buildingBlockGalleries.GetIdOrDefault(text, 0);
	}

	internal static string FormatBuildingBlockType(ZenbeMex.BuildingBlocks.BuildingBlockType value)
	{
		// For ids with no entry, the default is string.Empty. ParseBuildingBlockType turns unknown
		// texts into 0, whose text is the lineStyles id-0 text.
		return buildingBlockTypes.GetNameOrDefault((int)value, string.Empty);
	}

	internal static ZenbeMex.BuildingBlocks.BuildingBlockType ParseBuildingBlockType(string text)
	{
		return (ZenbeMex.BuildingBlocks.BuildingBlockType)buildingBlockTypes.GetIdOrDefault(text, 0);
	}

	internal static string FormatSdtCalendarType(ZenbeMex.Markup.SdtCalendarType value)
	{
		return calendarTypes.GetNameOrDefault((int)value, string.Empty);
	}

	internal static ZenbeMex.Markup.SdtCalendarType ParseSdtCalendarType(string text)
	{
		// Defaults to 10, whose registered text is the same one lineStyles uses for 0.
		return (ZenbeMex.Markup.SdtCalendarType)calendarTypes.GetIdOrDefault(text, 10);
	}

	/// <summary>
	/// Converts LockMode values through lockModes. Unregistered ids get string.Empty.
	/// </summary>
	internal static string FormatOutlineKind(LockMode value)
	{
		return lockModes.GetNameOrDefault((int)value, string.Empty);
	}

	internal static LockMode ParseOutlineKind(string text)
	{
		// Defaults to 0, which lockModes registers last.
		return (LockMode)lockModes.GetIdOrDefault(text, 0);
	}

	internal static ZenbeMex.Markup.SdtDateStorageFormat ParseSdtDateStorageFormat(string text)
	{
		// Defaults to 1, and FormatSdtDateStorageFormat's default text is the one registered for
		// id 1, so both sides agree.
		return (ZenbeMex.Markup.SdtDateStorageFormat)dateStorageFormats.GetIdOrDefault(text, 1);
	}

	internal static string FormatSdtDateStorageFormat(ZenbeMex.Markup.SdtDateStorageFormat value)
	{
		return dateStorageFormats.GetNameOrDefault((int)value, StringTable.cgza(1247181845));
	}

	internal static ZenbeMex.Markup.SdtAppearance ParseSdtAppearance(string text)
	{
		return (ZenbeMex.Markup.SdtAppearance)sdtAppearances.GetIdOrDefault(text, 0);
	}

	internal static string FormatSdtAppearance(ZenbeMex.Markup.SdtAppearance value)
	{
		// The default text is the one registered for id 0, matching ParseSdtAppearance's default.
		return sdtAppearances.GetNameOrDefault((int)value, StringTable.cgza(1246925198));
	}

	internal static string FormatMathJustification(ZenbeMex.Math.OfficeMathJustification value)
	{
		return mathJustifications.GetNameOrDefault((int)value, string.Empty);
	}

	internal static ZenbeMex.Math.OfficeMathJustification ParseMathJustification(string text)
	{
		// Defaults to 1, an id that mathJustifications registers. The formatter's default is
		// string.Empty instead.
		return (ZenbeMex.Math.OfficeMathJustification)mathJustifications.GetIdOrDefault(text, 1);
	}

	internal static string FormatExtentUnit(ExtentUnit value)
	{
		return extentUnits.GetNameOrDefault((int)value, string.Empty);
	}

	internal static ExtentUnit ParseExtentUnit(string text)
	{
		return (ExtentUnit)extentUnits.GetIdOrDefault(text, 0);
	}

	internal static string FormatTableStyleKind(FontSlant value)
	{
		return tableStyleKinds.GetNameOrDefault((int)value, string.Empty);
	}

	internal static FontSlant ParseTableStyleKind(string text)
	{
		// Defaults to 2 rather than 0, though both are registered in tableStyleKinds.
		return (FontSlant)tableStyleKinds.GetIdOrDefault(text, 2);
	}

	internal static string FormatChartKind(VerticalPosition value)
	{
		return chartKinds.GetNameOrDefault((int)value, string.Empty);
	}

	internal static VerticalPosition ParseChartKind(string text)
	{
		// Defaults to 1. paragraphModes holds the same pairs and also defaults to 1.
		return (VerticalPosition)chartKinds.GetIdOrDefault(text, 1);
	}

	internal static string FormatAlignmentSide(ScalingMode value)
	{
		return alignmentSides.GetNameOrDefault((int)value, string.Empty);
	}

	internal static ScalingMode ParseAlignmentSide(string text)
	{
		return (ScalingMode)alignmentSides.GetIdOrDefault(text, 0);
	}

	/// <summary>
	/// Top and Bottom use the texts that chartKinds registers for 0 and 1. alternate selects a
	/// second Bottom text that ParseVerticalAlignment also maps to Bottom. Every other value,
	/// Center included, gets the text that mathJustifications registers for 2.
	/// </summary>
	internal static string FormatVerticalAlignment(TextAlignment value, bool alternate)
	{
		switch (value)
		{
		case TextAlignment.Top:
			return StringTable.cgza(1247104922);
		case TextAlignment.Bottom:
			if (!alternate)
			{
				return StringTable.cgza(1246925084);
			}
			return StringTable.cgza(1247259707);
		default:
			return StringTable.cgza(1247037715);
		}
	}

	/// <summary>
	/// Recognizes four texts. A null or unknown text gives Center, the same as the explicit Center
	/// text.
	/// </summary>
	internal static TextAlignment ParseVerticalAlignment(string text, LoadContext context)
	{
		if (!(text == StringTable.cgza(1247104922)))
		{
			if (text == StringTable.cgza(1247259707))
			{
				// Only the alternate Bottom text calls cetk on the context. A null context is
				// allowed and is skipped by the null-conditional call, and the plain Bottom text
				// never makes this call.
				context?.cetk();
				return TextAlignment.Bottom;
			}
			if (!(text == StringTable.cgza(1246925084)))
			{
				if (text == StringTable.cgza(1247037715))
				{
					return TextAlignment.Center;
				}
				return TextAlignment.Center;
			}
			return TextAlignment.Bottom;
		}
		return TextAlignment.Top;
	}

	internal static string FormatParagraphMode(LabelAlignment value)
	{
		return paragraphModes.GetNameOrDefault((int)value, string.Empty);
	}

	internal static LabelAlignment ParseParagraphMode(string text)
	{
		// Defaults to 1, the same default ParseChartKind uses for the same table contents.
		return (LabelAlignment)paragraphModes.GetIdOrDefault(text, 1);
	}

	internal static string FormatReadingDirection(BarType value)
	{
		return readingDirections.GetNameOrDefault((int)value, string.Empty);
	}

	internal static BarType ParseReadingDirection(string text)
	{
		return (BarType)readingDirections.GetIdOrDefault(text, 0);
	}

	internal static string FormatBorderKind(ScriptLayout value)
	{
		return borderKinds.GetNameOrDefault((int)value, string.Empty);
	}

	internal static ScriptLayout ParseBorderKind(string text)
	{
		// Defaults to 1, the second of the two ids borderKinds registers.
		return (ScriptLayout)borderKinds.GetIdOrDefault(text, 1);
	}

	internal static string FormatShadingKind(NumberingMode value)
	{
		return shadingKinds.GetNameOrDefault((int)value, string.Empty);
	}

	internal static NumberingMode ParseShadingKind(string text)
	{
		return (NumberingMode)shadingKinds.GetIdOrDefault(text, 0);
	}

	internal static string FormatTabLeader(SectionKind2 value)
	{
		return tabLeaders.GetNameOrDefault((int)value, string.Empty);
	}

	internal static SectionKind2 ParseTabLeader(string text)
	{
		// Defaults to 3, whose text is the lineStyles id-0 text.
		return (SectionKind2)tabLeaders.GetIdOrDefault(text, 3);
	}

	internal static string FormatDrawingKind(CodeScope value)
	{
		return drawingKinds.GetNameOrDefault((int)value, string.Empty);
	}

	internal static CodeScope ParseDrawingKind(string text)
	{
		return (CodeScope)drawingKinds.GetIdOrDefault(text, 0);
	}

	internal static string FormatComponentKind(ComponentKind value)
	{
		// The default text is the one registered for id 0, which is also ParseComponentKind's
		// default.
		return componentKinds.GetNameOrDefault((int)value, StringTable.cgza(1247104682));
	}

	internal static ComponentKind ParseComponentKind(string text)
	{
		return (ComponentKind)componentKinds.GetIdOrDefault(text, 0);
	}

	internal static ZenbeMex.WebExtensions.TaskPaneDockState ParseTaskPaneDockState(string text)
	{
		return (ZenbeMex.WebExtensions.TaskPaneDockState)dockStates.GetIdOrDefault(text, 0);
	}

	internal static string FormatTaskPaneDockState(ZenbeMex.WebExtensions.TaskPaneDockState value)
	{
		// The default text is dockStates id 0, which matches ParseTaskPaneDockState's default.
		return dockStates.GetNameOrDefault((int)value, StringTable.cgza(1247259727));
	}

	internal static ZenbeMex.WebExtensions.WebExtensionStoreType ParseWebExtensionStoreType(string text)
	{
		return (ZenbeMex.WebExtensions.WebExtensionStoreType)storeTypes.GetIdOrDefault(text, 0);
	}

	internal static string FormatWebExtensionStoreType(ZenbeMex.WebExtensions.WebExtensionStoreType value)
	{
		// The default text is storeTypes id 0, the fifth entry added, which matches the parser's
		// default.
		return storeTypes.GetNameOrDefault((int)value, StringTable.cgza(1246924881));
	}

	internal static ZenbeMex.WebExtensions.WebExtensionBindingType ParseWebExtensionBindingType(string text)
	{
		return (ZenbeMex.WebExtensions.WebExtensionBindingType)bindingTypes.GetIdOrDefault(text, 0);
	}

	internal static string FormatWebExtensionBindingType(ZenbeMex.WebExtensions.WebExtensionBindingType value)
	{
		// The default text is bindingTypes id 0, which matches ParseWebExtensionBindingType's
		// default.
		return bindingTypes.GetNameOrDefault((int)value, StringTable.cgza(1247208916));
	}
}
