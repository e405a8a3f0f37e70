/*
 * Converts between text names and the integer values behind many drawing-related enums, in both
 * directions, and identifies hatch patterns from image bytes. The static constructor fills one
 * NameCodeTable per enum with name/code pairs, fills a CharMap2 with integer pairs, and fills two
 * hatch tables through RegisterHatch. Each Parse method then maps a name to a code, falling back
 * to a default chosen per enum, and each ToText overload maps a code back to a name or an empty
 * string. A few enums skip the tables and use explicit string comparisons. DecodeHatchStyle
 * decodes a bitmap, hashes its data and matches the hash against the values given to
 * RegisterHatch. All tables are static readonly and are filled once by the static constructor
 * before any member runs, so later calls only read them.
 */
using System;
using System.Drawing.Drawing2D;

using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// A mapping utility.
/// </summary>
internal sealed class EnumTextMapper2
{
	/// <summary>
	/// Runs once, before any other member is used. crossHatchName must be assigned before the
	/// RegisterHatch calls at the end, because RegisterHatch compares each name against it. If it
	/// were still null, every name's lowercase form would differ from it, and the special Cross
	/// name would be added to hatchStyleTable like any other name.
	/// </summary>
	static EnumTextMapper2()
	{
		// The final RegisterHatch call passes this same lookup again. The field therefore links
		// three places: ToText(HatchStyle.Cross) returns it, RegisterHatch keeps it out of
		// hatchStyleTable, and DecodeHatchStyle tests for it.
		EnumTextMapper2.crossHatchName = StringTable2.Lookup(-2076666739);

		// Six names for codes 0 to 5, added out of numeric order. The first name is also
		// registered in the imageKind, textBoxWrapMode, arrowType, lineStyle and strokeKind
		// tables, with codes 3, 2, 0, 0 and 0. Sharing a name is possible because each enum has
		// its own table.
		EnumTextMapper2.wrapTypeTable.Add(StringTable2.Lookup(-2076936680), 3);
		EnumTextMapper2.wrapTypeTable.Add(StringTable2.Lookup(-2076726235), 0);
		EnumTextMapper2.wrapTypeTable.Add(StringTable2.Lookup(-2076720526), 2);
		EnumTextMapper2.wrapTypeTable.Add(StringTable2.Lookup(-2076261985), 4);
		EnumTextMapper2.wrapTypeTable.Add(StringTable2.Lookup(-2076666692), 1);
		EnumTextMapper2.wrapTypeTable.Add(StringTable2.Lookup(-2076262005), 5);

		// Only codes 1 to 3 get names. ParseFlipOrientation falls back to 0, which has no name, so
		// an unknown name parses to 0 and then prints back as an empty string. The name for code 1
		// is also registered as path command 3.
		EnumTextMapper2.flipOrientationTable.Add(StringTable2.Lookup(-2076896511), 1);
		EnumTextMapper2.flipOrientationTable.Add(StringTable2.Lookup(-2076887426), 2);
		EnumTextMapper2.flipOrientationTable.Add(StringTable2.Lookup(-2076666719), 3);

		// Codes 0 to 6, one name each. ParseCykKind returns -1 for a name that is not in this
		// table.
		EnumTextMapper2.cykKindTable.Add(StringTable2.Lookup(-2076190578), 0);
		EnumTextMapper2.cykKindTable.Add(StringTable2.Lookup(-2076666657), 1);
		EnumTextMapper2.cykKindTable.Add(StringTable2.Lookup(-2076768855), 2);
		EnumTextMapper2.cykKindTable.Add(StringTable2.Lookup(-2076766290), 3);
		EnumTextMapper2.cykKindTable.Add(StringTable2.Lookup(-2076320084), 4);
		EnumTextMapper2.cykKindTable.Add(StringTable2.Lookup(-2076666680), 5);
		EnumTextMapper2.cykKindTable.Add(StringTable2.Lookup(-2077048256), 6);

		// ParseImageKind falls back to 3, which is also the code of the first entry here. So an
		// unknown name and that first name both parse to 3, and ToText gives back the first name.
		EnumTextMapper2.imageKindTable.Add(StringTable2.Lookup(-2076936680), 3);
		EnumTextMapper2.imageKindTable.Add(StringTable2.Lookup(-2076666683), 0);
		EnumTextMapper2.imageKindTable.Add(StringTable2.Lookup(-2076666634), 1);
		EnumTextMapper2.imageKindTable.Add(StringTable2.Lookup(-2076666654), 2);

		// The empty string is a real key here, for code 0. ToText of code 0 therefore returns an
		// empty string, and ParseWrapSide of an empty string returns 0, which is also its
		// fallback.
		EnumTextMapper2.wrapSideTable.Add(string.Empty, 0);
		// The names for codes 1 and 2 here appear again as text path alignment codes 2 and 3 and
		// as rule alignment codes 0 and 2.
		EnumTextMapper2.wrapSideTable.Add(StringTable2.Lookup(-2076939395), 1);
		EnumTextMapper2.wrapSideTable.Add(StringTable2.Lookup(-2076799633), 2);
		EnumTextMapper2.wrapSideTable.Add(StringTable2.Lookup(-2076799610), 3);

		// Only codes 2 and 0 have names. Code 1 therefore always prints as an empty string, and
		// ParseTextBoxWrapMode falls back to 0.
		EnumTextMapper2.textBoxWrapModeTable.Add(StringTable2.Lookup(-2076936680), 2);
		EnumTextMapper2.textBoxWrapModeTable.Add(StringTable2.Lookup(-2076720526), 0);

		// Ten anchors, codes 0 to 9 in order. The names for codes 0 and 2 are also image wrap
		// codes 0 and 2.
		EnumTextMapper2.textBoxAnchorTable.Add(StringTable2.Lookup(-2076939414), 0);
		EnumTextMapper2.textBoxAnchorTable.Add(StringTable2.Lookup(-2076430504), 1);
		EnumTextMapper2.textBoxAnchorTable.Add(StringTable2.Lookup(-2076799589), 2);
		EnumTextMapper2.textBoxAnchorTable.Add(StringTable2.Lookup(-2076666083), 3);
		EnumTextMapper2.textBoxAnchorTable.Add(StringTable2.Lookup(-2076666100), 4);
		EnumTextMapper2.textBoxAnchorTable.Add(StringTable2.Lookup(-2076666064), 5);
		EnumTextMapper2.textBoxAnchorTable.Add(StringTable2.Lookup(-2076666076), 6);
		EnumTextMapper2.textBoxAnchorTable.Add(StringTable2.Lookup(-2076666039), 7);
		EnumTextMapper2.textBoxAnchorTable.Add(StringTable2.Lookup(-2076665997), 8);
		EnumTextMapper2.textBoxAnchorTable.Add(StringTable2.Lookup(-2076665959), 9);

		// Codes 0, 3, 1 and 4 only, so code 2 prints as an empty string. The names for codes 0 and
		// 3 are reused below as the hatch names for Horizontal and Vertical.
		EnumTextMapper2.layoutFlowTable.Add(StringTable2.Lookup(-2076665980), 0);
		EnumTextMapper2.layoutFlowTable.Add(StringTable2.Lookup(-2076309165), 3);
		EnumTextMapper2.layoutFlowTable.Add(StringTable2.Lookup(-2076665941), 1);
		EnumTextMapper2.layoutFlowTable.Add(StringTable2.Lookup(-2076665904), 4);

		// Codes 1 to 4, with none for 0. ParseTextFlowKind falls back to 2, which is the first
		// entry's code, so an unknown name parses the same as that name.
		EnumTextMapper2.textFlowKindTable.Add(StringTable2.Lookup(-2076665869), 2);
		EnumTextMapper2.textFlowKindTable.Add(StringTable2.Lookup(-2076665886), 3);
		EnumTextMapper2.textFlowKindTable.Add(StringTable2.Lookup(-2076666351), 4);
		EnumTextMapper2.textFlowKindTable.Add(StringTable2.Lookup(-2076666362), 1);

		// Codes 0 to 5. The code-0 name is also the code-0 name of shapeLineStyleTable and the
		// code-1 name of lineStyleTable.
		EnumTextMapper2.verticalAlignmentTable.Add(StringTable2.Lookup(-2076997559), 0);
		EnumTextMapper2.verticalAlignmentTable.Add(StringTable2.Lookup(-2076907319), 1);
		EnumTextMapper2.verticalAlignmentTable.Add(StringTable2.Lookup(-2076325446), 2);
		EnumTextMapper2.verticalAlignmentTable.Add(StringTable2.Lookup(-2076666315), 3);
		EnumTextMapper2.verticalAlignmentTable.Add(StringTable2.Lookup(-2076666279), 4);
		EnumTextMapper2.verticalAlignmentTable.Add(StringTable2.Lookup(-2076406396), 5);

		// Codes 0 to 2. The code-0 name is shared with gradientKind and dashStyle code 0 and with
		// the text for ChoiceSetFourteen.Normal.
		EnumTextMapper2.textDirectionTable.Add(StringTable2.Lookup(-2076799836), 0);
		EnumTextMapper2.textDirectionTable.Add(StringTable2.Lookup(-2076666301), 1);
		EnumTextMapper2.textDirectionTable.Add(StringTable2.Lookup(-2076666253), 2);

		// Codes 0 to 2. ParseFillStyle falls back to 0.
		EnumTextMapper2.fillStyleTable.Add(StringTable2.Lookup(-2076666272), 0);
		EnumTextMapper2.fillStyleTable.Add(StringTable2.Lookup(-2076666209), 1);
		EnumTextMapper2.fillStyleTable.Add(StringTable2.Lookup(-2076666218), 2);

		// Codes 0 to 3. These four names are also the texts ToText(ChoiceSetFourteen) returns for
		// Normal, Inside, Even and Outside.
		EnumTextMapper2.gradientKindTable.Add(StringTable2.Lookup(-2076799836), 0);
		EnumTextMapper2.gradientKindTable.Add(StringTable2.Lookup(-2076314421), 2);
		EnumTextMapper2.gradientKindTable.Add(StringTable2.Lookup(-2076717731), 1);
		EnumTextMapper2.gradientKindTable.Add(StringTable2.Lookup(-2076798499), 3);

		// Codes 0 to 5. ParseArrowType falls back to 0, the code of the first entry.
		EnumTextMapper2.arrowTypeTable.Add(StringTable2.Lookup(-2076936680), 0);
		EnumTextMapper2.arrowTypeTable.Add(StringTable2.Lookup(-2076666227), 2);
		EnumTextMapper2.arrowTypeTable.Add(StringTable2.Lookup(-2077048739), 1);
		EnumTextMapper2.arrowTypeTable.Add(StringTable2.Lookup(-2076796616), 3);
		EnumTextMapper2.arrowTypeTable.Add(StringTable2.Lookup(-2076799220), 4);
		EnumTextMapper2.arrowTypeTable.Add(StringTable2.Lookup(-2076250936), 5);

		// arrowLengthTable and arrowWidthTable each give code 1 the same name. Both Parse methods
		// fall back to 1, so an unknown name becomes the middle entry.
		EnumTextMapper2.arrowLengthTable.Add(StringTable2.Lookup(-2076734208), 0);
		EnumTextMapper2.arrowLengthTable.Add(StringTable2.Lookup(-2076433708), 1);
		EnumTextMapper2.arrowLengthTable.Add(StringTable2.Lookup(-2076734177), 2);

		EnumTextMapper2.arrowWidthTable.Add(StringTable2.Lookup(-2076666177), 0);
		EnumTextMapper2.arrowWidthTable.Add(StringTable2.Lookup(-2076433708), 1);
		EnumTextMapper2.arrowWidthTable.Add(StringTable2.Lookup(-2076666198), 2);

		// Codes run 2, 1, 0. The name for code 0 here is the name for code 2 in joinStyleTable.
		// Both ParseEndCap and ParseJoinStyle fall back to 2.
		EnumTextMapper2.endCapTable.Add(StringTable2.Lookup(-2076800332), 2);
		EnumTextMapper2.endCapTable.Add(StringTable2.Lookup(-2076720526), 1);
		EnumTextMapper2.endCapTable.Add(StringTable2.Lookup(-2076720570), 0);

		// Codes 0 to 4. The names for codes 3, 2 and 4 are also lineStyle codes 14, 15 and 16.
		EnumTextMapper2.shapeLineStyleTable.Add(StringTable2.Lookup(-2076997559), 0);
		EnumTextMapper2.shapeLineStyleTable.Add(StringTable2.Lookup(-2076666201), 1);
		EnumTextMapper2.shapeLineStyleTable.Add(StringTable2.Lookup(-2076800364), 3);
		EnumTextMapper2.shapeLineStyleTable.Add(StringTable2.Lookup(-2076800380), 2);
		EnumTextMapper2.shapeLineStyleTable.Add(StringTable2.Lookup(-2076666160), 4);

		EnumTextMapper2.joinStyleTable.Add(StringTable2.Lookup(-2076720570), 2);
		EnumTextMapper2.joinStyleTable.Add(StringTable2.Lookup(-2076720531), 0);
		EnumTextMapper2.joinStyleTable.Add(StringTable2.Lookup(-2076720749), 1);

		// Eleven styles, codes 0 to 10. This is the only table built with the false constructor
		// argument.
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076799836), 0);
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076666119), 1);
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076666135), 2);
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076666137), 3);
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076669676), 4);
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076894723), 5);
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076799891), 6);
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076669634), 7);
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076799846), 8);
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076669649), 9);
		EnumTextMapper2.dashStyleTable.Add(StringTable2.Lookup(-2076669603), 10);

		// Codes 0 to 4. The first name is also borderKind code 1.
		EnumTextMapper2.anchorKindTable.Add(StringTable2.Lookup(-2076768867), 0);
		EnumTextMapper2.anchorKindTable.Add(StringTable2.Lookup(-2076649898), 1);
		EnumTextMapper2.anchorKindTable.Add(StringTable2.Lookup(-2076669632), 2);
		EnumTextMapper2.anchorKindTable.Add(StringTable2.Lookup(-2076669569), 3);
		EnumTextMapper2.anchorKindTable.Add(StringTable2.Lookup(-2076294459), 4);

		// Codes 0 to 2 only, while ParseNogKind falls back to 3. For example, an unknown name
		// parses to 3, and ToText(3) then returns an empty string, so the original text cannot be
		// recovered.
		EnumTextMapper2.imageWrapTable.Add(StringTable2.Lookup(-2076939414), 0);
		EnumTextMapper2.imageWrapTable.Add(StringTable2.Lookup(-2076873741), 1);
		EnumTextMapper2.imageWrapTable.Add(StringTable2.Lookup(-2076799589), 2);

		// Twenty-seven entries covering codes 0 to 27 except 4. ToText for code 4 therefore
		// returns an empty string.
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076936680), 0);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076997559), 1);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076997564), 2);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076907319), 3);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076433668), 5);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076894723), 6);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076799891), 7);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076799360), 8);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076669578), 9);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076997533), 10);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076669595), 11);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076669560), 12);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076669517), 13);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076800364), 14);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076800380), 15);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076666160), 16);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076669473), 17);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076669502), 18);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076669451), 19);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076795097), 20);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076796634), 21);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076669935), 22);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076996764), 23);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076996721), 24);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076996676), 25);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076669945), 26);
		EnumTextMapper2.lineStyleTable.Add(StringTable2.Lookup(-2076669898), 27);

		// Codes 0 to 3, added as 0, 3, 1, 2. ParseStrokeKind falls back to 0.
		EnumTextMapper2.strokeKindTable.Add(StringTable2.Lookup(-2076936680), 0);
		EnumTextMapper2.strokeKindTable.Add(StringTable2.Lookup(-2076717074), 3);
		EnumTextMapper2.strokeKindTable.Add(StringTable2.Lookup(-2076287329), 1);
		EnumTextMapper2.strokeKindTable.Add(StringTable2.Lookup(-2076997763), 2);

		// Codes 0 to 5. ParseTextPathAlignment falls back to 2, the code of the first entry.
		EnumTextMapper2.textPathAlignmentTable.Add(StringTable2.Lookup(-2076939395), 2);
		EnumTextMapper2.textPathAlignmentTable.Add(StringTable2.Lookup(-2076799633), 3);
		EnumTextMapper2.textPathAlignmentTable.Add(StringTable2.Lookup(-2076873741), 1);
		EnumTextMapper2.textPathAlignmentTable.Add(StringTable2.Lookup(-2076434121), 5);
		EnumTextMapper2.textPathAlignmentTable.Add(StringTable2.Lookup(-2076669914), 4);
		EnumTextMapper2.textPathAlignmentTable.Add(StringTable2.Lookup(-2076669879), 0);

		// Codes 0 to 2, added in order. They reuse the names registered for wrap side 1, image
		// wrap 1 and wrap side 2.
		EnumTextMapper2.ruleAlignmentTable.Add(StringTable2.Lookup(-2076939395), 0);
		EnumTextMapper2.ruleAlignmentTable.Add(StringTable2.Lookup(-2076873741), 1);
		EnumTextMapper2.ruleAlignmentTable.Add(StringTable2.Lookup(-2076799633), 2);

		// Codes 0 to 5. ParseShapeKind falls back to 0.
		EnumTextMapper2.shapeKindTable.Add(StringTable2.Lookup(-2076669837), 1);
		EnumTextMapper2.shapeKindTable.Add(StringTable2.Lookup(-2076875061), 2);
		EnumTextMapper2.shapeKindTable.Add(StringTable2.Lookup(-2076669842), 0);
		EnumTextMapper2.shapeKindTable.Add(StringTable2.Lookup(-2076895208), 3);
		EnumTextMapper2.shapeKindTable.Add(StringTable2.Lookup(-2076978424), 4);
		EnumTextMapper2.shapeKindTable.Add(StringTable2.Lookup(-2076631933), 5);

		// Eleven entries covering codes 0 to 10. ParseBorderKind falls back to 1, the code of the
		// first entry.
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076768867), 1);
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076900858), 8);
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076669800), 6);
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076669824), 7);
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076904382), 0);
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076669771), 2);
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076669787), 5);
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076669749), 10);
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076669755), 4);
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076669717), 3);
		EnumTextMapper2.borderKindTable.Add(StringTable2.Lookup(-2076885174), 9);

		// Seventeen entries covering each code from 0 to 16 exactly once, in scattered order.
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076792053), 3);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076308382), 8);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076792001), 10);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076669154), 11);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076904243), 15);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076725877), 6);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076906731), 5);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076770214), 2);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076906749), 4);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076792011), 7);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076669169), 1);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076791975), 9);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076669180), 12);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076791943), 13);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076669131), 0);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076669149), 14);
		EnumTextMapper2.lineKindTable.Add(StringTable2.Lookup(-2076885789), 16);

		// This table has a single entry, code 4. Its name is also what ToText(object) returns for
		// null, so null and code 4 produce the same text.
		EnumTextMapper2.blipIndexTable.Add(StringTable2.Lookup(-2076603557), 4);

		// Codes 0 to 4, then 161 to 182 with none missing. Codes 5 to 160 have no names.
		// ParseSaKind returns -1 for an unknown name.
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076887530), 2);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076887522), 0);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076896413), 1);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076896511), 3);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076887098), 4);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076325274), 170);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076428668), 171);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076890209), 161);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669092), 162);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076887873), 163);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076873430), 164);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669109), 165);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669118), 166);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669063), 167);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669072), 168);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669073), 169);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669082), 172);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669027), 173);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076792116), 174);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669036), 175);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076874585), 176);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669053), 177);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076668998), 178);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076956539), 179);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076905748), 180);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669007), 181);
		EnumTextMapper2.pathCommandTable.Add(StringTable2.Lookup(-2076669016), 182);

		// Fourteen pairs, each passed to edml in LookupKind as (key, value). The keys are 118 to
		// 127, 828 and 4140 to 4142. Each value from 0 to 13 appears once.
		EnumTextMapper2.kindMap.edmj(127, 0);
		EnumTextMapper2.kindMap.edmj(122, 1);
		EnumTextMapper2.kindMap.edmj(119, 2);
		EnumTextMapper2.kindMap.edmj(120, 3);
		EnumTextMapper2.kindMap.edmj(121, 4);
		EnumTextMapper2.kindMap.edmj(124, 6);
		EnumTextMapper2.kindMap.edmj(126, 7);
		EnumTextMapper2.kindMap.edmj(828, 9);
		EnumTextMapper2.kindMap.edmj(118, 11);
		EnumTextMapper2.kindMap.edmj(123, 12);
		EnumTextMapper2.kindMap.edmj(125, 13);
		EnumTextMapper2.kindMap.edmj(4140, 8);
		EnumTextMapper2.kindMap.edmj(4141, 5);
		EnumTextMapper2.kindMap.edmj(4142, 10);

		// The third argument is the hash that DecodeHatchStyle matches. Six calls pass 0 (Cross
		// here, DiagonalCross, BackwardDiagonal, Horizontal, ForwardDiagonal and Vertical). Those
		// styles get names in hatchStyleTable but no hash entry, so a bitmap can never be matched
		// to them.
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076803054), System.Drawing.Drawing2D.HatchStyle.Cross, 0);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669017), System.Drawing.Drawing2D.HatchStyle.DashedDownwardDiagonal, 708767958);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668992), System.Drawing.Drawing2D.HatchStyle.DashedHorizontal, -902166618);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668952), System.Drawing.Drawing2D.HatchStyle.DashedUpwardDiagonal, 1943013054);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669429), System.Drawing.Drawing2D.HatchStyle.DashedVertical, 907995120);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669379), System.Drawing.Drawing2D.HatchStyle.DiagonalBrick, 1442594541);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669408), System.Drawing.Drawing2D.HatchStyle.DiagonalCross, 0);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076802168), System.Drawing.Drawing2D.HatchStyle.Divot, 584574198);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669365), System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal, 703509273);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669322), System.Drawing.Drawing2D.HatchStyle.DarkHorizontal, -1645040544);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669288), System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal, 1516936182);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669307), System.Drawing.Drawing2D.HatchStyle.DarkVertical, -1484066896);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669271), System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, 0);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669231), System.Drawing.Drawing2D.HatchStyle.DottedDiamond, -738923971);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669244), System.Drawing.Drawing2D.HatchStyle.DottedGrid, 1695561988);
		// The names for Horizontal and Vertical are the names for layout flow codes 0 and 3.
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076665980), System.Drawing.Drawing2D.HatchStyle.Horizontal, 0);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076669206), System.Drawing.Drawing2D.HatchStyle.HorizontalBrick, 1723978230);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668653), System.Drawing.Drawing2D.HatchStyle.LargeCheckerBoard, 577586775);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668615), System.Drawing.Drawing2D.HatchStyle.LargeConfetti, 400097116);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668628), System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal, -233870241);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668594), System.Drawing.Drawing2D.HatchStyle.LightHorizontal, -2144098250);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668553), System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal, -516687836);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668525), System.Drawing.Drawing2D.HatchStyle.LightVertical, -1060290979);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668538), System.Drawing.Drawing2D.HatchStyle.NarrowHorizontal, 811627745);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668498), System.Drawing.Drawing2D.HatchStyle.NarrowVertical, 971821860);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668464), System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond, -1273002823);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668475), System.Drawing.Drawing2D.HatchStyle.Percent05, -612221790);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668420), System.Drawing.Drawing2D.HatchStyle.Percent10, -120615383);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2077213290), System.Drawing.Drawing2D.HatchStyle.Percent20, -1500494643);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668438), System.Drawing.Drawing2D.HatchStyle.Percent25, 2062819310);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668448), System.Drawing.Drawing2D.HatchStyle.Percent30, -1266175546);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668898), System.Drawing.Drawing2D.HatchStyle.Percent40, 1597532706);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668908), System.Drawing.Drawing2D.HatchStyle.Percent50, 146870144);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668926), System.Drawing.Drawing2D.HatchStyle.Percent60, -1074143645);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668872), System.Drawing.Drawing2D.HatchStyle.Percent70, 1811227497);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668874), System.Drawing.Drawing2D.HatchStyle.Percent75, -69754362);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668884), System.Drawing.Drawing2D.HatchStyle.Percent80, 732808692);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668838), System.Drawing.Drawing2D.HatchStyle.Percent90, -679324745);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076802187), System.Drawing.Drawing2D.HatchStyle.Plaid, -842645683);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076802172), System.Drawing.Drawing2D.HatchStyle.Shingle, 1346777725);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668848), System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard, -1374783248);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668802), System.Drawing.Drawing2D.HatchStyle.SmallConfetti, 1379582820);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668831), System.Drawing.Drawing2D.HatchStyle.SmallGrid, -1324759092);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668784), System.Drawing.Drawing2D.HatchStyle.SolidDiamond, 1673964194);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076802207), System.Drawing.Drawing2D.HatchStyle.Sphere, -1815305409);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076802122), System.Drawing.Drawing2D.HatchStyle.Trellis, 1984576894);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668796), System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal, 0);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076309165), System.Drawing.Drawing2D.HatchStyle.Vertical, 0);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076795097), System.Drawing.Drawing2D.HatchStyle.Wave, 652020124);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668754), System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal, 136926604);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668727), System.Drawing.Drawing2D.HatchStyle.WideUpwardDiagonal, 1944184317);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076802148), System.Drawing.Drawing2D.HatchStyle.Weave, -1278091726);
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076668682), System.Drawing.Drawing2D.HatchStyle.ZigZag, -1753090367);
		// This passes the same lookup as crossHatchName, now with a nonzero hash. RegisterHatch
		// skips hatchStyleTable when the lowercase name equals crossHatchName, so normally only
		// the hash is stored. DecodeHatchStyle turns that name back into Cross through its
		// explicit check.
		EnumTextMapper2.RegisterHatch(StringTable2.Lookup(-2076666739), System.Drawing.Drawing2D.HatchStyle.Cross, -550909115);
	}

	/// <summary>
	/// Unknown names return -1 cast to BlipIndex. Only the single registered name gives a real
	/// code, 4.
	/// </summary>
	internal static BlipIndex ParseFillKind(string d)
	{
		return (BlipIndex)EnumTextMapper2.blipIndexTable.GetCodeOr(d, -1);
	}
	/// <summary>
	/// Only code 4 has a name. Every other value, including the -1 that ParseFillKind returns,
	/// prints as an empty string.
	/// </summary>
	internal static string ToText(BlipIndex d)
	{
		return EnumTextMapper2.blipIndexTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Accepts a boxed value. Null returns the text of code 4, and a boxed int is cast to BlipIndex
	/// and printed. Anything else throws InvalidOperationException. This includes a boxed
	/// BlipIndex, because a boxed enum does not match the int type test.
	/// </summary>
	internal static string ToText(object d)
	{
		if (d == null)
		{
			return StringTable2.Lookup(-2076603557);
		}
		if (!(d is int))
		{
			throw new System.InvalidOperationException(StringTable2.Lookup(-2076668704));
		}
		return EnumTextMapper2.ToText((BlipIndex)((int)d));
	}
	/// <summary>
	/// Falls back to 0, which is also a registered code. An unknown name and the name for 0
	/// therefore both parse to 0, and ToText then returns the registered name rather than the
	/// input.
	/// </summary>
	internal static ChoiceSetNine ParseLineKind(string d)
	{
		return (ChoiceSetNine)EnumTextMapper2.lineKindTable.GetCodeOr(d, 0);
	}
	/// <summary>
	/// Every code from 0 to 16 has a name, so only values outside that range print as an empty
	/// string.
	/// </summary>
	internal static string ToText(ChoiceSetNine d)
	{
		return EnumTextMapper2.lineKindTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// An unknown name gives 1, which matches the first border entry.
	/// </summary>
	internal static ChoiceSetThirteen ParseBorderKind(string d)
	{
		return (ChoiceSetThirteen)EnumTextMapper2.borderKindTable.GetCodeOr(d, 1);
	}
	internal static string ToText(ChoiceSetThirteen d)
	{
		return EnumTextMapper2.borderKindTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// An unknown name gives 0, a registered code.
	/// </summary>
	internal static OleLinkType ParseShapeKind(string d)
	{
		return (OleLinkType)EnumTextMapper2.shapeKindTable.GetCodeOr(d, 0);
	}
	internal static string ToText(OleLinkType d)
	{
		return EnumTextMapper2.shapeKindTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// An unknown name gives 0, the first alignment entry.
	/// </summary>
	internal static ZenbeMex.Drawing.HorizontalRuleAlignment ParseRuleAlignment(string d)
	{
		return (ZenbeMex.Drawing.HorizontalRuleAlignment)EnumTextMapper2.ruleAlignmentTable.GetCodeOr(d, 0);
	}
	internal static string ToText(ZenbeMex.Drawing.HorizontalRuleAlignment d)
	{
		return EnumTextMapper2.ruleAlignmentTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// An unknown name gives 2, whose text is the name shared with wrap side 1.
	/// </summary>
	internal static ZenbeMex.Drawing.TextPathAlignment ParseTextPathAlignment(string d)
	{
		return (ZenbeMex.Drawing.TextPathAlignment)EnumTextMapper2.textPathAlignmentTable.GetCodeOr(d, 2);
	}
	internal static string ToText(ZenbeMex.Drawing.TextPathAlignment d)
	{
		return EnumTextMapper2.textPathAlignmentTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0, the code of the first stroke entry.
	/// </summary>
	internal static OpaqueBucket ParseStrokeKind(string d)
	{
		return (OpaqueBucket)EnumTextMapper2.strokeKindTable.GetCodeOr(d, 0);
	}
	internal static string ToText(OpaqueBucket d)
	{
		return EnumTextMapper2.strokeKindTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0. Its registered name is shared with five other tables.
	/// </summary>
	internal static ZenbeMex.LineStyle ParseLineStyle(string d)
	{
		return (ZenbeMex.LineStyle)EnumTextMapper2.lineStyleTable.GetCodeOr(d, 0);
	}
	/// <summary>
	/// Code 4 has no entry, so it prints as an empty string, as does any value above 27.
	/// </summary>
	internal static string ToText(ZenbeMex.LineStyle d)
	{
		return EnumTextMapper2.lineStyleTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 3, a code this table has no name for.
	/// </summary>
	internal static ImageWrap ParseNogKind(string d)
	{
		return (ImageWrap)EnumTextMapper2.imageWrapTable.GetCodeOr(d, 3);
	}
	internal static string ToText(ImageWrap d)
	{
		return EnumTextMapper2.imageWrapTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0, the first anchor kind.
	/// </summary>
	internal static AnchorKind ParseAnchorKind(string d)
	{
		return (AnchorKind)EnumTextMapper2.anchorKindTable.GetCodeOr(d, 0);
	}
	internal static string ToText(AnchorKind d)
	{
		return EnumTextMapper2.anchorKindTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0. Whether names are matched case-insensitively here depends on the table's
	/// false constructor argument, not on this method.
	/// </summary>
	internal static ZenbeMex.Drawing.DashStyle ParseDashStyle(string d)
	{
		return (ZenbeMex.Drawing.DashStyle)EnumTextMapper2.dashStyleTable.GetCodeOr(d, 0);
	}
	internal static string ToText(ZenbeMex.Drawing.DashStyle d)
	{
		return EnumTextMapper2.dashStyleTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 2, the code registered first.
	/// </summary>
	internal static ZenbeMex.Drawing.JoinStyle ParseJoinStyle(string d)
	{
		return (ZenbeMex.Drawing.JoinStyle)EnumTextMapper2.joinStyleTable.GetCodeOr(d, 2);
	}
	internal static string ToText(ZenbeMex.Drawing.JoinStyle d)
	{
		return EnumTextMapper2.joinStyleTable.GetNameOr((int)d, string.Empty);
	}
	internal static ZenbeMex.Drawing.ShapeLineStyle ParseShapeLineStyle(string d)
	{
		return (ZenbeMex.Drawing.ShapeLineStyle)EnumTextMapper2.shapeLineStyleTable.GetCodeOr(d, 0);
	}
	internal static string ToText(ZenbeMex.Drawing.ShapeLineStyle d)
	{
		return EnumTextMapper2.shapeLineStyleTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 2, whose name is the code-0 name of joinStyleTable.
	/// </summary>
	internal static ZenbeMex.Drawing.EndCap ParseEndCap(string d)
	{
		return (ZenbeMex.Drawing.EndCap)EnumTextMapper2.endCapTable.GetCodeOr(d, 2);
	}
	internal static string ToText(ZenbeMex.Drawing.EndCap d)
	{
		return EnumTextMapper2.endCapTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 1. Its name is also arrow length 1.
	/// </summary>
	internal static ZenbeMex.Drawing.ArrowWidth ParseArrowWidth(string d)
	{
		return (ZenbeMex.Drawing.ArrowWidth)EnumTextMapper2.arrowWidthTable.GetCodeOr(d, 1);
	}
	internal static string ToText(ZenbeMex.Drawing.ArrowWidth d)
	{
		return EnumTextMapper2.arrowWidthTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 1, the same default as ParseArrowWidth.
	/// </summary>
	internal static ZenbeMex.Drawing.ArrowLength ParseArrowLength(string d)
	{
		return (ZenbeMex.Drawing.ArrowLength)EnumTextMapper2.arrowLengthTable.GetCodeOr(d, 1);
	}
	internal static string ToText(ZenbeMex.Drawing.ArrowLength d)
	{
		return EnumTextMapper2.arrowLengthTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0, the first arrow type.
	/// </summary>
	internal static ZenbeMex.Drawing.ArrowType ParseArrowType(string d)
	{
		return (ZenbeMex.Drawing.ArrowType)EnumTextMapper2.arrowTypeTable.GetCodeOr(d, 0);
	}
	internal static string ToText(ZenbeMex.Drawing.ArrowType d)
	{
		return EnumTextMapper2.arrowTypeTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0. Codes 0 to 3 all have names.
	/// </summary>
	internal static OpaqueTier ParseGradientKind(string d)
	{
		return (OpaqueTier)EnumTextMapper2.gradientKindTable.GetCodeOr(d, 0);
	}
	internal static string ToText(OpaqueTier d)
	{
		return EnumTextMapper2.gradientKindTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0.
	/// </summary>
	internal static OpaqueMode ParseFillStyle(string d)
	{
		return (OpaqueMode)EnumTextMapper2.fillStyleTable.GetCodeOr(d, 0);
	}
	internal static string ToText(OpaqueMode d)
	{
		return EnumTextMapper2.fillStyleTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0. Codes 0 to 2 all have names.
	/// </summary>
	internal static ChoiceSetNineteen ParseTextDirection(string d)
	{
		return (ChoiceSetNineteen)EnumTextMapper2.textDirectionTable.GetCodeOr(d, 0);
	}
	internal static string ToText(ChoiceSetNineteen d)
	{
		return EnumTextMapper2.textDirectionTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0, the first of six alignments.
	/// </summary>
	internal static ChoiceSetSeven ParseVerticalAlignment(string d)
	{
		return (ChoiceSetSeven)EnumTextMapper2.verticalAlignmentTable.GetCodeOr(d, 0);
	}
	internal static string ToText(ChoiceSetSeven d)
	{
		return EnumTextMapper2.verticalAlignmentTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 2. Code 0 has no name, so ToText of code 0 returns an empty string.
	/// </summary>
	internal static OpaqueLevel ParseTextFlowKind(string d)
	{
		return (OpaqueLevel)EnumTextMapper2.textFlowKindTable.GetCodeOr(d, 2);
	}
	internal static string ToText(OpaqueLevel d)
	{
		return EnumTextMapper2.textFlowKindTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0.
	/// </summary>
	internal static ZenbeMex.Drawing.LayoutFlow ParseLayoutFlow(string d)
	{
		return (ZenbeMex.Drawing.LayoutFlow)EnumTextMapper2.layoutFlowTable.GetCodeOr(d, 0);
	}
	/// <summary>
	/// Code 2 has no entry and prints as an empty string.
	/// </summary>
	internal static string ToText(ZenbeMex.Drawing.LayoutFlow d)
	{
		return EnumTextMapper2.layoutFlowTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0, the first of ten anchors.
	/// </summary>
	internal static ZenbeMex.Drawing.TextBoxAnchor ParseTextBoxAnchor(string d)
	{
		return (ZenbeMex.Drawing.TextBoxAnchor)EnumTextMapper2.textBoxAnchorTable.GetCodeOr(d, 0);
	}
	internal static string ToText(ZenbeMex.Drawing.TextBoxAnchor d)
	{
		return EnumTextMapper2.textBoxAnchorTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0, which is registered. Code 1 cannot come from parsing.
	/// </summary>
	internal static ZenbeMex.Drawing.TextBoxWrapMode ParseTextBoxWrapMode(string d)
	{
		return (ZenbeMex.Drawing.TextBoxWrapMode)EnumTextMapper2.textBoxWrapModeTable.GetCodeOr(d, 0);
	}
	internal static string ToText(ZenbeMex.Drawing.TextBoxWrapMode d)
	{
		return EnumTextMapper2.textBoxWrapModeTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 0, the same code the empty-string key maps to.
	/// </summary>
	internal static ZenbeMex.Drawing.WrapSide ParseWrapSide(string d)
	{
		return (ZenbeMex.Drawing.WrapSide)EnumTextMapper2.wrapSideTable.GetCodeOr(d, 0);
	}
	internal static string ToText(ZenbeMex.Drawing.WrapSide d)
	{
		return EnumTextMapper2.wrapSideTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 3, which is also the code of the first registered name.
	/// </summary>
	internal static ImageKind ParseImageKind(string d)
	{
		return (ImageKind)EnumTextMapper2.imageKindTable.GetCodeOr(d, 3);
	}
	internal static string ToText(ImageKind d)
	{
		return EnumTextMapper2.imageKindTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Only Primary and Secondary have text. Every other value, None included, returns an empty
	/// string.
	/// </summary>
	internal static string ToText(ChoiceSetTwo d)
	{
		if (d != ChoiceSetTwo.Primary)
		{
			if (d == ChoiceSetTwo.Secondary)
			{
				return StringTable2.Lookup(-2076272167);
			}
		}
		else
		{
			return StringTable2.Lookup(-2076668107);
		}
		return string.Empty;
	}
	/// <summary>
	/// Tests the Secondary text first, then the Primary text. Any other string, and null (string
	/// equality handles null), gives None.
	/// </summary>
	internal static ChoiceSetTwo ParseRbpKind(string d)
	{
		if (d == StringTable2.Lookup(-2076272167))
		{
			return ChoiceSetTwo.Secondary;
		}
		if (d != StringTable2.Lookup(-2076668107))
		{
			return ChoiceSetTwo.None;
		}
		return ChoiceSetTwo.Primary;
	}
	/// <summary>
	/// An unknown name gives -1. ToText turns that back into an empty string.
	/// </summary>
	internal static CykKind ParseCykKind(string d)
	{
		return (CykKind)EnumTextMapper2.cykKindTable.GetCodeOr(d, -1);
	}
	internal static string ToText(CykKind d)
	{
		return EnumTextMapper2.cykKindTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Several values share a text. Left and LeftAlternate print alike, as do Right, RightAlternate
	/// and RightExtended. Values not listed print as an empty string.
	/// </summary>
	internal static string ToText(ChoiceSetFourteen d)
	{
		switch (d)
		{
			case ChoiceSetFourteen.Normal:
				return StringTable2.Lookup(-2076799836);
			case ChoiceSetFourteen.Left:
			case ChoiceSetFourteen.LeftAlternate:
				return StringTable2.Lookup(-2076668128);
			case ChoiceSetFourteen.Right:
			case ChoiceSetFourteen.RightAlternate:
			case ChoiceSetFourteen.RightExtended:
				return StringTable2.Lookup(-2076719844);
			case ChoiceSetFourteen.Even:
				return StringTable2.Lookup(-2076717731);
			case ChoiceSetFourteen.Outside:
				return StringTable2.Lookup(-2076798499);
			case ChoiceSetFourteen.Inside:
				return StringTable2.Lookup(-2076314421);
		}
		return string.Empty;
	}
	/// <summary>
	/// The shared texts parse to the Alternate values. For example, Left prints as the left text,
	/// which parses back as LeftAlternate, and RightExtended comes back as RightAlternate. An
	/// unknown string gives Normal, the same result as the Normal text.
	/// </summary>
	internal static ChoiceSetFourteen ParseUpsKind(string d)
	{
		if (d == StringTable2.Lookup(-2076799836))
		{
			return ChoiceSetFourteen.Normal;
		}
		if (d == StringTable2.Lookup(-2076668128))
		{
			return ChoiceSetFourteen.LeftAlternate;
		}
		if (d == StringTable2.Lookup(-2076719844))
		{
			return ChoiceSetFourteen.RightAlternate;
		}
		if (d == StringTable2.Lookup(-2076717731))
		{
			return ChoiceSetFourteen.Even;
		}
		if (d == StringTable2.Lookup(-2076798499))
		{
			return ChoiceSetFourteen.Outside;
		}
		if (d != StringTable2.Lookup(-2076314421))
		{
			return ChoiceSetFourteen.Normal;
		}
		return ChoiceSetFourteen.Inside;
	}
	/// <summary>
	/// Falls back to 0, a code with no name in this table.
	/// </summary>
	internal static ZenbeMex.Drawing.FlipOrientation ParseFlipOrientation(string d)
	{
		return (ZenbeMex.Drawing.FlipOrientation)EnumTextMapper2.flipOrientationTable.GetCodeOr(d, 0);
	}
	internal static string ToText(ZenbeMex.Drawing.FlipOrientation d)
	{
		return EnumTextMapper2.flipOrientationTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Falls back to 3, the code of the first registered name.
	/// </summary>
	internal static ZenbeMex.Drawing.WrapType ParseWrapType(string d)
	{
		return (ZenbeMex.Drawing.WrapType)EnumTextMapper2.wrapTypeTable.GetCodeOr(d, 3);
	}
	/// <summary>
	/// None and Inline return an empty string before the table is consulted. Whatever names the
	/// table holds for their codes are never produced here.
	/// </summary>
	internal static string ToText(ZenbeMex.Drawing.WrapType d)
	{
		if (d == ZenbeMex.Drawing.WrapType.None || d == ZenbeMex.Drawing.WrapType.Inline)
		{
			return string.Empty;
		}
		return EnumTextMapper2.wrapTypeTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// An unknown name gives -1. Only codes 0 to 4 and 161 to 182 have names.
	/// </summary>
	internal static PathCommand ParseSaKind(string d)
	{
		return (PathCommand)EnumTextMapper2.pathCommandTable.GetCodeOr(d, -1);
	}
	internal static string ToText(PathCommand d)
	{
		return EnumTextMapper2.pathCommandTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// The name registered under Cross's code comes from the first RegisterHatch call, because
	/// crossHatchName was kept out of the table. This check makes Cross print as crossHatchName
	/// instead.
	/// </summary>
	internal static string ToText(System.Drawing.Drawing2D.HatchStyle d)
	{
		if (d == System.Drawing.Drawing2D.HatchStyle.Cross)
		{
			return EnumTextMapper2.crossHatchName;
		}
		return EnumTextMapper2.hatchStyleTable.GetNameOr((int)d, string.Empty);
	}
	/// <summary>
	/// Turns image bytes into a hatch style. The bitmap is decoded and its data hashed, the hash is
	/// reverse-looked-up in hatchHashTable to get a name, and the name is looked up in
	/// hatchStyleTable. Null input skips decoding and returns Horizontal.
	/// </summary>
	internal static System.Drawing.Drawing2D.HatchStyle DecodeHatchStyle(byte[] d)
	{
		if (d == null)
		{
			return System.Drawing.Drawing2D.HatchStyle.Horizontal;
		}

		BitmapData2 bitmapData;
		// The using block disposes the bitmap. The data is taken from it before disposal and used
		// afterwards.
		using (Bitmap2 bitmap = new Bitmap2(d))
		{
			bitmapData = bitmap.cvfz(true);
		}
		// The int hash computed here must equal one of the nonzero values passed to RegisterHatch
		// for a style to be recognized.
		int hashCode = BlobHasher.fbyj(bitmapData.cxya()).GetHashCode();
		// The reverse lookup maps a hash back to its registered name. An unmatched hash gives an
		// empty string. The result is lowercased before both checks that follow.
		string text = EnumTextMapper2.hatchHashTable.GetNameOr(hashCode, string.Empty).ToLower();
		// Needed because crossHatchName was kept out of hatchStyleTable. Without this check, that
		// name would fall through to the fallback.
		if (text == EnumTextMapper2.crossHatchName)
		{
			return System.Drawing.Drawing2D.HatchStyle.Cross;
		}
		// The fallback 0 is HatchStyle.Horizontal, the same result as null input. An unmatched
		// hash gives an empty name and then, unless that name is registered, Horizontal.
		return (System.Drawing.Drawing2D.HatchStyle)EnumTextMapper2.hatchStyleTable.GetCodeOr(text, 0);
	}
	/// <summary>
	/// Decodes the hatch style as above and converts it with TextureHelper2.PatternTypeFromHatch.
	/// Null input reaches that converter as Horizontal.
	/// </summary>
	internal static ZenbeMex.Drawing.PatternType DecodePatternType(byte[] d)
	{
		return TextureHelper2.PatternTypeFromHatch(EnumTextMapper2.DecodeHatchStyle(d));
	}
	/// <summary>
	/// Passes d and 3 to kindMap.edml and casts the int result to IntKind. The value 3 is also the
	/// one paired with key 120.
	/// </summary>
	internal static IntKind LookupKind(int d)
	{
		return (IntKind)EnumTextMapper2.kindMap.edml(d, 3);
	}
	/// <summary>
	/// Does two independent things. A name goes into hatchStyleTable unless its lowercase form
	/// equals crossHatchName, and it goes into hatchHashTable only when the hash x is nonzero.
	/// Names are compared in lowercase but stored exactly as given.
	/// </summary>
	private static void RegisterHatch(string d, System.Drawing.Drawing2D.HatchStyle e, int x)
	{
		if (d.ToLower() != EnumTextMapper2.crossHatchName)
		{
			EnumTextMapper2.hatchStyleTable.Add(d, (int)e);
		}
		if (x != 0)
		{
			EnumTextMapper2.hatchHashTable.Add(d, x);
		}
	}


	/// <summary>
	/// Holds the single BlipIndex name, used by ParseFillKind and by both BlipIndex ToText
	/// overloads.
	/// </summary>
	private static readonly NameCodeTable blipIndexTable = new NameCodeTable();

	/// <summary>
	/// Line kind names, codes 0 to 16.
	/// </summary>
	private static readonly NameCodeTable lineKindTable = new NameCodeTable();

	private static readonly NameCodeTable borderKindTable = new NameCodeTable();

	private static readonly NameCodeTable shapeKindTable = new NameCodeTable();

	private static readonly NameCodeTable ruleAlignmentTable = new NameCodeTable();

	private static readonly NameCodeTable textPathAlignmentTable = new NameCodeTable();

	private static readonly NameCodeTable strokeKindTable = new NameCodeTable();

	private static readonly NameCodeTable lineStyleTable = new NameCodeTable();

	private static readonly NameCodeTable imageWrapTable = new NameCodeTable();

	private static readonly NameCodeTable anchorKindTable = new NameCodeTable();

	/// <summary>
	/// The only table constructed with the false argument. The other tables use the parameterless
	/// constructor.
	/// </summary>
	private static readonly NameCodeTable dashStyleTable = new NameCodeTable(false);

	private static readonly NameCodeTable joinStyleTable = new NameCodeTable();

	private static readonly NameCodeTable shapeLineStyleTable = new NameCodeTable();

	private static readonly NameCodeTable endCapTable = new NameCodeTable();

	private static readonly NameCodeTable arrowWidthTable = new NameCodeTable();

	private static readonly NameCodeTable arrowLengthTable = new NameCodeTable();

	private static readonly NameCodeTable arrowTypeTable = new NameCodeTable();

	private static readonly NameCodeTable gradientKindTable = new NameCodeTable();

	private static readonly NameCodeTable fillStyleTable = new NameCodeTable();

	private static readonly NameCodeTable textDirectionTable = new NameCodeTable();

	private static readonly NameCodeTable verticalAlignmentTable = new NameCodeTable();

	private static readonly NameCodeTable textFlowKindTable = new NameCodeTable();

	private static readonly NameCodeTable layoutFlowTable = new NameCodeTable();

	private static readonly NameCodeTable textBoxAnchorTable = new NameCodeTable();

	private static readonly NameCodeTable textBoxWrapModeTable = new NameCodeTable();

	private static readonly NameCodeTable wrapSideTable = new NameCodeTable();

	private static readonly NameCodeTable imageKindTable = new NameCodeTable();

	private static readonly NameCodeTable cykKindTable = new NameCodeTable();

	private static readonly NameCodeTable flipOrientationTable = new NameCodeTable();

	private static readonly NameCodeTable wrapTypeTable = new NameCodeTable();

	/// <summary>
	/// Path command names for codes 0 to 4 and 161 to 182.
	/// </summary>
	private static readonly NameCodeTable pathCommandTable = new NameCodeTable();

	/// <summary>
	/// Maps hatch names to (int)HatchStyle values. RegisterHatch fills it for every name except the
	/// crossHatchName entry.
	/// </summary>
	private static readonly NameCodeTable hatchStyleTable = new NameCodeTable();

	/// <summary>
	/// Maps hatch names to bitmap hashes. DecodeHatchStyle queries it by hash to recover the name.
	/// Only calls with a nonzero hash add entries.
	/// </summary>
	private static readonly NameCodeTable hatchHashTable = new NameCodeTable();

	/// <summary>
	/// Integer-to-integer pairs filled by edmj in the static constructor and read by LookupKind
	/// through edml.
	/// </summary>
	private static readonly CharMap2 kindMap = new CharMap2();

	/// <summary>
	/// Assigned first in the static constructor and compared by RegisterHatch, ToText(HatchStyle)
	/// and DecodeHatchStyle.
	/// </summary>
	private static string crossHatchName;
}
