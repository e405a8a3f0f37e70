/*
 * Converts between string spellings and the enum or integer values of the object model, in both
 * directions. Most pairs of Parse and Format methods share one static SymbolTable or NameMap,
 * filled only in the static constructor, so an entry added there is seen by both directions. The
 * texture, text orientation, table style option, toggle and tri-state pairs keep their spellings
 * inline instead. For those, every Parse branch must match a Format arm, or a value written out
 * will not read back the same. The switch-based parsers map unmatched input to a fixed fallback
 * rather than throwing, and no method needs an earlier call to have happened.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Tables;
using System;

/// <summary>
/// Transformation tables with frequently used constant values.
/// </summary>
internal sealed class WordEnumConverter
{
	/// <summary>
	/// Name-to-id table for FontPitch. It holds ids 0, 1 and 2, and both ParseFontPitch and
	/// FormatFontPitch read it.
	/// </summary>
	private static readonly SymbolTable fontPitchNames;

	/// <summary>
	/// Name-to-id table for RelativeVerticalSize, ids 0 to 5. Its keys for ids 0, 1, 4 and 5 are
	/// the same strings as in horizontalSizeNames; only ids 2 and 3 have their own spellings.
	/// </summary>
	private static readonly SymbolTable verticalSizeNames;

	/// <summary>
	/// Name-to-id table for RelativeHorizontalSize, ids 0 to 5. It shares four keys with
	/// verticalSizeNames and differs only at ids 2 and 3.
	/// </summary>
	private static readonly SymbolTable horizontalSizeNames;

	/// <summary>
	/// Name-to-id table for RelativeVerticalPosition, ids 0 to 7. ParseRelativeVerticalPosition and
	/// its WithDefault variant both read it, with different fallbacks.
	/// </summary>
	private static readonly SymbolTable verticalPositionNames;

	/// <summary>
	/// Name-to-id table for RelativeHorizontalPosition, ids 0 to 7.
	/// ParseRelativeHorizontalPositionWithPage checks one more spelling before it falls back to
	/// this table.
	/// </summary>
	private static readonly SymbolTable horizontalPositionNames;

	/// <summary>
	/// Name-to-id table for HorizontalAlignment, ids 0 to 5. Four of its keys are the same strings
	/// as in verticalAlignmentNames.
	/// </summary>
	private static readonly SymbolTable horizontalAlignmentNames;

	/// <summary>
	/// Name-to-id table for VerticalAlignment, ids 0 to 5. It differs from horizontalAlignmentNames
	/// only in the keys for ids 1 and 3.
	/// </summary>
	private static readonly SymbolTable verticalAlignmentNames;

	/// <summary>
	/// Name-to-id table for StyleIdentifier, with ids from 0 to 375. The same names act as alias
	/// keys and as prefixes when styleNameAliases is built, so renaming an entry here can affect
	/// alias resolution too.
	/// </summary>
	private static readonly SymbolTable styleIdentifierNames;

	/// <summary>
	/// String-to-string map read in both directions. ResolveStringAlias looks up by key and
	/// ResolveReverseStringAlias by value, so each pair added must work as a lookup from either
	/// side.
	/// </summary>
	private static readonly NameMap<string> styleNameAliases;

	/// <summary>
	/// Name-to-id table for TableWidthMode, ids 0 to 10. Id 3 is also the fallback of
	/// ParseTableWidthMode.
	/// </summary>
	private static readonly SymbolTable tableWidthModeNames;

	/// <summary>
	/// The runtime runs this once, before the first use of any static member. If any Add or
	/// StringTable.Get call here throws, the type cannot be initialised, and every later call into
	/// the class fails with TypeInitializationException.
	/// </summary>
	static WordEnumConverter()
	{
		fontPitchNames = new SymbolTable();
		verticalSizeNames = new SymbolTable();
		horizontalSizeNames = new SymbolTable();
		verticalPositionNames = new SymbolTable();
		horizontalPositionNames = new SymbolTable();
		horizontalAlignmentNames = new SymbolTable();
		verticalAlignmentNames = new SymbolTable();
		styleIdentifierNames = new SymbolTable();
		styleNameAliases = new NameMap<string>();
		tableWidthModeNames = new SymbolTable();
		// Three pitch names with ids 0 to 2. Id 0 is also the fallback ParseFontPitch uses, so an
		// unknown name reads the same as the first name here.
		fontPitchNames.Add(StringTable.Get(1246931041), 0);
		fontPitchNames.Add(StringTable.Get(1247160094), 1);
		fontPitchNames.Add(StringTable.Get(1247768653), 2);
		// The ids are added in the order 0, 1, 5, 4, 2, 3 rather than ascending. Each name/id pair
		// is independent, so the order here does not change what either direction returns.
		verticalSizeNames.Add(StringTable.Get(1247103405), 0);
		verticalSizeNames.Add(StringTable.Get(1247259847), 1);
		verticalSizeNames.Add(StringTable.Get(1247362509), 5);
		verticalSizeNames.Add(StringTable.Get(1247362485), 4);
		verticalSizeNames.Add(StringTable.Get(1247362461), 2);
		verticalSizeNames.Add(StringTable.Get(1247362439), 3);
		// The keys for ids 0, 1, 5 and 4 are the same strings as in the vertical size table just
		// above; only the keys for ids 2 and 3 differ. A change to a shared key has to be made in
		// both tables.
		horizontalSizeNames.Add(StringTable.Get(1247103405), 0);
		horizontalSizeNames.Add(StringTable.Get(1247259847), 1);
		horizontalSizeNames.Add(StringTable.Get(1247362509), 5);
		horizontalSizeNames.Add(StringTable.Get(1247362485), 4);
		horizontalSizeNames.Add(StringTable.Get(1247362414), 2);
		horizontalSizeNames.Add(StringTable.Get(1247362391), 3);
		// Keys for ids 0 to 2 are shared with the horizontal position table. The keys for ids 4
		// and 5 are the same strings as the vertical size ids 2 and 3, and the keys for ids 7 and
		// 6 are the same as the size ids 5 and 4. So one string can give different numbers
		// depending on which table reads it.
		verticalPositionNames.Add(StringTable.Get(1247103405), 0);
		verticalPositionNames.Add(StringTable.Get(1247259847), 1);
		verticalPositionNames.Add(StringTable.Get(1247207609), 2);
		verticalPositionNames.Add(StringTable.Get(1247263810), 3);
		verticalPositionNames.Add(StringTable.Get(1247362509), 7);
		verticalPositionNames.Add(StringTable.Get(1247362485), 6);
		verticalPositionNames.Add(StringTable.Get(1247362461), 4);
		verticalPositionNames.Add(StringTable.Get(1247362439), 5);
		// This mirrors the vertical position table, except that id 3 has its own key. The keys for
		// ids 4 and 5 are the same strings as the horizontal size ids 2 and 3.
		horizontalPositionNames.Add(StringTable.Get(1247103405), 0);
		horizontalPositionNames.Add(StringTable.Get(1247259847), 1);
		horizontalPositionNames.Add(StringTable.Get(1247207609), 2);
		horizontalPositionNames.Add(StringTable.Get(1247194456), 3);
		horizontalPositionNames.Add(StringTable.Get(1247362509), 7);
		horizontalPositionNames.Add(StringTable.Get(1247362485), 6);
		horizontalPositionNames.Add(StringTable.Get(1247362414), 4);
		horizontalPositionNames.Add(StringTable.Get(1247362391), 5);
		// Keys for ids 0, 2, 4 and 5 are the same strings as in verticalAlignmentNames below. Ids
		// 1 and 3 use spellings found only in this table.
		horizontalAlignmentNames.Add(StringTable.Get(1247103601), 0);
		horizontalAlignmentNames.Add(StringTable.Get(1247104941), 1);
		horizontalAlignmentNames.Add(StringTable.Get(1247037715), 2);
		horizontalAlignmentNames.Add(StringTable.Get(1247259727), 3);
		horizontalAlignmentNames.Add(StringTable.Get(1247259746), 4);
		horizontalAlignmentNames.Add(StringTable.Get(1247259741), 5);
		// The same layout as the horizontal alignment table, with different keys for ids 1 and 3.
		// Id 0 is the fallback ParseVerticalAlignment uses.
		verticalAlignmentNames.Add(StringTable.Get(1247103601), 0);
		verticalAlignmentNames.Add(StringTable.Get(1247104922), 1);
		verticalAlignmentNames.Add(StringTable.Get(1247037715), 2);
		verticalAlignmentNames.Add(StringTable.Get(1247259707), 3);
		verticalAlignmentNames.Add(StringTable.Get(1247259746), 4);
		verticalAlignmentNames.Add(StringTable.Get(1247259741), 5);
		// Each style name gets one numeric id, in no numeric order. Ids 0 (registered further
		// down) to 375 are used. Several of these names come back below as alias keys or as
		// prefixes in the alias loop, so a change here should be checked against those entries.
		styleIdentifierNames.Add(StringTable.Get(1246821887), 264);
		styleIdentifierNames.Add(StringTable.Get(1247362367), 39);
		styleIdentifierNames.Add(StringTable.Get(1247223886), 65);
		styleIdentifierNames.Add(StringTable.Get(1247224953), 88);
		styleIdentifierNames.Add(StringTable.Get(1247770331), 42);
		styleIdentifierNames.Add(StringTable.Get(1247225016), 86);
		styleIdentifierNames.Add(StringTable.Get(1247770282), 38);
		styleIdentifierNames.Add(StringTable.Get(1247222636), 95);
		styleIdentifierNames.Add(StringTable.Get(1247222554), 97);
		styleIdentifierNames.Add(StringTable.Get(1247222522), 98);
		styleIdentifierNames.Add(StringTable.Get(1247222492), 99);
		styleIdentifierNames.Add(StringTable.Get(1247222442), 100);
		styleIdentifierNames.Add(StringTable.Get(1247222364), 102);
		styleIdentifierNames.Add(StringTable.Get(1247222313), 103);
		styleIdentifierNames.Add(StringTable.Get(1247222279), 104);
		styleIdentifierNames.Add(StringTable.Get(1247225049), 85);
		styleIdentifierNames.Add(StringTable.Get(1246822023), 261);
		styleIdentifierNames.Add(StringTable.Get(1246821922), 263);
		styleIdentifierNames.Add(StringTable.Get(1247362340), 40);
		styleIdentifierNames.Add(StringTable.Get(1247362314), 41);
		styleIdentifierNames.Add(StringTable.Get(1247220060), 156);
		styleIdentifierNames.Add(StringTable.Get(1247362296), 371);
		styleIdentifierNames.Add(StringTable.Get(1247224988), 87);
		styleIdentifierNames.Add(StringTable.Get(1246822071), 260);
		styleIdentifierNames.Add(StringTable.Get(1246821970), 262);
		styleIdentifierNames.Add(StringTable.Get(1247220169), 153);
		styleIdentifierNames.Add(StringTable.Get(1247223833), 66);
		styleIdentifierNames.Add(StringTable.Get(1247225242), 80);
		styleIdentifierNames.Add(StringTable.Get(1247225214), 81);
		styleIdentifierNames.Add(StringTable.Get(1247225402), 77);
		styleIdentifierNames.Add(StringTable.Get(1247225331), 78);
		styleIdentifierNames.Add(StringTable.Get(1247225847), 67);
		styleIdentifierNames.Add(StringTable.Get(1247225160), 82);
		styleIdentifierNames.Add(StringTable.Get(1247225107), 83);
		styleIdentifierNames.Add(StringTable.Get(1247223960), 63);
		styleIdentifierNames.Add(StringTable.Get(1247362287), 106);
		styleIdentifierNames.Add(StringTable.Get(1247362262), 30);
		styleIdentifierNames.Add(StringTable.Get(1247225463), 76);
		styleIdentifierNames.Add(StringTable.Get(1247224915), 89);
		styleIdentifierNames.Add(StringTable.Get(1247224845), 91);
		styleIdentifierNames.Add(StringTable.Get(1247770422), 43);
		styleIdentifierNames.Add(StringTable.Get(1246944174), 32);
		styleIdentifierNames.Add(StringTable.Get(1247770383), 29);
		styleIdentifierNames.Add(StringTable.Get(1246944153), 31);
		// Ids 1 to 9 are added one after another here. Their names are also the first keys in the
		// alias list below, at the entries that follow the first few.
		styleIdentifierNames.Add(StringTable.Get(1247770605), 1);
		styleIdentifierNames.Add(StringTable.Get(1247770589), 2);
		styleIdentifierNames.Add(StringTable.Get(1247770573), 3);
		styleIdentifierNames.Add(StringTable.Get(1247770557), 4);
		styleIdentifierNames.Add(StringTable.Get(1247770541), 5);
		styleIdentifierNames.Add(StringTable.Get(1247770525), 6);
		styleIdentifierNames.Add(StringTable.Get(1247770509), 7);
		styleIdentifierNames.Add(StringTable.Get(1247770493), 8);
		styleIdentifierNames.Add(StringTable.Get(1247770477), 9);
		styleIdentifierNames.Add(StringTable.Get(1247222598), 96);
		styleIdentifierNames.Add(StringTable.Get(1247362232), 93);
		styleIdentifierNames.Add(StringTable.Get(1247222400), 101);
		styleIdentifierNames.Add(StringTable.Get(1247362214), 92);
		styleIdentifierNames.Add(StringTable.Get(1247221008), 181);
		styleIdentifierNames.Add(StringTable.Get(1247655561), 45);
		styleIdentifierNames.Add(StringTable.Get(1247225554), 73);
		styleIdentifierNames.Add(StringTable.Get(1247225287), 79);
		styleIdentifierNames.Add(StringTable.Get(1247224873), 90);
		styleIdentifierNames.Add(StringTable.Get(1247221047), 180);
		styleIdentifierNames.Add(StringTable.Get(1247225483), 75);
		styleIdentifierNames.Add(StringTable.Get(1247223928), 64);
		styleIdentifierNames.Add(StringTable.Get(1247225524), 74);
		styleIdentifierNames.Add(StringTable.Get(1247084814), 62);
		styleIdentifierNames.Add(StringTable.Get(1247239707), 265);
		styleIdentifierNames.Add(StringTable.Get(1247225066), 84);
		styleIdentifierNames.Add(StringTable.Get(1247618107), 34);
		styleIdentifierNames.Add(StringTable.Get(1247362191), 36);
		styleIdentifierNames.Add(StringTable.Get(1247362160), 37);
		styleIdentifierNames.Add(StringTable.Get(1247362138), 10);
		styleIdentifierNames.Add(StringTable.Get(1247362132), 11);
		styleIdentifierNames.Add(StringTable.Get(1247362118), 12);
		styleIdentifierNames.Add(StringTable.Get(1247362096), 13);
		styleIdentifierNames.Add(StringTable.Get(1247362082), 14);
		styleIdentifierNames.Add(StringTable.Get(1247362076), 15);
		styleIdentifierNames.Add(StringTable.Get(1247362062), 16);
		styleIdentifierNames.Add(StringTable.Get(1247359992), 17);
		styleIdentifierNames.Add(StringTable.Get(1247359978), 18);
		styleIdentifierNames.Add(StringTable.Get(1247359972), 33);
		styleIdentifierNames.Add(StringTable.Get(1247224653), 47);
		styleIdentifierNames.Add(StringTable.Get(1247224527), 50);
		styleIdentifierNames.Add(StringTable.Get(1247224500), 51);
		styleIdentifierNames.Add(StringTable.Get(1247224465), 52);
		styleIdentifierNames.Add(StringTable.Get(1247224446), 53);
		styleIdentifierNames.Add(StringTable.Get(1247224613), 48);
		styleIdentifierNames.Add(StringTable.Get(1247224394), 54);
		styleIdentifierNames.Add(StringTable.Get(1247224351), 55);
		styleIdentifierNames.Add(StringTable.Get(1247224300), 56);
		styleIdentifierNames.Add(StringTable.Get(1247224241), 57);
		styleIdentifierNames.Add(StringTable.Get(1247225798), 68);
		styleIdentifierNames.Add(StringTable.Get(1247225750), 69);
		styleIdentifierNames.Add(StringTable.Get(1247225700), 70);
		styleIdentifierNames.Add(StringTable.Get(1247225642), 71);
		styleIdentifierNames.Add(StringTable.Get(1247225592), 72);
		styleIdentifierNames.Add(StringTable.Get(1247224559), 49);
		styleIdentifierNames.Add(StringTable.Get(1247224191), 58);
		styleIdentifierNames.Add(StringTable.Get(1247224133), 59);
		styleIdentifierNames.Add(StringTable.Get(1247224067), 60);
		styleIdentifierNames.Add(StringTable.Get(1247224009), 61);
		styleIdentifierNames.Add(StringTable.Get(1247221072), 179);
		styleIdentifierNames.Add(StringTable.Get(1247220009), 157);
		styleIdentifierNames.Add(StringTable.Get(1247226380), 0);
		styleIdentifierNames.Add(StringTable.Get(1247222666), 94);
		styleIdentifierNames.Add(StringTable.Get(1247227455), 28);
		styleIdentifierNames.Add(StringTable.Get(1247221105), 178);
		styleIdentifierNames.Add(StringTable.Get(1247359944), 44);
		styleIdentifierNames.Add(StringTable.Get(1247359925), 35);
		styleIdentifierNames.Add(StringTable.Get(1247359902), 46);
		styleIdentifierNames.Add(StringTable.Get(1247359884), 19);
		styleIdentifierNames.Add(StringTable.Get(1247359864), 20);
		styleIdentifierNames.Add(StringTable.Get(1247359860), 21);
		styleIdentifierNames.Add(StringTable.Get(1247359840), 22);
		styleIdentifierNames.Add(StringTable.Get(1247359836), 23);
		styleIdentifierNames.Add(StringTable.Get(1247359816), 24);
		styleIdentifierNames.Add(StringTable.Get(1247359812), 25);
		styleIdentifierNames.Add(StringTable.Get(1247359792), 26);
		styleIdentifierNames.Add(StringTable.Get(1247359788), 27);
		styleIdentifierNames.Add(StringTable.Get(1246821827), 266);
		styleIdentifierNames.Add(StringTable.Get(1247359768), 108);
		styleIdentifierNames.Add(StringTable.Get(1247359747), 109);
		styleIdentifierNames.Add(StringTable.Get(1247359734), 110);
		styleIdentifierNames.Add(StringTable.Get(1247222156), 107);
		styleIdentifierNames.Add(StringTable.Get(1247221510), 171);
		// From here the ids in each run of seven step by 14, as in 189, 203, 217, 231, 245, 259.
		// The run's first entry, 171 just above, comes before them. The blocks that follow repeat
		// this stride from nearby starting ids.
		styleIdentifierNames.Add(StringTable.Get(1247359705), 189);
		styleIdentifierNames.Add(StringTable.Get(1247359684), 203);
		styleIdentifierNames.Add(StringTable.Get(1247359655), 217);
		styleIdentifierNames.Add(StringTable.Get(1247359618), 231);
		styleIdentifierNames.Add(StringTable.Get(1247359597), 245);
		styleIdentifierNames.Add(StringTable.Get(1247359560), 259);
		styleIdentifierNames.Add(StringTable.Get(1247221550), 170);
		styleIdentifierNames.Add(StringTable.Get(1247359531), 188);
		styleIdentifierNames.Add(StringTable.Get(1247359510), 202);
		styleIdentifierNames.Add(StringTable.Get(1247359473), 216);
		styleIdentifierNames.Add(StringTable.Get(1247359452), 230);
		styleIdentifierNames.Add(StringTable.Get(1247359423), 244);
		styleIdentifierNames.Add(StringTable.Get(1247359386), 258);
		styleIdentifierNames.Add(StringTable.Get(1247221584), 169);
		styleIdentifierNames.Add(StringTable.Get(1247359365), 187);
		styleIdentifierNames.Add(StringTable.Get(1247359333), 201);
		styleIdentifierNames.Add(StringTable.Get(1247359301), 215);
		styleIdentifierNames.Add(StringTable.Get(1247359269), 229);
		styleIdentifierNames.Add(StringTable.Get(1247359237), 243);
		styleIdentifierNames.Add(StringTable.Get(1247359205), 257);
		styleIdentifierNames.Add(StringTable.Get(1247221628), 168);
		styleIdentifierNames.Add(StringTable.Get(1247359173), 186);
		styleIdentifierNames.Add(StringTable.Get(1247359148), 200);
		styleIdentifierNames.Add(StringTable.Get(1247359115), 214);
		styleIdentifierNames.Add(StringTable.Get(1247359090), 228);
		styleIdentifierNames.Add(StringTable.Get(1247359065), 242);
		styleIdentifierNames.Add(StringTable.Get(1247359040), 256);
		styleIdentifierNames.Add(StringTable.Get(1247219904), 160);
		styleIdentifierNames.Add(StringTable.Get(1247359023), 174);
		styleIdentifierNames.Add(StringTable.Get(1247358997), 192);
		styleIdentifierNames.Add(StringTable.Get(1247361011), 206);
		styleIdentifierNames.Add(StringTable.Get(1247360985), 220);
		styleIdentifierNames.Add(StringTable.Get(1247360967), 234);
		styleIdentifierNames.Add(StringTable.Get(1247360941), 248);
		styleIdentifierNames.Add(StringTable.Get(1247219939), 159);
		styleIdentifierNames.Add(StringTable.Get(1247360907), 173);
		styleIdentifierNames.Add(StringTable.Get(1247360881), 191);
		styleIdentifierNames.Add(StringTable.Get(1247360863), 205);
		styleIdentifierNames.Add(StringTable.Get(1247360837), 219);
		styleIdentifierNames.Add(StringTable.Get(1247360803), 233);
		styleIdentifierNames.Add(StringTable.Get(1247360777), 247);
		styleIdentifierNames.Add(StringTable.Get(1247219983), 158);
		styleIdentifierNames.Add(StringTable.Get(1247360759), 172);
		styleIdentifierNames.Add(StringTable.Get(1247360722), 190);
		styleIdentifierNames.Add(StringTable.Get(1247360701), 204);
		styleIdentifierNames.Add(StringTable.Get(1247360664), 218);
		styleIdentifierNames.Add(StringTable.Get(1247360635), 232);
		styleIdentifierNames.Add(StringTable.Get(1247360614), 246);
		styleIdentifierNames.Add(StringTable.Get(1247221749), 165);
		styleIdentifierNames.Add(StringTable.Get(1247360577), 183);
		styleIdentifierNames.Add(StringTable.Get(1247360556), 197);
		styleIdentifierNames.Add(StringTable.Get(1247360527), 211);
		styleIdentifierNames.Add(StringTable.Get(1247360490), 225);
		styleIdentifierNames.Add(StringTable.Get(1247360469), 239);
		styleIdentifierNames.Add(StringTable.Get(1247360432), 253);
		styleIdentifierNames.Add(StringTable.Get(1247221699), 166);
		styleIdentifierNames.Add(StringTable.Get(1247360403), 184);
		styleIdentifierNames.Add(StringTable.Get(1247360382), 198);
		styleIdentifierNames.Add(StringTable.Get(1247360345), 212);
		styleIdentifierNames.Add(StringTable.Get(1247360324), 226);
		styleIdentifierNames.Add(StringTable.Get(1247360295), 240);
		styleIdentifierNames.Add(StringTable.Get(1247360258), 254);
		styleIdentifierNames.Add(StringTable.Get(1247221657), 167);
		styleIdentifierNames.Add(StringTable.Get(1247360237), 185);
		styleIdentifierNames.Add(StringTable.Get(1247360200), 199);
		styleIdentifierNames.Add(StringTable.Get(1247360171), 213);
		styleIdentifierNames.Add(StringTable.Get(1247360150), 227);
		styleIdentifierNames.Add(StringTable.Get(1247360113), 241);
		styleIdentifierNames.Add(StringTable.Get(1247360092), 255);
		styleIdentifierNames.Add(StringTable.Get(1247219776), 163);
		styleIdentifierNames.Add(StringTable.Get(1247360063), 177);
		styleIdentifierNames.Add(StringTable.Get(1247360026), 195);
		styleIdentifierNames.Add(StringTable.Get(1247360005), 209);
		styleIdentifierNames.Add(StringTable.Get(1247357920), 223);
		styleIdentifierNames.Add(StringTable.Get(1247357891), 237);
		styleIdentifierNames.Add(StringTable.Get(1247357870), 251);
		styleIdentifierNames.Add(StringTable.Get(1247219743), 164);
		styleIdentifierNames.Add(StringTable.Get(1247357833), 182);
		styleIdentifierNames.Add(StringTable.Get(1247357812), 196);
		styleIdentifierNames.Add(StringTable.Get(1247357783), 210);
		styleIdentifierNames.Add(StringTable.Get(1247357746), 224);
		styleIdentifierNames.Add(StringTable.Get(1247357725), 238);
		styleIdentifierNames.Add(StringTable.Get(1247357688), 252);
		styleIdentifierNames.Add(StringTable.Get(1247219865), 161);
		styleIdentifierNames.Add(StringTable.Get(1247357659), 175);
		styleIdentifierNames.Add(StringTable.Get(1247357627), 193);
		styleIdentifierNames.Add(StringTable.Get(1247357595), 207);
		styleIdentifierNames.Add(StringTable.Get(1247357563), 221);
		styleIdentifierNames.Add(StringTable.Get(1247357531), 235);
		styleIdentifierNames.Add(StringTable.Get(1247357499), 249);
		styleIdentifierNames.Add(StringTable.Get(1247219828), 162);
		styleIdentifierNames.Add(StringTable.Get(1247357467), 176);
		styleIdentifierNames.Add(StringTable.Get(1247357435), 194);
		styleIdentifierNames.Add(StringTable.Get(1247357403), 208);
		styleIdentifierNames.Add(StringTable.Get(1247357371), 222);
		styleIdentifierNames.Add(StringTable.Get(1247357339), 236);
		styleIdentifierNames.Add(StringTable.Get(1247357307), 250);
		styleIdentifierNames.Add(StringTable.Get(1247220678), 142);
		styleIdentifierNames.Add(StringTable.Get(1247220617), 143);
		styleIdentifierNames.Add(StringTable.Get(1247220572), 144);
		styleIdentifierNames.Add(StringTable.Get(1247221901), 114);
		styleIdentifierNames.Add(StringTable.Get(1247221854), 115);
		styleIdentifierNames.Add(StringTable.Get(1247221807), 116);
		styleIdentifierNames.Add(StringTable.Get(1247223800), 117);
		styleIdentifierNames.Add(StringTable.Get(1247223755), 118);
		styleIdentifierNames.Add(StringTable.Get(1247223717), 119);
		styleIdentifierNames.Add(StringTable.Get(1247223671), 120);
		styleIdentifierNames.Add(StringTable.Get(1247223616), 121);
		styleIdentifierNames.Add(StringTable.Get(1247223570), 122);
		styleIdentifierNames.Add(StringTable.Get(1247223532), 123);
		styleIdentifierNames.Add(StringTable.Get(1247223486), 124);
		styleIdentifierNames.Add(StringTable.Get(1247223432), 125);
		styleIdentifierNames.Add(StringTable.Get(1247220525), 145);
		styleIdentifierNames.Add(StringTable.Get(1247220478), 146);
		styleIdentifierNames.Add(StringTable.Get(1247220129), 154);
		styleIdentifierNames.Add(StringTable.Get(1247223387), 126);
		styleIdentifierNames.Add(StringTable.Get(1247223345), 127);
		styleIdentifierNames.Add(StringTable.Get(1247223311), 128);
		styleIdentifierNames.Add(StringTable.Get(1247223269), 129);
		styleIdentifierNames.Add(StringTable.Get(1247223219), 130);
		styleIdentifierNames.Add(StringTable.Get(1247223177), 131);
		styleIdentifierNames.Add(StringTable.Get(1247223143), 132);
		styleIdentifierNames.Add(StringTable.Get(1247223101), 133);
		styleIdentifierNames.Add(StringTable.Get(1247223060), 134);
		styleIdentifierNames.Add(StringTable.Get(1247223011), 135);
		styleIdentifierNames.Add(StringTable.Get(1247222970), 136);
		styleIdentifierNames.Add(StringTable.Get(1247222929), 137);
		styleIdentifierNames.Add(StringTable.Get(1247222888), 138);
		styleIdentifierNames.Add(StringTable.Get(1247222855), 139);
		styleIdentifierNames.Add(StringTable.Get(1247222814), 140);
		styleIdentifierNames.Add(StringTable.Get(1247220725), 141);
		styleIdentifierNames.Add(StringTable.Get(1247357275), 105);
		styleIdentifierNames.Add(StringTable.Get(1247220431), 147);
		styleIdentifierNames.Add(StringTable.Get(1247222027), 111);
		styleIdentifierNames.Add(StringTable.Get(1247221991), 112);
		styleIdentifierNames.Add(StringTable.Get(1247221939), 113);
		styleIdentifierNames.Add(StringTable.Get(1247220383), 148);
		styleIdentifierNames.Add(StringTable.Get(1247220331), 149);
		styleIdentifierNames.Add(StringTable.Get(1247220101), 155);
		styleIdentifierNames.Add(StringTable.Get(1247220290), 150);
		styleIdentifierNames.Add(StringTable.Get(1247220260), 151);
		styleIdentifierNames.Add(StringTable.Get(1247220222), 152);
		// From here the ids climb one at a time from 267 to 375. The only gap is 371, which is
		// registered earlier in the list, so the run jumps from 370 straight to 372.
		styleIdentifierNames.Add(StringTable.Get(1246821784), 267);
		styleIdentifierNames.Add(StringTable.Get(1246821739), 268);
		styleIdentifierNames.Add(StringTable.Get(1246821702), 269);
		styleIdentifierNames.Add(StringTable.Get(1246821649), 270);
		styleIdentifierNames.Add(StringTable.Get(1246821612), 271);
		styleIdentifierNames.Add(StringTable.Get(1247357256), 272);
		styleIdentifierNames.Add(StringTable.Get(1246821519), 273);
		styleIdentifierNames.Add(StringTable.Get(1246821466), 274);
		styleIdentifierNames.Add(StringTable.Get(1246821427), 275);
		styleIdentifierNames.Add(StringTable.Get(1246821396), 276);
		styleIdentifierNames.Add(StringTable.Get(1246819302), 277);
		styleIdentifierNames.Add(StringTable.Get(1246819247), 278);
		styleIdentifierNames.Add(StringTable.Get(1246819188), 279);
		styleIdentifierNames.Add(StringTable.Get(1247357233), 280);
		styleIdentifierNames.Add(StringTable.Get(1247357207), 281);
		styleIdentifierNames.Add(StringTable.Get(1247357171), 282);
		styleIdentifierNames.Add(StringTable.Get(1247357151), 283);
		styleIdentifierNames.Add(StringTable.Get(1247357115), 284);
		styleIdentifierNames.Add(StringTable.Get(1247357082), 285);
		styleIdentifierNames.Add(StringTable.Get(1247357053), 286);
		styleIdentifierNames.Add(StringTable.Get(1247357008), 287);
		styleIdentifierNames.Add(StringTable.Get(1247356982), 288);
		styleIdentifierNames.Add(StringTable.Get(1247356946), 289);
		styleIdentifierNames.Add(StringTable.Get(1247358974), 290);
		styleIdentifierNames.Add(StringTable.Get(1247358938), 291);
		styleIdentifierNames.Add(StringTable.Get(1247358905), 292);
		styleIdentifierNames.Add(StringTable.Get(1247358876), 293);
		styleIdentifierNames.Add(StringTable.Get(1247358839), 294);
		styleIdentifierNames.Add(StringTable.Get(1247358805), 295);
		styleIdentifierNames.Add(StringTable.Get(1247358769), 296);
		styleIdentifierNames.Add(StringTable.Get(1247358749), 297);
		styleIdentifierNames.Add(StringTable.Get(1247358713), 298);
		styleIdentifierNames.Add(StringTable.Get(1247358680), 299);
		styleIdentifierNames.Add(StringTable.Get(1247358643), 300);
		styleIdentifierNames.Add(StringTable.Get(1247358614), 301);
		styleIdentifierNames.Add(StringTable.Get(1247358580), 302);
		styleIdentifierNames.Add(StringTable.Get(1247358544), 303);
		styleIdentifierNames.Add(StringTable.Get(1247358524), 304);
		styleIdentifierNames.Add(StringTable.Get(1247358488), 305);
		styleIdentifierNames.Add(StringTable.Get(1247358463), 306);
		styleIdentifierNames.Add(StringTable.Get(1247358418), 307);
		styleIdentifierNames.Add(StringTable.Get(1247358389), 308);
		styleIdentifierNames.Add(StringTable.Get(1247358347), 309);
		styleIdentifierNames.Add(StringTable.Get(1247358327), 310);
		styleIdentifierNames.Add(StringTable.Get(1247358291), 311);
		styleIdentifierNames.Add(StringTable.Get(1247358271), 312);
		styleIdentifierNames.Add(StringTable.Get(1247358238), 313);
		styleIdentifierNames.Add(StringTable.Get(1247358193), 314);
		styleIdentifierNames.Add(StringTable.Get(1247358164), 315);
		styleIdentifierNames.Add(StringTable.Get(1247358122), 316);
		styleIdentifierNames.Add(StringTable.Get(1247358102), 317);
		styleIdentifierNames.Add(StringTable.Get(1247358066), 318);
		styleIdentifierNames.Add(StringTable.Get(1247358046), 319);
		styleIdentifierNames.Add(StringTable.Get(1247358013), 320);
		styleIdentifierNames.Add(StringTable.Get(1247357968), 321);
		styleIdentifierNames.Add(StringTable.Get(1246818273), 322);
		styleIdentifierNames.Add(StringTable.Get(1246818237), 323);
		styleIdentifierNames.Add(StringTable.Get(1246818199), 324);
		styleIdentifierNames.Add(StringTable.Get(1246818153), 325);
		styleIdentifierNames.Add(StringTable.Get(1246818116), 326);
		styleIdentifierNames.Add(StringTable.Get(1246818062), 327);
		styleIdentifierNames.Add(StringTable.Get(1246818004), 328);
		styleIdentifierNames.Add(StringTable.Get(1247355883), 329);
		styleIdentifierNames.Add(StringTable.Get(1247355849), 330);
		styleIdentifierNames.Add(StringTable.Get(1247355829), 331);
		styleIdentifierNames.Add(StringTable.Get(1247355793), 332);
		styleIdentifierNames.Add(StringTable.Get(1247355773), 333);
		styleIdentifierNames.Add(StringTable.Get(1247355740), 334);
		styleIdentifierNames.Add(StringTable.Get(1247355703), 335);
		styleIdentifierNames.Add(StringTable.Get(1247355658), 336);
		styleIdentifierNames.Add(StringTable.Get(1247355624), 337);
		styleIdentifierNames.Add(StringTable.Get(1247355604), 338);
		styleIdentifierNames.Add(StringTable.Get(1247355568), 339);
		styleIdentifierNames.Add(StringTable.Get(1247355548), 340);
		styleIdentifierNames.Add(StringTable.Get(1247355507), 341);
		styleIdentifierNames.Add(StringTable.Get(1247355478), 342);
		styleIdentifierNames.Add(StringTable.Get(1247355433), 343);
		styleIdentifierNames.Add(StringTable.Get(1247355407), 344);
		styleIdentifierNames.Add(StringTable.Get(1247355371), 345);
		styleIdentifierNames.Add(StringTable.Get(1247355351), 346);
		styleIdentifierNames.Add(StringTable.Get(1247355315), 347);
		styleIdentifierNames.Add(StringTable.Get(1247355282), 348);
		styleIdentifierNames.Add(StringTable.Get(1247355253), 349);
		styleIdentifierNames.Add(StringTable.Get(1247355208), 350);
		styleIdentifierNames.Add(StringTable.Get(1247355182), 351);
		styleIdentifierNames.Add(StringTable.Get(1247355146), 352);
		styleIdentifierNames.Add(StringTable.Get(1247355126), 353);
		styleIdentifierNames.Add(StringTable.Get(1247355090), 354);
		styleIdentifierNames.Add(StringTable.Get(1247355057), 355);
		styleIdentifierNames.Add(StringTable.Get(1247355028), 356);
		styleIdentifierNames.Add(StringTable.Get(1247354991), 357);
		styleIdentifierNames.Add(StringTable.Get(1247354957), 358);
		styleIdentifierNames.Add(StringTable.Get(1247354921), 359);
		styleIdentifierNames.Add(StringTable.Get(1247354901), 360);
		styleIdentifierNames.Add(StringTable.Get(1247356913), 361);
		styleIdentifierNames.Add(StringTable.Get(1247356880), 362);
		styleIdentifierNames.Add(StringTable.Get(1247356843), 363);
		styleIdentifierNames.Add(StringTable.Get(1247356814), 364);
		styleIdentifierNames.Add(StringTable.Get(1247356780), 365);
		styleIdentifierNames.Add(StringTable.Get(1247356744), 366);
		styleIdentifierNames.Add(StringTable.Get(1247356724), 367);
		styleIdentifierNames.Add(StringTable.Get(1247356688), 368);
		styleIdentifierNames.Add(StringTable.Get(1247356663), 369);
		styleIdentifierNames.Add(StringTable.Get(1247356618), 370);
		styleIdentifierNames.Add(StringTable.Get(1247356589), 372);
		styleIdentifierNames.Add(StringTable.Get(1247356575), 373);
		styleIdentifierNames.Add(StringTable.Get(1247356545), 374);
		styleIdentifierNames.Add(StringTable.Get(1247356531), 375);
		// Most keys in this list are names already registered in styleIdentifierNames; the first
		// one, for instance, is the name for id 39. Their values are strings that table does not
		// hold. ResolveStringAlias turns the registered name into the other spelling, and
		// ResolveReverseStringAlias turns it back.
		styleNameAliases.Add(StringTable.Get(1247362367), StringTable.Get(1247227013));
		styleNameAliases.Add(StringTable.Get(1247770331), StringTable.Get(1247226888));
		styleNameAliases.Add(StringTable.Get(1247770282), StringTable.Get(1247227056));
		styleNameAliases.Add(StringTable.Get(1247362340), StringTable.Get(1247226963));
		styleNameAliases.Add(StringTable.Get(1247362314), StringTable.Get(1247226931));
		styleNameAliases.Add(StringTable.Get(1247362287), StringTable.Get(1247222199));
		styleNameAliases.Add(StringTable.Get(1247362262), StringTable.Get(1247227375));
		styleNameAliases.Add(StringTable.Get(1247618107), StringTable.Get(1247227239));
		styleNameAliases.Add(StringTable.Get(1247770422), StringTable.Get(1247224804));
		styleNameAliases.Add(StringTable.Get(1247362191), StringTable.Get(1247227147));
		styleNameAliases.Add(StringTable.Get(1247362160), StringTable.Get(1247227110));
		styleNameAliases.Add(StringTable.Get(1246944174), StringTable.Get(1247227305));
		styleNameAliases.Add(StringTable.Get(1247770383), StringTable.Get(1247227408));
		styleNameAliases.Add(StringTable.Get(1246944153), StringTable.Get(1247227340));
		styleNameAliases.Add(StringTable.Get(1247770605), StringTable.Get(1247226348));
		styleNameAliases.Add(StringTable.Get(1247770589), StringTable.Get(1247226305));
		styleNameAliases.Add(StringTable.Get(1247770573), StringTable.Get(1247226278));
		styleNameAliases.Add(StringTable.Get(1247770557), StringTable.Get(1247226235));
		styleNameAliases.Add(StringTable.Get(1247770541), StringTable.Get(1247226200));
		styleNameAliases.Add(StringTable.Get(1247770525), StringTable.Get(1247226173));
		styleNameAliases.Add(StringTable.Get(1247770509), StringTable.Get(1247226130));
		styleNameAliases.Add(StringTable.Get(1247770493), StringTable.Get(1247226103));
		styleNameAliases.Add(StringTable.Get(1247770477), StringTable.Get(1247226068));
		styleNameAliases.Add(StringTable.Get(1247362138), StringTable.Get(1247226037));
		styleNameAliases.Add(StringTable.Get(1247362132), StringTable.Get(1247226000));
		styleNameAliases.Add(StringTable.Get(1247362118), StringTable.Get(1247225971));
		styleNameAliases.Add(StringTable.Get(1247362096), StringTable.Get(1247225950));
		styleNameAliases.Add(StringTable.Get(1247362082), StringTable.Get(1247225913));
		styleNameAliases.Add(StringTable.Get(1247362076), StringTable.Get(1247225892));
		styleNameAliases.Add(StringTable.Get(1247362062), StringTable.Get(1247225863));
		styleNameAliases.Add(StringTable.Get(1247359992), StringTable.Get(1247227874));
		styleNameAliases.Add(StringTable.Get(1247359978), StringTable.Get(1247227853));
		styleNameAliases.Add(StringTable.Get(1247359972), StringTable.Get(1247227277));
		styleNameAliases.Add(StringTable.Get(1247655561), StringTable.Get(1247224714));
		// Unlike the entries around it, this key is not a styleIdentifierNames name. Its value is,
		// since it is the name registered as id 79.
		styleNameAliases.Add(StringTable.Get(1247356506), StringTable.Get(1247225287));
		styleNameAliases.Add(StringTable.Get(1247359944), StringTable.Get(1247224766));
		styleNameAliases.Add(StringTable.Get(1247359925), StringTable.Get(1247227192));
		styleNameAliases.Add(StringTable.Get(1247359902), StringTable.Get(1247224675));
		styleNameAliases.Add(StringTable.Get(1247359884), StringTable.Get(1247227803));
		styleNameAliases.Add(StringTable.Get(1247359864), StringTable.Get(1247227763));
		styleNameAliases.Add(StringTable.Get(1247359860), StringTable.Get(1247227723));
		styleNameAliases.Add(StringTable.Get(1247359840), StringTable.Get(1247227683));
		styleNameAliases.Add(StringTable.Get(1247359836), StringTable.Get(1247227643));
		styleNameAliases.Add(StringTable.Get(1247359816), StringTable.Get(1247227603));
		styleNameAliases.Add(StringTable.Get(1247359812), StringTable.Get(1247227563));
		styleNameAliases.Add(StringTable.Get(1247359792), StringTable.Get(1247227523));
		styleNameAliases.Add(StringTable.Get(1247359788), StringTable.Get(1247227483));
		styleNameAliases.Add(StringTable.Get(1247359768), StringTable.Get(1247222142));
		styleNameAliases.Add(StringTable.Get(1247359747), StringTable.Get(1247222126));
		styleNameAliases.Add(StringTable.Get(1247359734), StringTable.Get(1247222074));
		styleNameAliases.Add(StringTable.Get(1247357275), StringTable.Get(1247222238));
		styleNameAliases.Add(StringTable.Get(1247357256), StringTable.Get(1246821560));
		// Twenty-eight prefixes, each one a name registered in styleIdentifierNames, with ids in
		// the ranges 158 to 171, 273 to 279 and 322 to 328. Each pass adds six pairs, so the loop
		// adds 168 entries in all.
		foreach (string prefix in new string[]
		{
			StringTable.Get(1247221510), StringTable.Get(1247221550), StringTable.Get(1247221584), StringTable.Get(1247221628), StringTable.Get(1246821519), StringTable.Get(1246821466), StringTable.Get(1246821427), StringTable.Get(1246821396), StringTable.Get(1246819302), StringTable.Get(1246819247), 
			StringTable.Get(1246819188), StringTable.Get(1247219904), StringTable.Get(1247219939), StringTable.Get(1247219983), StringTable.Get(1246818273), StringTable.Get(1246818237), StringTable.Get(1246818199), StringTable.Get(1246818153), StringTable.Get(1246818116), StringTable.Get(1246818062), 
			StringTable.Get(1246818004), StringTable.Get(1247221749), StringTable.Get(1247221699), StringTable.Get(1247221657), StringTable.Get(1247219776), StringTable.Get(1247219743), StringTable.Get(1247219865), StringTable.Get(1247219828)
		})
		{
			// Key and value start with the same prefix and differ only in the added ending.
			// Resolving an alias therefore keeps the prefix and swaps only the suffix, for each of
			// the six ending pairs below.
			styleNameAliases.Add(prefix + StringTable.Get(1247356495), prefix + StringTable.Get(1247356479));
			styleNameAliases.Add(prefix + StringTable.Get(1247356461), prefix + StringTable.Get(1247356445));
			styleNameAliases.Add(prefix + StringTable.Get(1247356419), prefix + StringTable.Get(1247356403));
			styleNameAliases.Add(prefix + StringTable.Get(1247356385), prefix + StringTable.Get(1247356369));
			styleNameAliases.Add(prefix + StringTable.Get(1247356359), prefix + StringTable.Get(1247356343));
			styleNameAliases.Add(prefix + StringTable.Get(1247356325), prefix + StringTable.Get(1247356309));
		}
		// Ids 4 to 10 are registered first, then 0 to 3. Id 3 is also the fallback of
		// ParseTableWidthMode, so the last name here and an unknown name both read as 3.
		tableWidthModeNames.Add(StringTable.Get(1247356283), 4);
		tableWidthModeNames.Add(StringTable.Get(1247356276), 5);
		tableWidthModeNames.Add(StringTable.Get(1247356261), 6);
		tableWidthModeNames.Add(StringTable.Get(1247356246), 7);
		tableWidthModeNames.Add(StringTable.Get(1247356230), 8);
		tableWidthModeNames.Add(StringTable.Get(1247356214), 9);
		tableWidthModeNames.Add(StringTable.Get(1247356198), 10);
		tableWidthModeNames.Add(StringTable.Get(1247356182), 0);
		tableWidthModeNames.Add(StringTable.Get(1247356160), 1);
		tableWidthModeNames.Add(StringTable.Get(1247356146), 2);
		tableWidthModeNames.Add(StringTable.Get(1247356140), 3);
	}

	/// <summary>
	/// Checks for the Yes spelling first, then the No spelling. Anything else, including null (the
	/// != and == string operators handle null), becomes FrameType.Auto.
	/// </summary>
	internal static FrameType ParseToggleState(string value)
	{
		return ((value != StringTable.Get(1247786683)) ? (((value == StringTable.Get(1247786665)) ? FrameType.No : FrameType.Auto)) : FrameType.Yes);
	}

	/// <summary>
	/// Auto, and any value other than Yes or No, is written as an empty string. Because
	/// ParseToggleState reads the empty string as Auto, all three values round-trip.
	/// </summary>
	internal static string FormatToggleState(FrameType value)
	{
		switch (value)
		{
		case FrameType.No:
			return StringTable.Get(1247786665);
		case FrameType.Yes:
			return StringTable.Get(1247786683);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Checks for the Vertical spelling first, then the Horizontal one. Anything else, null
	/// included, yields FramesetOrientation.None.
	/// </summary>
	internal static FramesetOrientation ParseTriState(string value)
	{
		return ((value != StringTable.Get(1247738953)) ? ((!(value == StringTable.Get(1247738972))) ? FramesetOrientation.None : FramesetOrientation.Horizontal) : FramesetOrientation.Vertical);
	}

	/// <summary>
	/// None and any other unlisted value are written as an empty string, which ParseTriState reads
	/// back as None.
	/// </summary>
	internal static string FormatTriState(FramesetOrientation value)
	{
		switch (value)
		{
		case FramesetOrientation.Horizontal:
			return StringTable.Get(1247738972);
		case FramesetOrientation.Vertical:
			return StringTable.Get(1247738953);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Null is checked first because the dispatch below reads value.Length and indexes into the
	/// string.
	/// </summary>
	internal static TableStyleOptions2 ParseTableStyleOptions(string value)
	{
		if (value == null)
		{
			return TableStyleOptions2.None;
		}
		// The string's length, then one character at a fixed index, narrows the choice to at most
		// two spellings, and the full equality check decides. A new spelling has to go under its
		// own length and character case, or this switch never reaches it.
		switch (value.Length)
		{
		// Nine-character spellings are split on the character at index 4. For example, a '1' there
		// is compared only with the OddRowBanding and OddColumnBanding strings, and any other
		// nine-character input drops through to None.
		case 9:
			switch (value[4])
			{
			case '1':
				if (value == StringTable.Get(1247356126))
				{
					return TableStyleOptions2.OddRowBanding;
				}
				if (value == StringTable.Get(1247356110))
				{
					return TableStyleOptions2.OddColumnBanding;
				}
				break;
			case '2':
				if (value == StringTable.Get(1247356094))
				{
					return TableStyleOptions2.EvenRowBanding;
				}
				if (value == StringTable.Get(1247356078))
				{
					return TableStyleOptions2.EvenColumnBanding;
				}
				break;
			}
			break;
		// Eight-character spellings are split on index 5, and seven-character ones (further down)
		// on index 4. In each case a 'C' or 'R' there picks the column or the row candidate.
		case 8:
			switch (value[5])
			{
			case 'C':
				if (value == StringTable.Get(1247356062))
				{
					return TableStyleOptions2.FirstColumn;
				}
				break;
			case 'R':
				if (value == StringTable.Get(1247571147))
				{
					return TableStyleOptions2.FirstRow;
				}
				break;
			}
			break;
		case 7:
			switch (value[4])
			{
			case 'C':
				if (value == StringTable.Get(1247356047))
				{
					return TableStyleOptions2.LastColumn;
				}
				break;
			case 'R':
				if (value == StringTable.Get(1247571097))
				{
					return TableStyleOptions2.LastRow;
				}
				break;
			}
			break;
		// Six-character spellings are split on their first character, with 'n' for the top corner
		// cells and 's' for the bottom ones.
		case 6:
			switch (value[0])
			{
			case 'n':
				if (value == StringTable.Get(1247356025))
				{
					return TableStyleOptions2.TopRightCell;
				}
				if (value == StringTable.Get(1247356020))
				{
					return TableStyleOptions2.TopLeftCell;
				}
				break;
			case 's':
				if (value == StringTable.Get(1247356007))
				{
					return TableStyleOptions2.BottomRightCell;
				}
				if (value == StringTable.Get(1247355986))
				{
					return TableStyleOptions2.BottomLeftCell;
				}
				break;
			}
			break;
		// Only one ten-character spelling exists. FormatTableStyleOptions also writes it for every
		// value it has no arm for.
		case 10:
			if (value == StringTable.Get(1247355981))
			{
				return TableStyleOptions2.WholeTable;
			}
			break;
		}
		// Reached for any length or character not listed above, and for an exact mismatch inside a
		// matching case.
		return TableStyleOptions2.None;
	}

	internal static string FormatTableStyleOptions(TableStyleOptions2 value)
	{
		// None, and any value without an arm of its own, is written as the WholeTable spelling.
		// Parsing that output gives WholeTable, so only the named values round-trip unchanged.
		return value switch
		{
			TableStyleOptions2.OddRowBanding => StringTable.Get(1247356126), 
			TableStyleOptions2.OddColumnBanding => StringTable.Get(1247356110), 
			TableStyleOptions2.EvenRowBanding => StringTable.Get(1247356094), 
			TableStyleOptions2.EvenColumnBanding => StringTable.Get(1247356078), 
			TableStyleOptions2.FirstColumn => StringTable.Get(1247356062), 
			TableStyleOptions2.FirstRow => StringTable.Get(1247571147), 
			TableStyleOptions2.LastColumn => StringTable.Get(1247356047), 
			TableStyleOptions2.LastRow => StringTable.Get(1247571097), 
			TableStyleOptions2.TopRightCell => StringTable.Get(1247356025), 
			TableStyleOptions2.TopLeftCell => StringTable.Get(1247356020), 
			TableStyleOptions2.BottomRightCell => StringTable.Get(1247356007), 
			TableStyleOptions2.BottomLeftCell => StringTable.Get(1247355986), 
			TableStyleOptions2.WholeTable => StringTable.Get(1247355981), 
			_ => StringTable.Get(1247355981), 
		};
	}

	/// <summary>
	/// Id 0 is the fallback given to GetIdOrDefault, and it is also a registered id. An unmatched
	/// name and the first pitch name therefore give the same FontPitch.
	/// </summary>
	internal static FontPitch ParseFontPitch(string value)
	{
		return (FontPitch)fontPitchNames.GetIdOrDefault(value, 0);
	}

	/// <summary>
	/// An empty string is the fallback for ids not in the table, for example a FontPitch cast from
	/// an integer outside 0 to 2.
	/// </summary>
	internal static string FormatFontPitch(FontPitch value)
	{
		return fontPitchNames.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Falls back to id 1, which is also a registered size. An unknown name therefore gives the
	/// same result as that name does.
	/// </summary>
	internal static RelativeVerticalSize ParseRelativeVerticalSize(string value)
	{
		return (RelativeVerticalSize)verticalSizeNames.GetIdOrDefault(value, 1);
	}

	/// <summary>
	/// Uses an empty string as the fallback for a value that has no registered name.
	/// </summary>
	internal static string FormatRelativeVerticalSize(RelativeVerticalSize value)
	{
		return verticalSizeNames.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Like the vertical version, this falls back to id 1, a registered id, but it reads
	/// horizontalSizeNames, whose ids 2 and 3 use other spellings.
	/// </summary>
	internal static RelativeHorizontalSize ParseRelativeHorizontalSize(string value)
	{
		return (RelativeHorizontalSize)horizontalSizeNames.GetIdOrDefault(value, 1);
	}

	/// <summary>
	/// Uses an empty string as the fallback for a value with no registered name.
	/// </summary>
	internal static string FormatRelativeHorizontalSize(RelativeHorizontalSize value)
	{
		return horizontalSizeNames.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// The fallback is fixed at id 0. Callers that need another fallback use
	/// ParseRelativeVerticalPositionWithDefault, which reads the same table.
	/// </summary>
	internal static RelativeVerticalPosition ParseRelativeVerticalPosition(string value)
	{
		return (RelativeVerticalPosition)verticalPositionNames.GetIdOrDefault(value, 0);
	}

	/// <summary>
	/// Reads the same table as ParseRelativeVerticalPosition, but the caller supplies the fallback,
	/// so an unknown name can map to something other than id 0.
	/// </summary>
	internal static RelativeVerticalPosition ParseRelativeVerticalPositionWithDefault(string value, RelativeVerticalPosition defaultValue)
	{
		return (RelativeVerticalPosition)verticalPositionNames.GetIdOrDefault(value, (int)defaultValue);
	}

	/// <summary>
	/// Uses an empty string as the fallback for a value with no registered name.
	/// </summary>
	internal static string FormatRelativeVerticalPosition(RelativeVerticalPosition value)
	{
		return verticalPositionNames.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Falls back to id 2, which also has a registered name, so an unknown name reads the same as
	/// that spelling.
	/// </summary>
	internal static RelativeHorizontalPosition ParseRelativeHorizontalPosition(string value)
	{
		return (RelativeHorizontalPosition)horizontalPositionNames.GetIdOrDefault(value, 2);
	}

	/// <summary>
	/// Checks one extra spelling first, with ordinal (case-sensitive) comparison, and returns Page
	/// for it. That spelling is not in horizontalPositionNames, where it would get the fallback id
	/// 2. Since value.Equals is an instance call, value must not be null here.
	/// </summary>
	internal static RelativeHorizontalPosition ParseRelativeHorizontalPositionWithPage(string value)
	{
		return value.Equals(StringTable.Get(1247259767), System.StringComparison.Ordinal) ? RelativeHorizontalPosition.Page : ParseRelativeHorizontalPosition(value);
	}

	/// <summary>
	/// Uses an empty string as the fallback for a value with no registered name.
	/// </summary>
	internal static string FormatRelativeHorizontalPosition(RelativeHorizontalPosition value)
	{
		return horizontalPositionNames.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Falls back to id 0, a registered alignment, so an unmatched name reads the same as that
	/// name.
	/// </summary>
	internal static HorizontalAlignment ParseHorizontalAlignment(string value)
	{
		return (HorizontalAlignment)horizontalAlignmentNames.GetIdOrDefault(value, 0);
	}

	internal static string FormatHorizontalAlignment(HorizontalAlignment value)
	{
		return horizontalAlignmentNames.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Falls back to id 0, as in the horizontal version, but reads verticalAlignmentNames, whose
	/// ids 1 and 3 use other keys.
	/// </summary>
	internal static VerticalAlignment ParseVerticalAlignment(string value)
	{
		return (VerticalAlignment)verticalAlignmentNames.GetIdOrDefault(value, 0);
	}

	internal static string FormatVerticalAlignment(VerticalAlignment value)
	{
		return verticalAlignmentNames.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Falls back to 4094 cast to StyleIdentifier, a number outside the ids 0 to 375 registered in
	/// the table. Callers can therefore tell an unknown name apart from any registered one.
	/// </summary>
	internal static StyleIdentifier ParseStyleIdentifier(string value)
	{
		return (StyleIdentifier)styleIdentifierNames.GetIdOrDefault(value, 4094);
	}

	/// <summary>
	/// The caller supplies the fallback name. A value with no registered name, such as the 4094
	/// that ParseStyleIdentifier returns for unknown names, comes back as that fallback.
	/// </summary>
	internal static string FormatStyleIdentifier(StyleIdentifier value, string defaultName)
	{
		return styleIdentifierNames.GetNameOrDefault((int)value, defaultName);
	}

	/// <summary>
	/// Passes the input both as the key and as the fallback argument, and looks up by key, which is
	/// the direction each pair in styleNameAliases was added in.
	/// </summary>
	internal static string ResolveStringAlias(string value)
	{
		return styleNameAliases.GetValueOrDefault(value, value);
	}

	/// <summary>
	/// Looks up by value instead of by key, again with the input as the fallback. It undoes
	/// ResolveStringAlias for the pairs in styleNameAliases.
	/// </summary>
	internal static string ResolveReverseStringAlias(string value)
	{
		return styleNameAliases.GetKeyOrDefault(value, value);
	}

	/// <summary>
	/// Falls back to id 3, which is also registered. An unknown name and that registered name
	/// therefore give the same TableWidthMode.
	/// </summary>
	internal static TableWidthMode ParseTableWidthMode(string value)
	{
		return (TableWidthMode)tableWidthModeNames.GetIdOrDefault(value, 3);
	}

	/// <summary>
	/// Uses an empty string as the fallback for a mode with no registered name.
	/// </summary>
	internal static string FormatTableWidthMode(TableWidthMode value)
	{
		return tableWidthModeNames.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// The input is lower-cased first, so the match ignores case. Because ToLower is an instance
	/// call, value must not be null.
	/// </summary>
	internal static PreferredWidthType ParsePreferredWidthType(string value)
	{
		// ToLower with no argument uses the current culture's rules. The comparisons below use the
		// plain == operator on the lowered string.
		string lower = value.ToLower();
		if (lower == StringTable.Get(1247036966))
		{
			return PreferredWidthType.Percent;
		}
		if (lower == StringTable.Get(1247355964))
		{
			return PreferredWidthType.Points;
		}
		if (lower == StringTable.Get(1247159308))
		{
			return PreferredWidthType.Auto;
		}
		// This spelling yields the enum's zero value through a cast, not a named member. The same
		// string is the TextureNil spelling in ParseTextureIndex.
		if (lower == StringTable.Get(1246911370))
		{
			return (PreferredWidthType)0;
		}
		// Unmatched input falls back to Auto, the same result as the Auto spelling above, so the
		// two cannot be told apart afterwards.
		return PreferredWidthType.Auto;
	}

	/// <summary>
	/// Only Percent, Points and Auto have spellings here. Any other value, including the zero value
	/// that ParsePreferredWidthType can return, is written as an empty string, which that method
	/// reads back as Auto.
	/// </summary>
	internal static string FormatPreferredWidthType(PreferredWidthType value)
	{
		return value switch
		{
			PreferredWidthType.Percent => StringTable.Get(1247036966), 
			PreferredWidthType.Points => StringTable.Get(1247355964), 
			PreferredWidthType.Auto => StringTable.Get(1247159308), 
			_ => string.Empty, 
		};
	}

	/// <summary>
	/// Null is checked first because the switch reads value.Length. It gives TextureNone, the same
	/// as the explicit none spelling and as any unmatched input.
	/// </summary>
	internal static TextureIndex ParseTextureIndex(string value)
	{
		if (value == null)
		{
			return TextureIndex.TextureNone;
		}
		// The length and then one character narrow the candidates, and full equality decides. Most
		// textures have two accepted spellings of different lengths, the same two that
		// FormatTextureIndex chooses between with alternateForm.
		switch (value.Length)
		{
		// Five-character spellings are split on the character at index 3. A digit there picks a
		// percentage group, for example '1' for 10, 12.5 and 15 percent, while 'a', 'i' and '-'
		// pick none, solid and 5 percent.
		case 5:
			switch (value[3])
			{
			case 'a':
				if (value == StringTable.Get(1247252494))
				{
					return TextureIndex.TextureNone;
				}
				break;
			case 'i':
				if (value == StringTable.Get(1247257348))
				{
					return TextureIndex.TextureSolid;
				}
				break;
			case '-':
				if (value == StringTable.Get(1247355946))
				{
					return TextureIndex.Texture5Percent;
				}
				break;
			// For example, the string FormatTextureIndex writes for Texture10Percent when
			// alternateForm is true is five characters long with '1' at index 3, so it is matched
			// here and parsed back to Texture10Percent.
			case '1':
				if (value == StringTable.Get(1247256748))
				{
					return TextureIndex.Texture10Percent;
				}
				if (value == StringTable.Get(1247355942))
				{
					return TextureIndex.Texture12Pt5Percent;
				}
				if (value == StringTable.Get(1247355922))
				{
					return TextureIndex.Texture15Percent;
				}
				break;
			case '2':
				if (value == StringTable.Get(1247256728))
				{
					return TextureIndex.Texture20Percent;
				}
				if (value == StringTable.Get(1247256724))
				{
					return TextureIndex.Texture25Percent;
				}
				break;
			case '3':
				if (value == StringTable.Get(1247256704))
				{
					return TextureIndex.Texture30Percent;
				}
				if (value == StringTable.Get(1247355918))
				{
					return TextureIndex.Texture35Percent;
				}
				if (value == StringTable.Get(1247353850))
				{
					return TextureIndex.Texture37Pt5Percent;
				}
				break;
			case '4':
				if (value == StringTable.Get(1247256700))
				{
					return TextureIndex.Texture40Percent;
				}
				if (value == StringTable.Get(1247353846))
				{
					return TextureIndex.Texture45Percent;
				}
				break;
			case '5':
				if (value == StringTable.Get(1247256680))
				{
					return TextureIndex.Texture50Percent;
				}
				if (value == StringTable.Get(1247353826))
				{
					return TextureIndex.Texture55Percent;
				}
				break;
			case '6':
				if (value == StringTable.Get(1247256676))
				{
					return TextureIndex.Texture60Percent;
				}
				if (value == StringTable.Get(1247353822))
				{
					return TextureIndex.Texture62Pt5Percent;
				}
				if (value == StringTable.Get(1247353802))
				{
					return TextureIndex.Texture65Percent;
				}
				break;
			case '7':
				if (value == StringTable.Get(1247256656))
				{
					return TextureIndex.Texture70Percent;
				}
				if (value == StringTable.Get(1247256652))
				{
					return TextureIndex.Texture75Percent;
				}
				break;
			case '8':
				if (value == StringTable.Get(1247256632))
				{
					return TextureIndex.Texture80Percent;
				}
				if (value == StringTable.Get(1247353798))
				{
					return TextureIndex.Texture85Percent;
				}
				if (value == StringTable.Get(1247353778))
				{
					return TextureIndex.Texture87Pt5Percent;
				}
				break;
			case '9':
				if (value == StringTable.Get(1247256628))
				{
					return TextureIndex.Texture90Percent;
				}
				if (value == StringTable.Get(1247353774))
				{
					return TextureIndex.Texture95Percent;
				}
				break;
			}
			break;
		// Ten-character spellings are split on their first character. Each case here holds
		// spellings for two different dark patterns, one written in the alternate form and one in
		// the normal form.
		case 10:
			switch (value[0])
			{
			case 'd':
				if (value == StringTable.Get(1247262638))
				{
					return TextureIndex.TextureDarkDiagonalUp;
				}
				if (value == StringTable.Get(1247353711))
				{
					return TextureIndex.TextureDarkDiagonalCross;
				}
				break;
			case 'h':
				if (value == StringTable.Get(1247353754))
				{
					return TextureIndex.TextureDarkHorizontal;
				}
				if (value == StringTable.Get(1247353737))
				{
					return TextureIndex.TextureDarkCross;
				}
				break;
			case 'v':
				if (value == StringTable.Get(1247353720))
				{
					return TextureIndex.TextureDarkVertical;
				}
				break;
			}
			break;
		// Eleven-character spellings are the normal (non-alternate) forms of the dark horizontal,
		// vertical and upward-diagonal patterns.
		case 11:
			switch (value[0])
			{
			case 'd':
				if (value == StringTable.Get(1247353650))
				{
					return TextureIndex.TextureDarkDiagonalUp;
				}
				break;
			case 'h':
				if (value == StringTable.Get(1247353694))
				{
					return TextureIndex.TextureDarkHorizontal;
				}
				break;
			case 'v':
				if (value == StringTable.Get(1247353676))
				{
					return TextureIndex.TextureDarkVertical;
				}
				break;
			}
			break;
		case 9:
			switch (value[0])
			{
			case 'd':
				if (value == StringTable.Get(1247258384))
				{
					return TextureIndex.TextureDarkDiagonalCross;
				}
				break;
			case 'h':
				if (value == StringTable.Get(1247353590))
				{
					return TextureIndex.TextureDarkCross;
				}
				break;
			}
			break;
		case 14:
			switch (value[4])
			{
			case 'D':
				if (value == StringTable.Get(1247353532))
				{
					return TextureIndex.TextureDiagonalUp;
				}
				break;
			case 'H':
				if (value == StringTable.Get(1247353574))
				{
					return TextureIndex.TextureHorizontal;
				}
				break;
			case 'V':
				if (value == StringTable.Get(1247353545))
				{
					return TextureIndex.TextureVertical;
				}
				break;
			}
			break;
		case 16:
			switch (value[5])
			{
			case 'd':
				if (value == StringTable.Get(1247353457))
				{
					return TextureIndex.TextureDiagonalUp;
				}
				break;
			case 'h':
				if (value == StringTable.Get(1247353511))
				{
					return TextureIndex.TextureHorizontal;
				}
				break;
			case 'v':
				if (value == StringTable.Get(1247353480))
				{
					return TextureIndex.TextureVertical;
				}
				break;
			}
			break;
		case 13:
			switch (value[4])
			{
			case 'D':
				if (value == StringTable.Get(1247353355))
				{
					return TextureIndex.TextureDiagonalCross;
				}
				break;
			case 'H':
				if (value == StringTable.Get(1247353383))
				{
					return TextureIndex.TextureCross;
				}
				break;
			}
			break;
		case 15:
			switch (value[5])
			{
			case 'd':
				if (value == StringTable.Get(1247353313))
				{
					return TextureIndex.TextureDiagonalCross;
				}
				break;
			case 'h':
				if (value == StringTable.Get(1247353343))
				{
					return TextureIndex.TextureCross;
				}
				break;
			}
			break;
		// Lengths 17 and 19 are the two spellings of TextureDarkDiagonalDown, and lengths 21 and
		// 24 below are the two spellings of TextureDiagonalDown. Each has only one candidate, so
		// there is no character check.
		case 17:
			if (value == StringTable.Get(1247353632))
			{
				return TextureIndex.TextureDarkDiagonalDown;
			}
			break;
		case 19:
			if (value == StringTable.Get(1247353608))
			{
				return TextureIndex.TextureDarkDiagonalDown;
			}
			break;
		case 21:
			if (value == StringTable.Get(1247353434))
			{
				return TextureIndex.TextureDiagonalDown;
			}
			break;
		case 24:
			if (value == StringTable.Get(1247353414))
			{
				return TextureIndex.TextureDiagonalDown;
			}
			break;
		// Six-character percentage spellings are split on index 4 rather than index 3, one
		// position later than the five-character forms. These are the strings FormatTextureIndex
		// writes when alternateForm is false.
		case 6:
			switch (value[4])
			{
			case '1':
				if (value == StringTable.Get(1247353291))
				{
					return TextureIndex.Texture10Percent;
				}
				if (value == StringTable.Get(1247353286))
				{
					return TextureIndex.Texture12Pt5Percent;
				}
				if (value == StringTable.Get(1247353265))
				{
					return TextureIndex.Texture15Percent;
				}
				break;
			case '2':
				if (value == StringTable.Get(1247353260))
				{
					return TextureIndex.Texture20Percent;
				}
				if (value == StringTable.Get(1247353247))
				{
					return TextureIndex.Texture25Percent;
				}
				break;
			case '3':
				if (value == StringTable.Get(1247353226))
				{
					return TextureIndex.Texture30Percent;
				}
				if (value == StringTable.Get(1247353221))
				{
					return TextureIndex.Texture35Percent;
				}
				if (value == StringTable.Get(1247353200))
				{
					return TextureIndex.Texture37Pt5Percent;
				}
				break;
			case '4':
				if (value == StringTable.Get(1247353187))
				{
					return TextureIndex.Texture40Percent;
				}
				if (value == StringTable.Get(1247353182))
				{
					return TextureIndex.Texture45Percent;
				}
				break;
			case '5':
				if (value == StringTable.Get(1247353161))
				{
					return TextureIndex.Texture50Percent;
				}
				if (value == StringTable.Get(1247353156))
				{
					return TextureIndex.Texture55Percent;
				}
				break;
			case '6':
				if (value == StringTable.Get(1247353143))
				{
					return TextureIndex.Texture60Percent;
				}
				if (value == StringTable.Get(1247353122))
				{
					return TextureIndex.Texture62Pt5Percent;
				}
				if (value == StringTable.Get(1247353117))
				{
					return TextureIndex.Texture65Percent;
				}
				break;
			case '7':
				if (value == StringTable.Get(1247353096))
				{
					return TextureIndex.Texture70Percent;
				}
				if (value == StringTable.Get(1247353083))
				{
					return TextureIndex.Texture75Percent;
				}
				break;
			case '8':
				if (value == StringTable.Get(1247353078))
				{
					return TextureIndex.Texture80Percent;
				}
				if (value == StringTable.Get(1247353057))
				{
					return TextureIndex.Texture85Percent;
				}
				if (value == StringTable.Get(1247353052))
				{
					return TextureIndex.Texture87Pt5Percent;
				}
				break;
			case '9':
				if (value == StringTable.Get(1247353039))
				{
					return TextureIndex.Texture90Percent;
				}
				if (value == StringTable.Get(1247353018))
				{
					return TextureIndex.Texture95Percent;
				}
				break;
			}
			break;
		// The only three-character spelling gives TextureNil. FormatTextureIndex also writes this
		// string for any value it has no case for.
		case 3:
			if (value == StringTable.Get(1246911370))
			{
				return TextureIndex.TextureNil;
			}
			break;
		// The four-character spelling is the alternate form of Texture5Percent, while its normal
		// form is handled in the five-character '-' case.
		case 4:
			if (value == StringTable.Get(1247256759))
			{
				return TextureIndex.Texture5Percent;
			}
			break;
		}
		// Reached for unlisted lengths and for mismatches inside a matching case, so a misspelled
		// texture reads as TextureNone.
		return TextureIndex.TextureNone;
	}

	/// <summary>
	/// For most values, alternateForm picks between two spellings, and in every such pair the
	/// alternate one is the shorter. Both spellings parse back in ParseTextureIndex. For example,
	/// Texture10Percent is written in its six-character form when alternateForm is false and its
	/// five-character form when it is true.
	/// </summary>
	internal static string FormatTextureIndex(TextureIndex value, bool alternateForm)
	{
		switch (value)
		{
		// None, Nil and Solid have one spelling each, so alternateForm does not affect them.
		case TextureIndex.TextureNone:
			return StringTable.Get(1247252494);
		case TextureIndex.TextureNil:
			return StringTable.Get(1246911370);
		case TextureIndex.TextureSolid:
			return StringTable.Get(1247257348);
		case TextureIndex.TextureDarkHorizontal:
			// The normal form here is eleven characters and the alternate form ten. Both are
			// matched under 'h' in ParseTextureIndex.
			if (!alternateForm)
			{
				return StringTable.Get(1247353694);
			}
			return StringTable.Get(1247353754);
		case TextureIndex.TextureDarkVertical:
			if (!alternateForm)
			{
				return StringTable.Get(1247353676);
			}
			return StringTable.Get(1247353720);
		case TextureIndex.TextureDarkDiagonalDown:
			if (!alternateForm)
			{
				return StringTable.Get(1247353608);
			}
			return StringTable.Get(1247353632);
		case TextureIndex.TextureDarkDiagonalUp:
			if (!alternateForm)
			{
				return StringTable.Get(1247353650);
			}
			return StringTable.Get(1247262638);
		case TextureIndex.TextureDarkCross:
			if (!alternateForm)
			{
				return StringTable.Get(1247353737);
			}
			return StringTable.Get(1247353590);
		case TextureIndex.TextureDarkDiagonalCross:
			if (!alternateForm)
			{
				return StringTable.Get(1247353711);
			}
			return StringTable.Get(1247258384);
		case TextureIndex.TextureHorizontal:
			if (!alternateForm)
			{
				return StringTable.Get(1247353511);
			}
			return StringTable.Get(1247353574);
		case TextureIndex.TextureVertical:
			if (!alternateForm)
			{
				return StringTable.Get(1247353480);
			}
			return StringTable.Get(1247353545);
		case TextureIndex.TextureDiagonalDown:
			if (!alternateForm)
			{
				return StringTable.Get(1247353414);
			}
			return StringTable.Get(1247353434);
		case TextureIndex.TextureDiagonalUp:
			if (!alternateForm)
			{
				return StringTable.Get(1247353457);
			}
			return StringTable.Get(1247353532);
		case TextureIndex.TextureCross:
			if (!alternateForm)
			{
				return StringTable.Get(1247353343);
			}
			return StringTable.Get(1247353383);
		case TextureIndex.TextureDiagonalCross:
			if (!alternateForm)
			{
				return StringTable.Get(1247353313);
			}
			return StringTable.Get(1247353355);
		// The normal form is the five-character spelling with '-' at index 3. The alternate form
		// is the only four-character spelling that ParseTextureIndex accepts.
		case TextureIndex.Texture5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247355946);
			}
			return StringTable.Get(1247256759);
		case TextureIndex.Texture10Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353291);
			}
			return StringTable.Get(1247256748);
		case TextureIndex.Texture12Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353286);
			}
			return StringTable.Get(1247355942);
		case TextureIndex.Texture15Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353265);
			}
			return StringTable.Get(1247355922);
		case TextureIndex.Texture20Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353260);
			}
			return StringTable.Get(1247256728);
		case TextureIndex.Texture25Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353247);
			}
			return StringTable.Get(1247256724);
		case TextureIndex.Texture30Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353226);
			}
			return StringTable.Get(1247256704);
		case TextureIndex.Texture35Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353221);
			}
			return StringTable.Get(1247355918);
		case TextureIndex.Texture37Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353200);
			}
			return StringTable.Get(1247353850);
		case TextureIndex.Texture40Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353187);
			}
			return StringTable.Get(1247256700);
		case TextureIndex.Texture45Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353182);
			}
			return StringTable.Get(1247353846);
		case TextureIndex.Texture50Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353161);
			}
			return StringTable.Get(1247256680);
		case TextureIndex.Texture55Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353156);
			}
			return StringTable.Get(1247353826);
		case TextureIndex.Texture60Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353143);
			}
			return StringTable.Get(1247256676);
		case TextureIndex.Texture62Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353122);
			}
			return StringTable.Get(1247353822);
		case TextureIndex.Texture65Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353117);
			}
			return StringTable.Get(1247353802);
		case TextureIndex.Texture70Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353096);
			}
			return StringTable.Get(1247256656);
		case TextureIndex.Texture75Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353083);
			}
			return StringTable.Get(1247256652);
		case TextureIndex.Texture80Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353078);
			}
			return StringTable.Get(1247256632);
		case TextureIndex.Texture85Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353057);
			}
			return StringTable.Get(1247353798);
		case TextureIndex.Texture87Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353052);
			}
			return StringTable.Get(1247353778);
		case TextureIndex.Texture90Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353039);
			}
			return StringTable.Get(1247256628);
		case TextureIndex.Texture95Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353018);
			}
			return StringTable.Get(1247353774);
		// From here on, the half-step values reuse a neighbouring percentage's spellings. For
		// example, Texture2Pt5Percent writes exactly what Texture5Percent writes, so parsing the
		// output gives Texture5Percent, not the original value.
		case TextureIndex.Texture2Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247355946);
			}
			return StringTable.Get(1247256759);
		case TextureIndex.Texture7Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353291);
			}
			return StringTable.Get(1247256748);
		case TextureIndex.Texture17Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353260);
			}
			return StringTable.Get(1247256728);
		case TextureIndex.Texture22Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353247);
			}
			return StringTable.Get(1247256724);
		case TextureIndex.Texture27Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353226);
			}
			return StringTable.Get(1247256704);
		case TextureIndex.Texture32Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353221);
			}
			return StringTable.Get(1247355918);
		// In this group, 42.5 and 47.5 percent reuse the 40 and 45 percent spellings. Further
		// down, 77.5 and 82.5 use the 80 and 85 percent ones, and 92.5 and 97.5 the 90 and 95
		// percent ones.
		case TextureIndex.Texture42Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353187);
			}
			return StringTable.Get(1247256700);
		case TextureIndex.Texture47Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353182);
			}
			return StringTable.Get(1247353846);
		case TextureIndex.Texture52Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353161);
			}
			return StringTable.Get(1247256680);
		case TextureIndex.Texture57Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353156);
			}
			return StringTable.Get(1247353826);
		case TextureIndex.Texture67Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353117);
			}
			return StringTable.Get(1247353802);
		case TextureIndex.Texture72Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353096);
			}
			return StringTable.Get(1247256656);
		case TextureIndex.Texture77Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353078);
			}
			return StringTable.Get(1247256632);
		case TextureIndex.Texture82Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353057);
			}
			return StringTable.Get(1247353798);
		case TextureIndex.Texture92Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353039);
			}
			return StringTable.Get(1247256628);
		case TextureIndex.Texture97Pt5Percent:
			if (!alternateForm)
			{
				return StringTable.Get(1247353018);
			}
			return StringTable.Get(1247353774);
		// Any value without a case is written as the TextureNil spelling, so it parses back as
		// TextureNil.
		default:
			return StringTable.Get(1246911370);
		}
	}

	/// <summary>
	/// Every orientation has three accepted spellings of different lengths. Only the shortest ones,
	/// two or three characters long, call context.MarkStrict() before returning. So context is
	/// touched, and must be non-null, only when one of those spellings matches.
	/// </summary>
	internal static TextOrientation ParseTextOrientation(string value, LoadContext context)
	{
		if (value != null)
		{
			switch (value.Length)
			{
			// The two-character spellings are split on their first character. Each one calls
			// MarkStrict and then returns Upward, Horizontal or Downward.
			case 2:
				switch (value[0])
				{
				case 'l':
					if (value == StringTable.Get(1247341247))
					{
						context.MarkStrict();
						return TextOrientation.Upward;
					}
					break;
				case 't':
					if (value == StringTable.Get(1247741532))
					{
						context.MarkStrict();
						return TextOrientation.Horizontal;
					}
					break;
				case 'r':
					if (value == StringTable.Get(1247341248))
					{
						context.MarkStrict();
						return TextOrientation.Downward;
					}
					break;
				}
				break;
			// The four-character spellings are what FormatTextOrientation writes for these three
			// orientations when alternateForm is true but the mode is not Strict. They do not call
			// MarkStrict.
			case 4:
				switch (value[0])
				{
				case 'b':
					if (value == StringTable.Get(1247353013))
					{
						return TextOrientation.Upward;
					}
					break;
				case 'l':
					if (value == StringTable.Get(1247352994))
					{
						return TextOrientation.Horizontal;
					}
					break;
				case 't':
					if (value == StringTable.Get(1247352991))
					{
						return TextOrientation.Downward;
					}
					break;
				}
				break;
			// Five-character spellings are split on index 2. A '-' there covers three spellings,
			// the normal forms of Upward, Horizontal and Downward. A 'T', 'R' or 'L' picks the
			// alternate form of one of the three FarEast orientations.
			case 5:
				switch (value[2])
				{
				case '-':
					if (value == StringTable.Get(1247738516))
					{
						return TextOrientation.Upward;
					}
					if (value == StringTable.Get(1247608959))
					{
						return TextOrientation.Horizontal;
					}
					if (value == StringTable.Get(1247608939))
					{
						return TextOrientation.Downward;
					}
					break;
				case 'T':
					if (value == StringTable.Get(1247352980))
					{
						return TextOrientation.HorizontalRotatedFarEast;
					}
					break;
				case 'R':
					if (value == StringTable.Get(1247352960))
					{
						return TextOrientation.VerticalFarEast;
					}
					break;
				case 'L':
					if (value == StringTable.Get(1247352956))
					{
						return TextOrientation.VerticalRotatedFarEast;
					}
					break;
				}
				break;
			// The three-character spellings are the strict forms of the three FarEast
			// orientations, and like the two-character ones they call MarkStrict.
			case 3:
				switch (value[0])
				{
				case 'l':
					if (value == StringTable.Get(1247352924))
					{
						context.MarkStrict();
						return TextOrientation.VerticalRotatedFarEast;
					}
					break;
				case 't':
					if (value == StringTable.Get(1247352936))
					{
						context.MarkStrict();
						return TextOrientation.HorizontalRotatedFarEast;
					}
					break;
				case 'r':
					if (value == StringTable.Get(1247352934))
					{
						context.MarkStrict();
						return TextOrientation.VerticalFarEast;
					}
					break;
				}
				break;
			// Seven-character spellings, split on index 3, are the normal forms of the FarEast
			// orientations.
			case 7:
				switch (value[3])
				{
				case 't':
					if (value == StringTable.Get(1247765405))
					{
						return TextOrientation.HorizontalRotatedFarEast;
					}
					break;
				case 'r':
					if (value == StringTable.Get(1247765391))
					{
						return TextOrientation.VerticalFarEast;
					}
					break;
				case 'l':
					if (value == StringTable.Get(1247765369))
					{
						return TextOrientation.VerticalRotatedFarEast;
					}
					break;
				}
				break;
			}
		}
		// Null, unlisted lengths and mismatches all give Horizontal, the same as the Horizontal
		// spellings themselves.
		return TextOrientation.Horizontal;
	}

	/// <summary>
	/// Each orientation has three outputs. With alternateForm false the result is the normal
	/// spelling and mode is ignored; with alternateForm true it is the shorter alternate spelling;
	/// and with alternateForm true and mode Strict it is the shortest spelling, which
	/// ParseTextOrientation reads with a MarkStrict call.
	/// </summary>
	internal static string FormatTextOrientation(TextOrientation value, bool alternateForm, ExportMode3 mode)
	{
		// Strict mode only matters together with alternateForm; with alternateForm false, this
		// flag is never consulted.
		bool strictForm = alternateForm && mode == ExportMode3.Strict;
		switch (value)
		{
		case TextOrientation.Upward:
			// For example, Upward with alternateForm false gives the five-character spelling that
			// has '-' at index 2. With alternateForm true in a non-Strict mode it gives the
			// four-character spelling that starts with 'b'. In Strict mode it gives the
			// two-character spelling that makes the parser call MarkStrict.
			if (!alternateForm)
			{
				return StringTable.Get(1247738516);
			}
			if (!strictForm)
			{
				return StringTable.Get(1247353013);
			}
			return StringTable.Get(1247341247);
		case TextOrientation.Horizontal:
			if (!alternateForm)
			{
				return StringTable.Get(1247608959);
			}
			if (!strictForm)
			{
				return StringTable.Get(1247352994);
			}
			return StringTable.Get(1247741532);
		case TextOrientation.HorizontalRotatedFarEast:
			if (!alternateForm)
			{
				return StringTable.Get(1247765405);
			}
			if (!strictForm)
			{
				return StringTable.Get(1247352980);
			}
			return StringTable.Get(1247352936);
		case TextOrientation.VerticalFarEast:
			if (!alternateForm)
			{
				return StringTable.Get(1247765391);
			}
			if (!strictForm)
			{
				return StringTable.Get(1247352960);
			}
			return StringTable.Get(1247352934);
		case TextOrientation.Downward:
			if (!alternateForm)
			{
				return StringTable.Get(1247608939);
			}
			if (!strictForm)
			{
				return StringTable.Get(1247352991);
			}
			return StringTable.Get(1247341248);
		case TextOrientation.VerticalRotatedFarEast:
			if (!alternateForm)
			{
				return StringTable.Get(1247765369);
			}
			if (!strictForm)
			{
				return StringTable.Get(1247352956);
			}
			return StringTable.Get(1247352924);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Integers 0 to 4 map one-to-one onto the five kinds. FormatLineStyleKind reverses this, so
	/// those values round-trip.
	/// </summary>
	internal static LineStyleKind ParseLineStyleKind(int value)
	{
		switch (value)
		{
		case 0:
			return LineStyleKind.None;
		case 1:
			return LineStyleKind.Single;
		case 2:
			return LineStyleKind.Double;
		case 3:
			return LineStyleKind.Dotted;
		case 4:
			return LineStyleKind.Dashed;
		// Negative numbers and anything above 4 become Single, the same result as 1.
		default:
			return LineStyleKind.Single;
		}
	}

	/// <summary>
	/// Any value other than the five named kinds is written as 1, which ParseLineStyleKind reads
	/// back as Single.
	/// </summary>
	internal static int FormatLineStyleKind(LineStyleKind value)
	{
		return value switch
		{
			LineStyleKind.None => 0, 
			LineStyleKind.Single => 1, 
			LineStyleKind.Double => 2, 
			LineStyleKind.Dotted => 3, 
			LineStyleKind.Dashed => 4, 
			_ => 1, 
		};
	}
}
