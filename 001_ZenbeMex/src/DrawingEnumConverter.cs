/*
 * Converts between strings and the integer-backed enum values used for shape, line, fill, text and
 * paragraph settings, in both directions. The static constructor fills one lookup table per
 * setting with name/number pairs, where each name is the string StringTable.cgza returns for a
 * numeric id. Each Parse method casts the number its table gives for a name to the target enum,
 * and each Format method looks up the enum's number in the same table. Shape types use three
 * structures instead: a name-to-number dictionary, a separate number-to-name list and a
 * number-to-number table read by GetShapeTypeValue. Two predicates classify shape-type numbers by
 * fixed cases and ranges. Every table is static readonly and written only in the static
 * constructor, so after type initialization the methods need no particular order of calls.
 */
using ZenbeMex.Drawing;

/// <summary>
/// Stateless apart from the tables below; every member is static and internal, and each
/// Parse/Format pair must read the same table so that a value survives a round trip.
/// </summary>
internal static class DrawingEnumConverter
{
	/// <summary>
	/// Number-to-number table for shape types, filled through evha and read through evhb and the
	/// indexer in GetShapeTypeValue. Its keys are 24 to 31 and 136 to 175, and every stored value
	/// lies between 2 and 41.
	/// </summary>
	private static readonly ChangeCounter shapeTypeValues;

	/// <summary>
	/// Number-to-name side of the shape-type mapping, filled through abdr and read in
	/// FormatShapeType. Several numbers carry the same string here (13 and 14, 41 with 178 and 179,
	/// 47 with 180 and 181, 18 and 59, 17 and 62), so it is not the plain inverse of shapeTypeIds.
	/// </summary>
	private static readonly NodeList2<string> shapeTypeNames;

	/// <summary>
	/// Name-to-number side of the shape-type mapping, read by ParseShapeType. A string shared by
	/// several numbers in shapeTypeNames is added here with only one of them, for example the
	/// string for id 1247160993 with 13 but not with 14.
	/// </summary>
	private static readonly StringIntDictionary shapeTypeIds;

	/// <summary>
	/// Eleven pairs covering every number from 0 to 10; ParseFillType uses 1 as its fallback, which
	/// the string for id 1247159308 also yields.
	/// </summary>
	private static readonly SymbolTable fillTypes;

	/// <summary>
	/// Holds the same five name/number pairs as lineStyles, only added in another order, so
	/// ParseShapeLineStyle and ParseLineStyle give equal results for the same input.
	/// </summary>
	private static readonly SymbolTable shapeLineStyles;

	/// <summary>
	/// Holds the same three pairs as lineEndCaps; the EndCap Parse and Format methods of both
	/// tables therefore agree.
	/// </summary>
	private static readonly SymbolTable endCaps;

	/// <summary>
	/// Shares most names with relativeVerticalSizes and relativeHorizontalPositions, but numbers
	/// are per table: the string for id 1247259903 is 4 here and in relativeVerticalSizes, yet 6 in
	/// both position tables.
	/// </summary>
	private static readonly SymbolTable relativeHorizontalSizes;

	private static readonly SymbolTable relativeVerticalSizes;

	/// <summary>
	/// Uses the horizontal-size names plus two more, numbered differently: the string for id
	/// 1247259884 is 2 in relativeHorizontalSizes and 4 here, so sizes and positions must never
	/// share a table.
	/// </summary>
	private static readonly SymbolTable relativeHorizontalPositions;

	private static readonly SymbolTable relativeVerticalPositions;

	/// <summary>
	/// Five pairs numbered 1 to 5; three of its names also appear in verticalAlignments with the
	/// same numbers 2, 4 and 5.
	/// </summary>
	private static readonly SymbolTable horizontalAlignments;

	private static readonly SymbolTable verticalAlignments;

	/// <summary>
	/// The string for id 1247104941 is 1 here and also 1 in horizontalAlignments, while the string
	/// for id 1247259727 is 2 here but 3 there.
	/// </summary>
	private static readonly SymbolTable wrapSides;

	/// <summary>
	/// Seventeen pairs numbered 0 to 16 in insertion order; ParseShapeEffect falls back to 15.
	/// </summary>
	private static readonly SymbolTable shapeEffects;

	/// <summary>
	/// Carries the same eleven pairs as dashStyleCodes; the two are read by different Parse
	/// methods, one with a fallback and one without.
	/// </summary>
	private static readonly SymbolTable dashStyles;

	/// <summary>
	/// Identical to arrowLengths, same ids and same numbers, so either table can map the other's
	/// values.
	/// </summary>
	private static readonly SymbolTable arrowWidths;

	private static readonly SymbolTable arrowLengths;

	private static readonly SymbolTable arrowTypes;

	/// <summary>
	/// The string for id 1247103498 is 0 here; that same string is 0 in arrowTypes,
	/// shapeReflections and underlines, 2 in textBoxWrapModes and shapeBevels, 4 in shapeMirrors
	/// and shapeCrops and 9 in shapeOutlines.
	/// </summary>
	private static readonly SymbolTable shapeFormats;

	private static readonly SymbolTable shapeBorders;

	private static readonly SymbolTable lineEndCaps;

	private static readonly SymbolTable lineStyles;

	private static readonly SymbolTable dashStyleCodes;

	private static readonly SymbolTable textOrientations;

	/// <summary>
	/// The strings textFlows holds as 0 and 1 are 0 and 2 here, because a third name takes 1; a
	/// ShapeFill and a DirectionKind with equal numbers do not share a name above 0.
	/// </summary>
	private static readonly SymbolTable shapeFills;

	private static readonly SymbolTable textFlows;

	private static readonly SymbolTable shapeShadows;

	private static readonly SymbolTable textBoxWrapModes;

	/// <summary>
	/// Its numbers are 0 to 4, 8 and 9; FormatParagraphAlignment reduces two enum members to
	/// Justify before looking up here.
	/// </summary>
	private static readonly SymbolTable paragraphAlignments;

	private static readonly SymbolTable shapeGlows;

	private static readonly SymbolTable shapeReflections;

	private static readonly SymbolTable shapeSoftEdges;

	/// <summary>
	/// Numbers are not contiguous (0 to 4, 6, 7, 9 to 11, 20, 23, 25 to 27, 39, 43, 55), and two
	/// names come from lineStyles with other numbers: the string for id 1247259968 is 1 here but 0
	/// there.
	/// </summary>
	private static readonly SymbolTable underlines;

	/// <summary>
	/// Fifty-four pairs with numbers from 1 to 55; 0, the fallback in ParsePatternType, is not one
	/// of them.
	/// </summary>
	private static readonly SymbolTable patternTypes;

	/// <summary>
	/// Ten pairs numbered 0 to 9. shapeWraps uses eight of the same names numbered 0 to 7, so the
	/// numbers match only up to 3: the string for id 1247024161 is 5 here and 4 in shapeWraps.
	/// </summary>
	private static readonly SymbolTable shapeOutlines;

	private static readonly SymbolTable shapeMirrors;

	/// <summary>
	/// Shares the strings for ids 1247258033 and 1247258028 with shapeCrops, but the second one is
	/// 1 here and 2 there.
	/// </summary>
	private static readonly SymbolTable shapeRotations;

	private static readonly SymbolTable shapeCrops;

	private static readonly SymbolTable shapeThreeDs;

	private static readonly SymbolTable shapeBevels;

	/// <summary>
	/// Forty-one pairs whose numbers are exactly 1 to 41, each once; every value stored in
	/// shapeTypeValues therefore has a name here when cast to ShapeMargin.
	/// </summary>
	private static readonly SymbolTable shapeMargins;

	/// <summary>
	/// Sixty-two pairs numbered 0 to 61 in insertion order; ParseShapeGradient falls back to 18.
	/// </summary>
	private static readonly SymbolTable shapeGradients;

	private static readonly SymbolTable shapeWraps;

	/// <summary>
	/// Twenty-seven pairs numbered 0 to 26; ParseShapeAnchor falls back to 13.
	/// </summary>
	private static readonly SymbolTable shapeAnchors;

	private static readonly SymbolTable shapeTextEffects;

	private static readonly SymbolTable shapePictures;

	/// <summary>
	/// Numbers run from 3 to 43 in insertion order, with nothing for 0 to 2; ParseShapeCurve falls
	/// back to 11.
	/// </summary>
	private static readonly SymbolTable shapeCurves;

	private static readonly SymbolTable tabAlignments;

	/// <summary>
	/// Two pairs, 0 and 1; FormatShapeSpacing falls back to the name of 0 rather than to an empty
	/// string.
	/// </summary>
	private static readonly SymbolTable shapeSpacings;

	/// <summary>
	/// Runs once, before the first access to any member. All tables are created before any is
	/// filled, so the order of the fill blocks below has no effect on the result. If cgza or an Add
	/// call throws here, type initialization fails and every later call into this class throws
	/// TypeInitializationException.
	/// </summary>
	static DrawingEnumConverter()
	{
		shapeTypeValues = new ChangeCounter();
		shapeTypeNames = new NodeList2<string>();
		shapeTypeIds = new StringIntDictionary();
		fillTypes = new SymbolTable();
		shapeLineStyles = new SymbolTable();
		endCaps = new SymbolTable();
		relativeHorizontalSizes = new SymbolTable();
		relativeVerticalSizes = new SymbolTable();
		relativeHorizontalPositions = new SymbolTable();
		relativeVerticalPositions = new SymbolTable();
		horizontalAlignments = new SymbolTable();
		verticalAlignments = new SymbolTable();
		wrapSides = new SymbolTable();
		shapeEffects = new SymbolTable();
		dashStyles = new SymbolTable();
		arrowWidths = new SymbolTable();
		arrowLengths = new SymbolTable();
		arrowTypes = new SymbolTable();
		shapeFormats = new SymbolTable();
		shapeBorders = new SymbolTable();
		lineEndCaps = new SymbolTable();
		lineStyles = new SymbolTable();
		dashStyleCodes = new SymbolTable();
		textOrientations = new SymbolTable();
		shapeFills = new SymbolTable();
		textFlows = new SymbolTable();
		shapeShadows = new SymbolTable();
		textBoxWrapModes = new SymbolTable();
		paragraphAlignments = new SymbolTable();
		shapeGlows = new SymbolTable();
		shapeReflections = new SymbolTable();
		shapeSoftEdges = new SymbolTable();
		underlines = new SymbolTable();
		patternTypes = new SymbolTable();
		shapeOutlines = new SymbolTable();
		shapeMirrors = new SymbolTable();
		shapeRotations = new SymbolTable();
		shapeCrops = new SymbolTable();
		shapeThreeDs = new SymbolTable();
		shapeBevels = new SymbolTable();
		shapeMargins = new SymbolTable();
		shapeGradients = new SymbolTable();
		shapeWraps = new SymbolTable();
		shapeAnchors = new SymbolTable();
		shapeTextEffects = new SymbolTable();
		shapePictures = new SymbolTable();
		shapeCurves = new SymbolTable();
		tabAlignments = new SymbolTable();
		shapeSpacings = new SymbolTable();
		// Each Add pairs the string cgza returns for an id with a number. The same id recurs
		// across tables with different numbers, so a name only has meaning inside the table it was
		// added to.
		fillTypes.Add(StringTable.cgza(1247159308), 1);
		fillTypes.Add(StringTable.cgza(1247027257), 8);
		fillTypes.Add(StringTable.cgza(1247260041), 6);
		fillTypes.Add(StringTable.cgza(1247260025), 7);
		fillTypes.Add(StringTable.cgza(1247260008), 0);
		fillTypes.Add(StringTable.cgza(1247028264), 2);
		fillTypes.Add(StringTable.cgza(1247260006), 5);
		fillTypes.Add(StringTable.cgza(1247103430), 10);
		fillTypes.Add(StringTable.cgza(1247259990), 4);
		fillTypes.Add(StringTable.cgza(1247025638), 3);
		fillTypes.Add(StringTable.cgza(1247026445), 9);
		// The five line-style numbers 0 to 4; lineStyles repeats these pairs with the entries for
		// 2 and 3 swapped in order only.
		shapeLineStyles.Add(StringTable.cgza(1247259968), 0);
		shapeLineStyles.Add(StringTable.cgza(1247259966), 1);
		shapeLineStyles.Add(StringTable.cgza(1247259956), 3);
		shapeLineStyles.Add(StringTable.cgza(1247259940), 2);
		shapeLineStyles.Add(StringTable.cgza(1247121679), 4);
		// ParseEndCap falls back to 2, the same number the string for id 1247259924 gives.
		endCaps.Add(StringTable.cgza(1247259924), 2);
		endCaps.Add(StringTable.cgza(1247135913), 1);
		endCaps.Add(StringTable.cgza(1247259905), 0);
		// Worked example: the string for id 1247259884 parses to RelativeHorizontalSize 2 through
		// this table, and formatting 2 gives that string back.
		relativeHorizontalSizes.Add(StringTable.cgza(1247259903), 4);
		relativeHorizontalSizes.Add(StringTable.cgza(1247259884), 2);
		relativeHorizontalSizes.Add(StringTable.cgza(1247103405), 0);
		relativeHorizontalSizes.Add(StringTable.cgza(1247259859), 5);
		relativeHorizontalSizes.Add(StringTable.cgza(1247259847), 1);
		relativeHorizontalSizes.Add(StringTable.cgza(1247259836), 3);
		// Only the entries for 3 and 2 differ from relativeHorizontalSizes; the other four pairs
		// (ids 1247259903, 1247103405, 1247259859 and 1247259847) carry the same numbers in both.
		relativeVerticalSizes.Add(StringTable.cgza(1247259810), 3);
		relativeVerticalSizes.Add(StringTable.cgza(1247259903), 4);
		relativeVerticalSizes.Add(StringTable.cgza(1247103405), 0);
		relativeVerticalSizes.Add(StringTable.cgza(1247259859), 5);
		relativeVerticalSizes.Add(StringTable.cgza(1247259847), 1);
		relativeVerticalSizes.Add(StringTable.cgza(1247259799), 2);
		// Eight pairs numbered 0 to 7. The parse fallback 2 and the format fallback for null (also
		// 2) both land on the string for id 1247259767.
		relativeHorizontalPositions.Add(StringTable.cgza(1247259783), 3);
		relativeHorizontalPositions.Add(StringTable.cgza(1247259767), 2);
		relativeHorizontalPositions.Add(StringTable.cgza(1247259903), 6);
		relativeHorizontalPositions.Add(StringTable.cgza(1247259884), 4);
		relativeHorizontalPositions.Add(StringTable.cgza(1247103405), 0);
		relativeHorizontalPositions.Add(StringTable.cgza(1247259859), 7);
		relativeHorizontalPositions.Add(StringTable.cgza(1247259847), 1);
		relativeHorizontalPositions.Add(StringTable.cgza(1247259836), 5);
		// The parse fallback 2 is the number of the string for id 1247021708, and a null passed to
		// FormatRelativeVerticalPosition also formats through 2.
		relativeVerticalPositions.Add(StringTable.cgza(1247259810), 5);
		relativeVerticalPositions.Add(StringTable.cgza(1247259903), 6);
		relativeVerticalPositions.Add(StringTable.cgza(1247263810), 3);
		relativeVerticalPositions.Add(StringTable.cgza(1247103405), 0);
		relativeVerticalPositions.Add(StringTable.cgza(1247259859), 7);
		relativeVerticalPositions.Add(StringTable.cgza(1247259847), 1);
		relativeVerticalPositions.Add(StringTable.cgza(1247021708), 2);
		relativeVerticalPositions.Add(StringTable.cgza(1247259799), 4);
		// Numbers 1 to 5; ParseHorizontalAlignment and FormatHorizontalAlignment both use 0 for
		// missing input.
		horizontalAlignments.Add(StringTable.cgza(1247037715), 2);
		horizontalAlignments.Add(StringTable.cgza(1247259746), 4);
		horizontalAlignments.Add(StringTable.cgza(1247104941), 1);
		horizontalAlignments.Add(StringTable.cgza(1247259741), 5);
		horizontalAlignments.Add(StringTable.cgza(1247259727), 3);
		// Numbers 1 to 5 again, with three names shared with horizontalAlignments at the same
		// numbers.
		verticalAlignments.Add(StringTable.cgza(1247259707), 3);
		verticalAlignments.Add(StringTable.cgza(1247037715), 2);
		verticalAlignments.Add(StringTable.cgza(1247259746), 4);
		verticalAlignments.Add(StringTable.cgza(1247259741), 5);
		verticalAlignments.Add(StringTable.cgza(1247104922), 1);
		// ParseWrapSide falls back to 0, the number the string for id 1247259702 gives.
		wrapSides.Add(StringTable.cgza(1247259702), 0);
		wrapSides.Add(StringTable.cgza(1247259686), 3);
		wrapSides.Add(StringTable.cgza(1247104941), 1);
		wrapSides.Add(StringTable.cgza(1247259727), 2);
		// Numbered 0 to 16 in insertion order, so the n-th Add here stores number n-1.
		shapeEffects.Add(StringTable.cgza(1247259664), 0);
		shapeEffects.Add(StringTable.cgza(1247259650), 1);
		shapeEffects.Add(StringTable.cgza(1247257596), 2);
		shapeEffects.Add(StringTable.cgza(1247257582), 3);
		shapeEffects.Add(StringTable.cgza(1247257560), 4);
		shapeEffects.Add(StringTable.cgza(1247257546), 5);
		shapeEffects.Add(StringTable.cgza(1247257540), 6);
		shapeEffects.Add(StringTable.cgza(1247257522), 7);
		shapeEffects.Add(StringTable.cgza(1247257512), 8);
		shapeEffects.Add(StringTable.cgza(1247257510), 9);
		shapeEffects.Add(StringTable.cgza(1247257500), 10);
		shapeEffects.Add(StringTable.cgza(1247257485), 11);
		shapeEffects.Add(StringTable.cgza(1247257465), 12);
		shapeEffects.Add(StringTable.cgza(1247257463), 13);
		shapeEffects.Add(StringTable.cgza(1247257453), 14);
		shapeEffects.Add(StringTable.cgza(1247257433), 15);
		shapeEffects.Add(StringTable.cgza(1247257431), 16);
		// Same pairs as dashStyleCodes; ParseDashStyle falls back to 0, the number of the string
		// for id 1247257348.
		dashStyles.Add(StringTable.cgza(1247257421), 6);
		dashStyles.Add(StringTable.cgza(1247257402), 8);
		dashStyles.Add(StringTable.cgza(1247034141), 5);
		dashStyles.Add(StringTable.cgza(1247257396), 7);
		dashStyles.Add(StringTable.cgza(1247257383), 9);
		dashStyles.Add(StringTable.cgza(1247257367), 10);
		dashStyles.Add(StringTable.cgza(1247257348), 0);
		dashStyles.Add(StringTable.cgza(1247257328), 1);
		dashStyles.Add(StringTable.cgza(1247257314), 3);
		dashStyles.Add(StringTable.cgza(1247257297), 4);
		dashStyles.Add(StringTable.cgza(1247257285), 2);
		// The string for id 1247262872 is 3 here but 4 in shapeTypeIds, and the string for id
		// 1247261425 is 1 here but 5 there.
		arrowTypes.Add(StringTable.cgza(1247257264), 5);
		arrowTypes.Add(StringTable.cgza(1247262872), 3);
		arrowTypes.Add(StringTable.cgza(1247103498), 0);
		arrowTypes.Add(StringTable.cgza(1247257260), 4);
		arrowTypes.Add(StringTable.cgza(1247257241), 2);
		arrowTypes.Add(StringTable.cgza(1247261425), 1);
		// Numbers 0 to 2; ParseArrowLength and ParseArrowWidth both fall back to 1, the middle
		// entry.
		arrowLengths.Add(StringTable.cgza(1247257227), 2);
		arrowLengths.Add(StringTable.cgza(1247257218), 1);
		arrowLengths.Add(StringTable.cgza(1247257208), 0);
		arrowWidths.Add(StringTable.cgza(1247257227), 2);
		arrowWidths.Add(StringTable.cgza(1247257218), 1);
		arrowWidths.Add(StringTable.cgza(1247257208), 0);
		// Four pairs numbered 0 to 3; the parse fallback 0 is the string for id 1247103498.
		shapeFormats.Add(StringTable.cgza(1247103498), 0);
		shapeFormats.Add(StringTable.cgza(1247031777), 1);
		shapeFormats.Add(StringTable.cgza(1247022065), 2);
		shapeFormats.Add(StringTable.cgza(1247257207), 3);
		// The string for id 1247208258 is 2 here, 1 in shapeTypeIds, and also the string
		// FormatShapeType returns for numbers it has no name for.
		shapeBorders.Add(StringTable.cgza(1247257198), 1);
		shapeBorders.Add(StringTable.cgza(1247208258), 2);
		shapeBorders.Add(StringTable.cgza(1247279686), 0);
		// Same pairs as endCaps; ParseLineEndCap uses the same fallback 2.
		lineEndCaps.Add(StringTable.cgza(1247259924), 2);
		lineEndCaps.Add(StringTable.cgza(1247259905), 0);
		lineEndCaps.Add(StringTable.cgza(1247135913), 1);
		// Same pairs as shapeLineStyles; both Parse methods fall back to 0.
		lineStyles.Add(StringTable.cgza(1247259968), 0);
		lineStyles.Add(StringTable.cgza(1247259966), 1);
		lineStyles.Add(StringTable.cgza(1247259940), 2);
		lineStyles.Add(StringTable.cgza(1247259956), 3);
		lineStyles.Add(StringTable.cgza(1247121679), 4);
		// Same pairs as dashStyles, read through GetId with no fallback argument by
		// ParseDashStyleCode.
		dashStyleCodes.Add(StringTable.cgza(1247257348), 0);
		dashStyleCodes.Add(StringTable.cgza(1247034141), 5);
		dashStyleCodes.Add(StringTable.cgza(1247257421), 6);
		dashStyleCodes.Add(StringTable.cgza(1247257396), 7);
		dashStyleCodes.Add(StringTable.cgza(1247257402), 8);
		dashStyleCodes.Add(StringTable.cgza(1247257383), 9);
		dashStyleCodes.Add(StringTable.cgza(1247257367), 10);
		dashStyleCodes.Add(StringTable.cgza(1247257328), 1);
		dashStyleCodes.Add(StringTable.cgza(1247257285), 2);
		dashStyleCodes.Add(StringTable.cgza(1247257314), 3);
		dashStyleCodes.Add(StringTable.cgza(1247257297), 4);
		// Seven pairs numbered 0 to 6. The strings for ids 1247186104 and 1247160026 are 0 and 1
		// here but 28 and 50 in patternTypes.
		textOrientations.Add(StringTable.cgza(1247257177), 3);
		textOrientations.Add(StringTable.cgza(1247186104), 0);
		textOrientations.Add(StringTable.cgza(1247257172), 4);
		textOrientations.Add(StringTable.cgza(1247160026), 1);
		textOrientations.Add(StringTable.cgza(1247257144), 2);
		textOrientations.Add(StringTable.cgza(1247257130), 5);
		textOrientations.Add(StringTable.cgza(1247257112), 6);
		// Two pairs; ParseShapeTextFlow falls back to 0, the string for id 1247103445.
		textFlows.Add(StringTable.cgza(1247103445), 0);
		textFlows.Add(StringTable.cgza(1247104819), 1);
		shapeFills.Add(StringTable.cgza(1247103445), 0);
		shapeFills.Add(StringTable.cgza(1247021598), 1);
		shapeFills.Add(StringTable.cgza(1247104819), 2);
		// Numbers 0 to 4; the parse fallback 0 is the string for id 1247024145.
		shapeShadows.Add(StringTable.cgza(1247037710), 2);
		shapeShadows.Add(StringTable.cgza(1247158368), 1);
		shapeShadows.Add(StringTable.cgza(1247257091), 4);
		shapeShadows.Add(StringTable.cgza(1247257080), 3);
		shapeShadows.Add(StringTable.cgza(1247024145), 0);
		// Only 0 and 2 are named; no name maps to 1.
		textBoxWrapModes.Add(StringTable.cgza(1247103498), 2);
		textBoxWrapModes.Add(StringTable.cgza(1247208862), 0);
		// The string for id 1247158368, which FormatBool returns for false, is 1 here; the parse
		// fallback 0 is the string for id 1247024209.
		paragraphAlignments.Add(StringTable.cgza(1247158368), 1);
		paragraphAlignments.Add(StringTable.cgza(1247257091), 4);
		paragraphAlignments.Add(StringTable.cgza(1247257080), 3);
		paragraphAlignments.Add(StringTable.cgza(1247257077), 8);
		paragraphAlignments.Add(StringTable.cgza(1247024209), 0);
		paragraphAlignments.Add(StringTable.cgza(1247024161), 2);
		paragraphAlignments.Add(StringTable.cgza(1247257063), 9);
		// The string for id 1247159308 is 0 here but 1 in fillTypes; ParseShapeGlow falls back to
		// 3, the string for id 1247257040.
		shapeGlows.Add(StringTable.cgza(1247159308), 0);
		shapeGlows.Add(StringTable.cgza(1247257040), 3);
		shapeGlows.Add(StringTable.cgza(1247037710), 4);
		shapeGlows.Add(StringTable.cgza(1247158368), 2);
		shapeGlows.Add(StringTable.cgza(1247024145), 1);
		// Three pairs numbered 0 to 2; the parse fallback 0 is the string for id 1247103498.
		shapeReflections.Add(StringTable.cgza(1247103659), 2);
		shapeReflections.Add(StringTable.cgza(1247103498), 0);
		shapeReflections.Add(StringTable.cgza(1247257037), 1);
		// Numbers 0 to 2, with the parse fallback 0 on the string for id 1247257001.
		shapeSoftEdges.Add(StringTable.cgza(1247257017), 2);
		shapeSoftEdges.Add(StringTable.cgza(1247257001), 0);
		shapeSoftEdges.Add(StringTable.cgza(1247256986), 1);
		// The string for id 1247257421 is 7 here but 6 in dashStyles, so underline and dash names
		// cannot be looked up in each other's tables.
		underlines.Add(StringTable.cgza(1247103498), 0);
		underlines.Add(StringTable.cgza(1247256970), 2);
		underlines.Add(StringTable.cgza(1247259968), 1);
		underlines.Add(StringTable.cgza(1247259966), 3);
		underlines.Add(StringTable.cgza(1247256966), 6);
		underlines.Add(StringTable.cgza(1247256946), 4);
		underlines.Add(StringTable.cgza(1247256941), 20);
		underlines.Add(StringTable.cgza(1247257421), 7);
		underlines.Add(StringTable.cgza(1247256915), 23);
		underlines.Add(StringTable.cgza(1247256899), 39);
		underlines.Add(StringTable.cgza(1247256892), 55);
		underlines.Add(StringTable.cgza(1247256864), 9);
		underlines.Add(StringTable.cgza(1247256850), 25);
		underlines.Add(StringTable.cgza(1247256839), 10);
		underlines.Add(StringTable.cgza(1247256822), 26);
		underlines.Add(StringTable.cgza(1247256792), 11);
		underlines.Add(StringTable.cgza(1247256789), 27);
		underlines.Add(StringTable.cgza(1247256773), 43);
		// Numbers are added out of order; a lookup by name or by number does not depend on that
		// order.
		patternTypes.Add(StringTable.cgza(1247256759), 7);
		patternTypes.Add(StringTable.cgza(1247256748), 1);
		patternTypes.Add(StringTable.cgza(1247256728), 2);
		patternTypes.Add(StringTable.cgza(1247256724), 3);
		patternTypes.Add(StringTable.cgza(1247256704), 4);
		patternTypes.Add(StringTable.cgza(1247256700), 5);
		patternTypes.Add(StringTable.cgza(1247256680), 6);
		patternTypes.Add(StringTable.cgza(1247256676), 8);
		patternTypes.Add(StringTable.cgza(1247256656), 9);
		patternTypes.Add(StringTable.cgza(1247256652), 10);
		patternTypes.Add(StringTable.cgza(1247256632), 11);
		patternTypes.Add(StringTable.cgza(1247256628), 12);
		patternTypes.Add(StringTable.cgza(1247186104), 28);
		patternTypes.Add(StringTable.cgza(1247160026), 50);
		patternTypes.Add(StringTable.cgza(1247256608), 34);
		patternTypes.Add(StringTable.cgza(1247256595), 37);
		patternTypes.Add(StringTable.cgza(1247256590), 15);
		patternTypes.Add(StringTable.cgza(1247258617), 17);
		patternTypes.Add(StringTable.cgza(1247258612), 38);
		patternTypes.Add(StringTable.cgza(1247258598), 39);
		patternTypes.Add(StringTable.cgza(1247258576), 19);
		patternTypes.Add(StringTable.cgza(1247258561), 21);
		patternTypes.Add(StringTable.cgza(1247258546), 13);
		patternTypes.Add(StringTable.cgza(1247258542), 27);
		patternTypes.Add(StringTable.cgza(1247258521), 49);
		patternTypes.Add(StringTable.cgza(1247258516), 33);
		patternTypes.Add(StringTable.cgza(1247258501), 36);
		patternTypes.Add(StringTable.cgza(1247258486), 14);
		patternTypes.Add(StringTable.cgza(1247258471), 16);
		patternTypes.Add(StringTable.cgza(1247258448), 53);
		patternTypes.Add(StringTable.cgza(1247258433), 54);
		patternTypes.Add(StringTable.cgza(1247258418), 18);
		patternTypes.Add(StringTable.cgza(1247258401), 20);
		patternTypes.Add(StringTable.cgza(1247258384), 23);
		patternTypes.Add(StringTable.cgza(1247258368), 43);
		patternTypes.Add(StringTable.cgza(1247258354), 30);
		patternTypes.Add(StringTable.cgza(1247258348), 45);
		patternTypes.Add(StringTable.cgza(1247258335), 32);
		patternTypes.Add(StringTable.cgza(1247258314), 26);
		patternTypes.Add(StringTable.cgza(1247258308), 44);
		patternTypes.Add(StringTable.cgza(1247258283), 31);
		patternTypes.Add(StringTable.cgza(1247258266), 29);
		patternTypes.Add(StringTable.cgza(1247258250), 22);
		patternTypes.Add(StringTable.cgza(1247258234), 46);
		patternTypes.Add(StringTable.cgza(1247258218), 40);
		patternTypes.Add(StringTable.cgza(1247258203), 25);
		patternTypes.Add(StringTable.cgza(1247258197), 41);
		patternTypes.Add(StringTable.cgza(1247258177), 47);
		patternTypes.Add(StringTable.cgza(1247258172), 52);
		patternTypes.Add(StringTable.cgza(1247258152), 24);
		patternTypes.Add(StringTable.cgza(1247258148), 42);
		patternTypes.Add(StringTable.cgza(1247261319), 51);
		patternTypes.Add(StringTable.cgza(1247258134), 48);
		patternTypes.Add(StringTable.cgza(1247258112), 55);
		// Numbered 0 to 9 in insertion order; ParseShapeOutline falls back to 0.
		shapeOutlines.Add(StringTable.cgza(1247258099), 0);
		shapeOutlines.Add(StringTable.cgza(1247024145), 1);
		shapeOutlines.Add(StringTable.cgza(1247037959), 2);
		shapeOutlines.Add(StringTable.cgza(1247024209), 3);
		shapeOutlines.Add(StringTable.cgza(1247158368), 4);
		shapeOutlines.Add(StringTable.cgza(1247024161), 5);
		shapeOutlines.Add(StringTable.cgza(1247258090), 6);
		shapeOutlines.Add(StringTable.cgza(1247037710), 7);
		shapeOutlines.Add(StringTable.cgza(1247258081), 8);
		shapeOutlines.Add(StringTable.cgza(1247103498), 9);
		// The string for id 1247258068 is 1 here but 4 in shapeRotations.
		shapeMirrors.Add(StringTable.cgza(1247258072), 0);
		shapeMirrors.Add(StringTable.cgza(1247258068), 1);
		shapeMirrors.Add(StringTable.cgza(1247103409), 2);
		shapeMirrors.Add(StringTable.cgza(1247258055), 3);
		shapeMirrors.Add(StringTable.cgza(1247103498), 4);
		// ParseShapeRotation falls back to 3, the string for id 1247257995.
		shapeRotations.Add(StringTable.cgza(1247258033), 0);
		shapeRotations.Add(StringTable.cgza(1247258028), 1);
		shapeRotations.Add(StringTable.cgza(1247258014), 2);
		shapeRotations.Add(StringTable.cgza(1247257995), 3);
		shapeRotations.Add(StringTable.cgza(1247258068), 4);
		// The 5 entry is added before the 4 entry; ParseShapeCrop falls back to 5, the string for
		// id 1247158464.
		shapeCrops.Add(StringTable.cgza(1247258033), 0);
		shapeCrops.Add(StringTable.cgza(1247257984), 1);
		shapeCrops.Add(StringTable.cgza(1247258028), 2);
		shapeCrops.Add(StringTable.cgza(1247257975), 3);
		shapeCrops.Add(StringTable.cgza(1247158464), 5);
		shapeCrops.Add(StringTable.cgza(1247103498), 4);
		// Twenty pairs numbered 0 to 19 in insertion order.
		shapeThreeDs.Add(StringTable.cgza(1247257957), 0);
		shapeThreeDs.Add(StringTable.cgza(1247257937), 1);
		shapeThreeDs.Add(StringTable.cgza(1247257932), 2);
		shapeThreeDs.Add(StringTable.cgza(1247257919), 3);
		shapeThreeDs.Add(StringTable.cgza(1247257898), 4);
		shapeThreeDs.Add(StringTable.cgza(1247257893), 5);
		shapeThreeDs.Add(StringTable.cgza(1247257872), 6);
		shapeThreeDs.Add(StringTable.cgza(1247257859), 7);
		shapeThreeDs.Add(StringTable.cgza(1247257854), 8);
		shapeThreeDs.Add(StringTable.cgza(1247257833), 9);
		shapeThreeDs.Add(StringTable.cgza(1247257828), 10);
		shapeThreeDs.Add(StringTable.cgza(1247257815), 11);
		shapeThreeDs.Add(StringTable.cgza(1247257795), 12);
		shapeThreeDs.Add(StringTable.cgza(1247257790), 13);
		shapeThreeDs.Add(StringTable.cgza(1247257770), 14);
		shapeThreeDs.Add(StringTable.cgza(1247257766), 15);
		shapeThreeDs.Add(StringTable.cgza(1247257746), 16);
		shapeThreeDs.Add(StringTable.cgza(1247257742), 17);
		shapeThreeDs.Add(StringTable.cgza(1247257722), 18);
		shapeThreeDs.Add(StringTable.cgza(1247257718), 19);
		// Three pairs; the parse fallback 0 is the string for id 1247257698.
		shapeBevels.Add(StringTable.cgza(1247257698), 0);
		shapeBevels.Add(StringTable.cgza(1247257694), 1);
		shapeBevels.Add(StringTable.cgza(1247103498), 2);
		// ParseShapeMargin falls back to 1, the string for id 1247255032.
		shapeMargins.Add(StringTable.cgza(1247257674), 11);
		shapeMargins.Add(StringTable.cgza(1247257663), 15);
		shapeMargins.Add(StringTable.cgza(1247257632), 10);
		shapeMargins.Add(StringTable.cgza(1247257623), 14);
		shapeMargins.Add(StringTable.cgza(1247255546), 13);
		shapeMargins.Add(StringTable.cgza(1247255529), 17);
		shapeMargins.Add(StringTable.cgza(1247255516), 21);
		shapeMargins.Add(StringTable.cgza(1247255494), 20);
		shapeMargins.Add(StringTable.cgza(1247255478), 41);
		shapeMargins.Add(StringTable.cgza(1247255460), 40);
		shapeMargins.Add(StringTable.cgza(1247255432), 6);
		shapeMargins.Add(StringTable.cgza(1247255422), 7);
		shapeMargins.Add(StringTable.cgza(1247255396), 12);
		shapeMargins.Add(StringTable.cgza(1247255371), 16);
		shapeMargins.Add(StringTable.cgza(1247255358), 19);
		shapeMargins.Add(StringTable.cgza(1247255330), 18);
		shapeMargins.Add(StringTable.cgza(1247255312), 27);
		shapeMargins.Add(StringTable.cgza(1247255302), 29);
		shapeMargins.Add(StringTable.cgza(1247255278), 32);
		shapeMargins.Add(StringTable.cgza(1247255253), 33);
		shapeMargins.Add(StringTable.cgza(1247255221), 31);
		shapeMargins.Add(StringTable.cgza(1247255192), 24);
		shapeMargins.Add(StringTable.cgza(1247255170), 37);
		shapeMargins.Add(StringTable.cgza(1247255159), 35);
		shapeMargins.Add(StringTable.cgza(1247255140), 34);
		shapeMargins.Add(StringTable.cgza(1247255112), 36);
		shapeMargins.Add(StringTable.cgza(1247255103), 26);
		shapeMargins.Add(StringTable.cgza(1247255085), 28);
		shapeMargins.Add(StringTable.cgza(1247255061), 30);
		shapeMargins.Add(StringTable.cgza(1247255032), 1);
		shapeMargins.Add(StringTable.cgza(1247255022), 2);
		shapeMargins.Add(StringTable.cgza(1247255006), 8);
		shapeMargins.Add(StringTable.cgza(1247254977), 9);
		shapeMargins.Add(StringTable.cgza(1247254955), 39);
		shapeMargins.Add(StringTable.cgza(1247254943), 38);
		shapeMargins.Add(StringTable.cgza(1247254925), 3);
		shapeMargins.Add(StringTable.cgza(1247254910), 4);
		shapeMargins.Add(StringTable.cgza(1247254883), 5);
		shapeMargins.Add(StringTable.cgza(1247254856), 22);
		shapeMargins.Add(StringTable.cgza(1247254840), 23);
		shapeMargins.Add(StringTable.cgza(1247254824), 25);
		// Worked example: the nineteenth Add stores 18, the fallback of ParseShapeGradient, with
		// the string for id 1247256350.
		shapeGradients.Add(StringTable.cgza(1247254808), 0);
		shapeGradients.Add(StringTable.cgza(1247254789), 1);
		shapeGradients.Add(StringTable.cgza(1247254766), 2);
		shapeGradients.Add(StringTable.cgza(1247254730), 3);
		shapeGradients.Add(StringTable.cgza(1247254706), 4);
		shapeGradients.Add(StringTable.cgza(1247254681), 5);
		shapeGradients.Add(StringTable.cgza(1247254656), 6);
		shapeGradients.Add(StringTable.cgza(1247254626), 7);
		shapeGradients.Add(StringTable.cgza(1247254600), 8);
		shapeGradients.Add(StringTable.cgza(1247254569), 9);
		shapeGradients.Add(StringTable.cgza(1247254538), 10);
		shapeGradients.Add(StringTable.cgza(1247256567), 11);
		shapeGradients.Add(StringTable.cgza(1247256535), 12);
		shapeGradients.Add(StringTable.cgza(1247256499), 13);
		shapeGradients.Add(StringTable.cgza(1247256478), 14);
		shapeGradients.Add(StringTable.cgza(1247256441), 15);
		shapeGradients.Add(StringTable.cgza(1247256415), 16);
		shapeGradients.Add(StringTable.cgza(1247256377), 17);
		shapeGradients.Add(StringTable.cgza(1247256350), 18);
		shapeGradients.Add(StringTable.cgza(1247256326), 19);
		shapeGradients.Add(StringTable.cgza(1247256297), 20);
		shapeGradients.Add(StringTable.cgza(1247256274), 21);
		shapeGradients.Add(StringTable.cgza(1247256250), 22);
		shapeGradients.Add(StringTable.cgza(1247256224), 23);
		shapeGradients.Add(StringTable.cgza(1247256202), 24);
		shapeGradients.Add(StringTable.cgza(1247256178), 25);
		shapeGradients.Add(StringTable.cgza(1247256155), 26);
		shapeGradients.Add(StringTable.cgza(1247256130), 27);
		shapeGradients.Add(StringTable.cgza(1247256110), 28);
		shapeGradients.Add(StringTable.cgza(1247256073), 29);
		shapeGradients.Add(StringTable.cgza(1247256054), 30);
		shapeGradients.Add(StringTable.cgza(1247256018), 31);
		shapeGradients.Add(StringTable.cgza(1247255997), 32);
		shapeGradients.Add(StringTable.cgza(1247255962), 33);
		shapeGradients.Add(StringTable.cgza(1247255942), 34);
		shapeGradients.Add(StringTable.cgza(1247255905), 35);
		shapeGradients.Add(StringTable.cgza(1247255875), 36);
		shapeGradients.Add(StringTable.cgza(1247255855), 37);
		shapeGradients.Add(StringTable.cgza(1247255818), 38);
		shapeGradients.Add(StringTable.cgza(1247255796), 39);
		shapeGradients.Add(StringTable.cgza(1247255775), 40);
		shapeGradients.Add(StringTable.cgza(1247255758), 41);
		shapeGradients.Add(StringTable.cgza(1247255728), 42);
		shapeGradients.Add(StringTable.cgza(1247255718), 43);
		shapeGradients.Add(StringTable.cgza(1247255691), 44);
		shapeGradients.Add(StringTable.cgza(1247255667), 45);
		shapeGradients.Add(StringTable.cgza(1247255655), 46);
		shapeGradients.Add(StringTable.cgza(1247255630), 47);
		shapeGradients.Add(StringTable.cgza(1247255607), 48);
		shapeGradients.Add(StringTable.cgza(1247255577), 49);
		shapeGradients.Add(StringTable.cgza(1247255554), 50);
		shapeGradients.Add(StringTable.cgza(1247253483), 51);
		shapeGradients.Add(StringTable.cgza(1247253468), 52);
		shapeGradients.Add(StringTable.cgza(1247253427), 53);
		shapeGradients.Add(StringTable.cgza(1247253393), 54);
		shapeGradients.Add(StringTable.cgza(1247253354), 55);
		shapeGradients.Add(StringTable.cgza(1247253314), 56);
		shapeGradients.Add(StringTable.cgza(1247253280), 57);
		shapeGradients.Add(StringTable.cgza(1247253253), 58);
		shapeGradients.Add(StringTable.cgza(1247253212), 59);
		shapeGradients.Add(StringTable.cgza(1247253162), 60);
		shapeGradients.Add(StringTable.cgza(1247253137), 61);
		// Eight names taken from shapeOutlines with the strings for ids 1247158368 and 1247103498
		// left out and the rest renumbered 0 to 7.
		shapeWraps.Add(StringTable.cgza(1247258099), 0);
		shapeWraps.Add(StringTable.cgza(1247024145), 1);
		shapeWraps.Add(StringTable.cgza(1247037959), 2);
		shapeWraps.Add(StringTable.cgza(1247024209), 3);
		shapeWraps.Add(StringTable.cgza(1247024161), 4);
		shapeWraps.Add(StringTable.cgza(1247258090), 5);
		shapeWraps.Add(StringTable.cgza(1247037710), 6);
		shapeWraps.Add(StringTable.cgza(1247258081), 7);
		// Numbered 0 to 26; the string for id 1247259924 is 23 here, 2 in endCaps and 13 in
		// shapeTextEffects.
		shapeAnchors.Add(StringTable.cgza(1247253110), 0);
		shapeAnchors.Add(StringTable.cgza(1247253092), 1);
		shapeAnchors.Add(StringTable.cgza(1247253066), 2);
		shapeAnchors.Add(StringTable.cgza(1247253048), 3);
		shapeAnchors.Add(StringTable.cgza(1247253038), 4);
		shapeAnchors.Add(StringTable.cgza(1247253010), 5);
		shapeAnchors.Add(StringTable.cgza(1247252998), 6);
		shapeAnchors.Add(StringTable.cgza(1247252970), 7);
		shapeAnchors.Add(StringTable.cgza(1247252958), 8);
		shapeAnchors.Add(StringTable.cgza(1247252931), 9);
		shapeAnchors.Add(StringTable.cgza(1247252912), 10);
		shapeAnchors.Add(StringTable.cgza(1247252901), 11);
		shapeAnchors.Add(StringTable.cgza(1247252874), 12);
		shapeAnchors.Add(StringTable.cgza(1247252868), 13);
		shapeAnchors.Add(StringTable.cgza(1247252853), 14);
		shapeAnchors.Add(StringTable.cgza(1247252834), 15);
		shapeAnchors.Add(StringTable.cgza(1247252830), 16);
		shapeAnchors.Add(StringTable.cgza(1247252810), 17);
		shapeAnchors.Add(StringTable.cgza(1247252792), 18);
		shapeAnchors.Add(StringTable.cgza(1247252778), 19);
		shapeAnchors.Add(StringTable.cgza(1247252772), 20);
		shapeAnchors.Add(StringTable.cgza(1247252759), 21);
		shapeAnchors.Add(StringTable.cgza(1247252738), 22);
		shapeAnchors.Add(StringTable.cgza(1247259924), 23);
		shapeAnchors.Add(StringTable.cgza(1247252723), 24);
		shapeAnchors.Add(StringTable.cgza(1247252719), 25);
		shapeAnchors.Add(StringTable.cgza(1247252708), 26);
		// Fifteen pairs numbered 0 to 14; ParseShapeTextEffect falls back to 7, the string for id
		// 1247252575.
		shapeTextEffects.Add(StringTable.cgza(1247252683), 0);
		shapeTextEffects.Add(StringTable.cgza(1247252665), 1);
		shapeTextEffects.Add(StringTable.cgza(1247252653), 2);
		shapeTextEffects.Add(StringTable.cgza(1247252627), 3);
		shapeTextEffects.Add(StringTable.cgza(1247252613), 4);
		shapeTextEffects.Add(StringTable.cgza(1247252593), 5);
		shapeTextEffects.Add(StringTable.cgza(1247252579), 6);
		shapeTextEffects.Add(StringTable.cgza(1247252575), 7);
		shapeTextEffects.Add(StringTable.cgza(1247252559), 8);
		shapeTextEffects.Add(StringTable.cgza(1247252535), 9);
		shapeTextEffects.Add(StringTable.cgza(1247252514), 10);
		shapeTextEffects.Add(StringTable.cgza(1247252509), 11);
		shapeTextEffects.Add(StringTable.cgza(1247252494), 12);
		shapeTextEffects.Add(StringTable.cgza(1247259924), 13);
		shapeTextEffects.Add(StringTable.cgza(1247254522), 14);
		// Reuses strings from other tables at other numbers: id 1247257198 is 1 here and in
		// shapeBorders, ids 1247258546 and 1247258152 are 3 and 8 here but 13 and 24 in
		// patternTypes.
		shapePictures.Add(StringTable.cgza(1247254506), 0);
		shapePictures.Add(StringTable.cgza(1247257198), 1);
		shapePictures.Add(StringTable.cgza(1247254495), 2);
		shapePictures.Add(StringTable.cgza(1247258546), 3);
		shapePictures.Add(StringTable.cgza(1247254475), 4);
		shapePictures.Add(StringTable.cgza(1247254471), 5);
		shapePictures.Add(StringTable.cgza(1247254455), 6);
		shapePictures.Add(StringTable.cgza(1247254434), 7);
		shapePictures.Add(StringTable.cgza(1247258152), 8);
		shapePictures.Add(StringTable.cgza(1247254418), 9);
		shapePictures.Add(StringTable.cgza(1247254413), 10);
		shapePictures.Add(StringTable.cgza(1247254398), 11);
		// Worked example: the ninth Add stores 11, the fallback of ParseShapeCurve, with the
		// string for id 1247254209.
		shapeCurves.Add(StringTable.cgza(1247254376), 3);
		shapeCurves.Add(StringTable.cgza(1247254353), 4);
		shapeCurves.Add(StringTable.cgza(1247254330), 5);
		shapeCurves.Add(StringTable.cgza(1247254318), 6);
		shapeCurves.Add(StringTable.cgza(1247254290), 7);
		shapeCurves.Add(StringTable.cgza(1247254278), 8);
		shapeCurves.Add(StringTable.cgza(1247254250), 9);
		shapeCurves.Add(StringTable.cgza(1247254236), 10);
		shapeCurves.Add(StringTable.cgza(1247254209), 11);
		shapeCurves.Add(StringTable.cgza(1247254198), 12);
		shapeCurves.Add(StringTable.cgza(1247254180), 13);
		shapeCurves.Add(StringTable.cgza(1247254157), 14);
		shapeCurves.Add(StringTable.cgza(1247254134), 15);
		shapeCurves.Add(StringTable.cgza(1247254106), 16);
		shapeCurves.Add(StringTable.cgza(1247254094), 17);
		shapeCurves.Add(StringTable.cgza(1247254066), 18);
		shapeCurves.Add(StringTable.cgza(1247254054), 19);
		shapeCurves.Add(StringTable.cgza(1247254031), 20);
		shapeCurves.Add(StringTable.cgza(1247253995), 21);
		shapeCurves.Add(StringTable.cgza(1247253975), 22);
		shapeCurves.Add(StringTable.cgza(1247253946), 23);
		shapeCurves.Add(StringTable.cgza(1247253934), 24);
		shapeCurves.Add(StringTable.cgza(1247253907), 25);
		shapeCurves.Add(StringTable.cgza(1247253889), 26);
		shapeCurves.Add(StringTable.cgza(1247253878), 27);
		shapeCurves.Add(StringTable.cgza(1247253860), 28);
		shapeCurves.Add(StringTable.cgza(1247253836), 29);
		shapeCurves.Add(StringTable.cgza(1247253815), 30);
		shapeCurves.Add(StringTable.cgza(1247253785), 31);
		shapeCurves.Add(StringTable.cgza(1247253774), 32);
		shapeCurves.Add(StringTable.cgza(1247253747), 33);
		shapeCurves.Add(StringTable.cgza(1247253728), 34);
		shapeCurves.Add(StringTable.cgza(1247253706), 35);
		shapeCurves.Add(StringTable.cgza(1247253692), 36);
		shapeCurves.Add(StringTable.cgza(1247253659), 37);
		shapeCurves.Add(StringTable.cgza(1247253647), 38);
		shapeCurves.Add(StringTable.cgza(1247253619), 39);
		shapeCurves.Add(StringTable.cgza(1247253604), 40);
		shapeCurves.Add(StringTable.cgza(1247253581), 41);
		shapeCurves.Add(StringTable.cgza(1247253552), 42);
		shapeCurves.Add(StringTable.cgza(1247253531), 43);
		// Four pairs numbered 0 to 3; ParseTabAlignment falls back to 1, the string for id
		// 1247158368.
		tabAlignments.Add(StringTable.cgza(1247158368), 1);
		tabAlignments.Add(StringTable.cgza(1247253507), 3);
		tabAlignments.Add(StringTable.cgza(1247024209), 0);
		tabAlignments.Add(StringTable.cgza(1247024161), 2);
		// Name-to-number entries for shape types. Each string added here also goes into
		// shapeTypeNames with the same number, so parse and format agree for these numbers.
		shapeTypeIds.Add(StringTable.cgza(1247265834), 50);
		shapeTypeIds.Add(StringTable.cgza(1247265815), 51);
		shapeTypeIds.Add(StringTable.cgza(1247263740), 52);
		// The two shapeSpacings entries sit among the shapeTypeIds entries; the tables are
		// independent, so this placement changes nothing.
		shapeSpacings.Add(StringTable.cgza(1247251449), 0);
		shapeSpacings.Add(StringTable.cgza(1247251447), 1);
		shapeTypeIds.Add(StringTable.cgza(1247263705), 44);
		shapeTypeIds.Add(StringTable.cgza(1247263692), 45);
		shapeTypeIds.Add(StringTable.cgza(1247263671), 46);
		shapeTypeIds.Add(StringTable.cgza(1247263642), 194);
		shapeTypeIds.Add(StringTable.cgza(1247263611), 196);
		shapeTypeIds.Add(StringTable.cgza(1247263591), 189);
		shapeTypeIds.Add(StringTable.cgza(1247263567), 198);
		shapeTypeIds.Add(StringTable.cgza(1247263540), 195);
		shapeTypeIds.Add(StringTable.cgza(1247263518), 193);
		shapeTypeIds.Add(StringTable.cgza(1247263480), 191);
		shapeTypeIds.Add(StringTable.cgza(1247263457), 190);
		shapeTypeIds.Add(StringTable.cgza(1247263434), 192);
		shapeTypeIds.Add(StringTable.cgza(1247263412), 200);
		shapeTypeIds.Add(StringTable.cgza(1247263388), 197);
		shapeTypeIds.Add(StringTable.cgza(1247263355), 199);
		shapeTypeIds.Add(StringTable.cgza(1247263331), 33);
		shapeTypeIds.Add(StringTable.cgza(1247263318), 34);
		shapeTypeIds.Add(StringTable.cgza(1247263289), 35);
		shapeTypeIds.Add(StringTable.cgza(1247263276), 36);
		shapeTypeIds.Add(StringTable.cgza(1247208841), 84);
		shapeTypeIds.Add(StringTable.cgza(1247263255), 47);
		shapeTypeIds.Add(StringTable.cgza(1247263226), 48);
		shapeTypeIds.Add(StringTable.cgza(1247263213), 49);
		shapeTypeIds.Add(StringTable.cgza(1247263184), 186);
		shapeTypeIds.Add(StringTable.cgza(1247263168), 185);
		shapeTypeIds.Add(StringTable.cgza(1247263158), 41);
		shapeTypeIds.Add(StringTable.cgza(1247263143), 42);
		shapeTypeIds.Add(StringTable.cgza(1247263120), 43);
		shapeTypeIds.Add(StringTable.cgza(1247263105), 22);
		shapeTypeIds.Add(StringTable.cgza(1247263103), 55);
		shapeTypeIds.Add(StringTable.cgza(1247263081), 106);
		shapeTypeIds.Add(StringTable.cgza(1247263070), 16);
		shapeTypeIds.Add(StringTable.cgza(1247263051), 37);
		shapeTypeIds.Add(StringTable.cgza(1247263036), 38);
		shapeTypeIds.Add(StringTable.cgza(1247263013), 39);
		shapeTypeIds.Add(StringTable.cgza(1247262990), 40);
		shapeTypeIds.Add(StringTable.cgza(1247262967), 105);
		shapeTypeIds.Add(StringTable.cgza(1247262937), 103);
		shapeTypeIds.Add(StringTable.cgza(1247262915), 102);
		shapeTypeIds.Add(StringTable.cgza(1247262900), 104);
		shapeTypeIds.Add(StringTable.cgza(1247262872), 4);
		shapeTypeIds.Add(StringTable.cgza(1247262858), 23);
		shapeTypeIds.Add(StringTable.cgza(1247262854), 188);
		shapeTypeIds.Add(StringTable.cgza(1247262837), 67);
		shapeTypeIds.Add(StringTable.cgza(1247262821), 80);
		shapeTypeIds.Add(StringTable.cgza(1247139200), 3);
		shapeTypeIds.Add(StringTable.cgza(1247262798), 107);
		shapeTypeIds.Add(StringTable.cgza(1247262770), 108);
		shapeTypeIds.Add(StringTable.cgza(1247262757), 176);
		shapeTypeIds.Add(StringTable.cgza(1247262725), 125);
		shapeTypeIds.Add(StringTable.cgza(1247264750), 120);
		shapeTypeIds.Add(StringTable.cgza(1247264725), 110);
		shapeTypeIds.Add(StringTable.cgza(1247264701), 135);
		shapeTypeIds.Add(StringTable.cgza(1247264672), 134);
		shapeTypeIds.Add(StringTable.cgza(1247264649), 114);
		shapeTypeIds.Add(StringTable.cgza(1247264625), 127);
		shapeTypeIds.Add(StringTable.cgza(1247264602), 111);
		shapeTypeIds.Add(StringTable.cgza(1247264583), 113);
		shapeTypeIds.Add(StringTable.cgza(1247264544), 132);
		shapeTypeIds.Add(StringTable.cgza(1247264524), 133);
		shapeTypeIds.Add(StringTable.cgza(1247264488), 131);
		shapeTypeIds.Add(StringTable.cgza(1247264468), 118);
		shapeTypeIds.Add(StringTable.cgza(1247264433), 119);
		shapeTypeIds.Add(StringTable.cgza(1247264402), 128);
		shapeTypeIds.Add(StringTable.cgza(1247264389), 115);
		shapeTypeIds.Add(StringTable.cgza(1247264352), 129);
		shapeTypeIds.Add(StringTable.cgza(1247264322), 177);
		shapeTypeIds.Add(StringTable.cgza(1247264290), 130);
		shapeTypeIds.Add(StringTable.cgza(1247264269), 124);
		shapeTypeIds.Add(StringTable.cgza(1247264243), 112);
		shapeTypeIds.Add(StringTable.cgza(1247264210), 117);
		shapeTypeIds.Add(StringTable.cgza(1247264191), 109);
		shapeTypeIds.Add(StringTable.cgza(1247264160), 121);
		shapeTypeIds.Add(StringTable.cgza(1247264141), 122);
		shapeTypeIds.Add(StringTable.cgza(1247264106), 126);
		shapeTypeIds.Add(StringTable.cgza(1247264094), 123);
		shapeTypeIds.Add(StringTable.cgza(1247264063), 116);
		shapeTypeIds.Add(StringTable.cgza(1247264037), 65);
		shapeTypeIds.Add(StringTable.cgza(1247264010), 9);
		shapeTypeIds.Add(StringTable.cgza(1247264004), 15);
		shapeTypeIds.Add(StringTable.cgza(1247263988), 98);
		shapeTypeIds.Add(StringTable.cgza(1247263965), 71);
		shapeTypeIds.Add(StringTable.cgza(1247263936), 72);
		shapeTypeIds.Add(StringTable.cgza(1247161009), 66);
		shapeTypeIds.Add(StringTable.cgza(1247263915), 77);
		shapeTypeIds.Add(StringTable.cgza(1247263900), 87);
		shapeTypeIds.Add(StringTable.cgza(1247263884), 85);
		shapeTypeIds.Add(StringTable.cgza(1247161038), 69);
		shapeTypeIds.Add(StringTable.cgza(1247263858), 81);
		shapeTypeIds.Add(StringTable.cgza(1247263838), 73);
		shapeTypeIds.Add(StringTable.cgza(1247263810), 20);
		shapeTypeIds.Add(StringTable.cgza(1247263807), 184);
		shapeTypeIds.Add(StringTable.cgza(1247263796), 57);
		shapeTypeIds.Add(StringTable.cgza(1247263780), 94);
		shapeTypeIds.Add(StringTable.cgza(1247263756), 10);
		shapeTypeIds.Add(StringTable.cgza(1247261694), 7);
		shapeTypeIds.Add(StringTable.cgza(1247261666), 56);
		shapeTypeIds.Add(StringTable.cgza(1247261651), 21);
		shapeTypeIds.Add(StringTable.cgza(1247024821), 11);
		shapeTypeIds.Add(StringTable.cgza(1247208258), 1);
		shapeTypeIds.Add(StringTable.cgza(1247261646), 53);
		shapeTypeIds.Add(StringTable.cgza(1247261625), 54);
		shapeTypeIds.Add(StringTable.cgza(1247160993), 13);
		shapeTypeIds.Add(StringTable.cgza(1247261611), 78);
		shapeTypeIds.Add(StringTable.cgza(1247261587), 88);
		shapeTypeIds.Add(StringTable.cgza(1247261570), 86);
		shapeTypeIds.Add(StringTable.cgza(1247261559), 96);
		shapeTypeIds.Add(StringTable.cgza(1247261542), 59);
		shapeTypeIds.Add(StringTable.cgza(1247261521), 60);
		shapeTypeIds.Add(StringTable.cgza(1247261516), 187);
		shapeTypeIds.Add(StringTable.cgza(1247261496), 58);
		shapeTypeIds.Add(StringTable.cgza(1247261492), 32);
		shapeTypeIds.Add(StringTable.cgza(1247261459), 93);
		shapeTypeIds.Add(StringTable.cgza(1247261435), 183);
		shapeTypeIds.Add(StringTable.cgza(1247261425), 5);
		shapeTypeIds.Add(StringTable.cgza(1247261410), 68);
		shapeTypeIds.Add(StringTable.cgza(1247261404), 79);
		shapeTypeIds.Add(StringTable.cgza(1247261383), 70);
		shapeTypeIds.Add(StringTable.cgza(1247261365), 82);
		shapeTypeIds.Add(StringTable.cgza(1247261340), 97);
		shapeTypeIds.Add(StringTable.cgza(1247261319), 64);
		shapeTypeIds.Add(StringTable.cgza(1247261308), 63);
		shapeTypeIds.Add(StringTable.cgza(1247261274), 61);
		shapeTypeIds.Add(StringTable.cgza(1247261251), 62);
		shapeTypeIds.Add(StringTable.cgza(1247261231), 2);
		shapeTypeIds.Add(StringTable.cgza(1247261215), 6);
		shapeTypeIds.Add(StringTable.cgza(1247261198), 83);
		shapeTypeIds.Add(StringTable.cgza(1247261175), 76);
		shapeTypeIds.Add(StringTable.cgza(1247261159), 89);
		shapeTypeIds.Add(StringTable.cgza(1247261141), 91);
		shapeTypeIds.Add(StringTable.cgza(1247261125), 90);
		shapeTypeIds.Add(StringTable.cgza(1247261099), 12);
		shapeTypeIds.Add(StringTable.cgza(1247261095), 101);
		shapeTypeIds.Add(StringTable.cgza(1247261078), 8);
		shapeTypeIds.Add(StringTable.cgza(1247261062), 182);
		shapeTypeIds.Add(StringTable.cgza(1247261039), 74);
		shapeTypeIds.Add(StringTable.cgza(1247161120), 99);
		shapeTypeIds.Add(StringTable.cgza(1247161053), 95);
		shapeTypeIds.Add(StringTable.cgza(1247261019), 19);
		shapeTypeIds.Add(StringTable.cgza(1247261009), 210);
		shapeTypeIds.Add(StringTable.cgza(1247260994), 211);
		shapeTypeIds.Add(StringTable.cgza(1247260990), 212);
		shapeTypeIds.Add(StringTable.cgza(1247260970), 213);
		shapeTypeIds.Add(StringTable.cgza(1247260966), 214);
		shapeTypeIds.Add(StringTable.cgza(1247260945), 215);
		shapeTypeIds.Add(StringTable.cgza(1247260940), 92);
		shapeTypeIds.Add(StringTable.cgza(1247260927), 216);
		shapeTypeIds.Add(StringTable.cgza(1247260909), 217);
		shapeTypeIds.Add(StringTable.cgza(1247260894), 218);
		shapeTypeIds.Add(StringTable.cgza(1247260877), 219);
		shapeTypeIds.Add(StringTable.cgza(1247260860), 220);
		shapeTypeIds.Add(StringTable.cgza(1247260842), 221);
		shapeTypeIds.Add(StringTable.cgza(1247260827), 222);
		shapeTypeIds.Add(StringTable.cgza(1247260821), 226);
		shapeTypeIds.Add(StringTable.cgza(1247260804), 227);
		shapeTypeIds.Add(StringTable.cgza(1247260788), 224);
		shapeTypeIds.Add(StringTable.cgza(1247260772), 225);
		shapeTypeIds.Add(StringTable.cgza(1247260745), 228);
		shapeTypeIds.Add(StringTable.cgza(1247260734), 223);
		shapeTypeIds.Add(StringTable.cgza(1247260719), 229);
		shapeTypeIds.Add(StringTable.cgza(1247161181), 230);
		shapeTypeIds.Add(StringTable.cgza(1247260683), 231);
		shapeTypeIds.Add(StringTable.cgza(1247161144), 232);
		shapeTypeIds.Add(StringTable.cgza(1247262717), 233);
		shapeTypeIds.Add(StringTable.cgza(1247262697), 235);
		shapeTypeIds.Add(StringTable.cgza(1247262692), 236);
		shapeTypeIds.Add(StringTable.cgza(1247262672), 237);
		shapeTypeIds.Add(StringTable.cgza(1247262668), 234);
		shapeTypeIds.Add(StringTable.cgza(1247262652), 238);
		shapeTypeIds.Add(StringTable.cgza(1247262638), 240);
		shapeTypeIds.Add(StringTable.cgza(1247262621), 239);
		shapeTypeIds.Add(StringTable.cgza(1247262605), 241);
		shapeTypeIds.Add(StringTable.cgza(1247262584), 242);
		shapeTypeIds.Add(StringTable.cgza(1247262575), 243);
		shapeTypeIds.Add(StringTable.cgza(1247262555), 244);
		shapeTypeIds.Add(StringTable.cgza(1247262539), 245);
		shapeTypeIds.Add(StringTable.cgza(1247262523), 246);
		shapeTypeIds.Add(StringTable.cgza(1247262518), 203);
		shapeTypeIds.Add(StringTable.cgza(1247262502), 205);
		shapeTypeIds.Add(StringTable.cgza(1247262474), 204);
		shapeTypeIds.Add(StringTable.cgza(1247262462), 206);
		shapeTypeIds.Add(StringTable.cgza(1247262434), 207);
		shapeTypeIds.Add(StringTable.cgza(1247262417), 209);
		shapeTypeIds.Add(StringTable.cgza(1247262404), 208);
		// Number-to-name entries, passed to abdr as number first and string second, the reverse of
		// the argument order used with Add.
		shapeTypeNames.abdr(50, StringTable.cgza(1247265834));
		shapeTypeNames.abdr(51, StringTable.cgza(1247265815));
		shapeTypeNames.abdr(52, StringTable.cgza(1247263740));
		shapeTypeNames.abdr(44, StringTable.cgza(1247263705));
		shapeTypeNames.abdr(45, StringTable.cgza(1247263692));
		shapeTypeNames.abdr(46, StringTable.cgza(1247263671));
		shapeTypeNames.abdr(194, StringTable.cgza(1247263642));
		shapeTypeNames.abdr(196, StringTable.cgza(1247263611));
		shapeTypeNames.abdr(189, StringTable.cgza(1247263591));
		shapeTypeNames.abdr(198, StringTable.cgza(1247263567));
		shapeTypeNames.abdr(195, StringTable.cgza(1247263540));
		shapeTypeNames.abdr(193, StringTable.cgza(1247263518));
		shapeTypeNames.abdr(191, StringTable.cgza(1247263480));
		shapeTypeNames.abdr(190, StringTable.cgza(1247263457));
		shapeTypeNames.abdr(192, StringTable.cgza(1247263434));
		shapeTypeNames.abdr(200, StringTable.cgza(1247263412));
		shapeTypeNames.abdr(197, StringTable.cgza(1247263388));
		shapeTypeNames.abdr(199, StringTable.cgza(1247263355));
		shapeTypeNames.abdr(19, StringTable.cgza(1247261019));
		// Numbers 14 and 13 both get the string for id 1247160993; formatting 14 and parsing the
		// result yields 13, since shapeTypeIds holds that string only with 13.
		shapeTypeNames.abdr(14, StringTable.cgza(1247160993));
		shapeTypeNames.abdr(13, StringTable.cgza(1247160993));
		shapeTypeNames.abdr(91, StringTable.cgza(1247261141));
		shapeTypeNames.abdr(33, StringTable.cgza(1247263331));
		shapeTypeNames.abdr(34, StringTable.cgza(1247263318));
		shapeTypeNames.abdr(35, StringTable.cgza(1247263289));
		shapeTypeNames.abdr(36, StringTable.cgza(1247263276));
		shapeTypeNames.abdr(90, StringTable.cgza(1247261125));
		shapeTypeNames.abdr(84, StringTable.cgza(1247208841));
		shapeTypeNames.abdr(95, StringTable.cgza(1247161053));
		shapeTypeNames.abdr(47, StringTable.cgza(1247263255));
		// Numbers 180 and 181 share the string for number 47, so they format like 47 and parse
		// back as 47.
		shapeTypeNames.abdr(180, StringTable.cgza(1247263255));
		shapeTypeNames.abdr(181, StringTable.cgza(1247263255));
		shapeTypeNames.abdr(48, StringTable.cgza(1247263226));
		shapeTypeNames.abdr(49, StringTable.cgza(1247263213));
		shapeTypeNames.abdr(186, StringTable.cgza(1247263184));
		shapeTypeNames.abdr(185, StringTable.cgza(1247263168));
		shapeTypeNames.abdr(41, StringTable.cgza(1247263158));
		// Numbers 178 and 179 share the string for number 41 and parse back as 41.
		shapeTypeNames.abdr(178, StringTable.cgza(1247263158));
		shapeTypeNames.abdr(179, StringTable.cgza(1247263158));
		shapeTypeNames.abdr(42, StringTable.cgza(1247263143));
		shapeTypeNames.abdr(43, StringTable.cgza(1247263120));
		shapeTypeNames.abdr(22, StringTable.cgza(1247263105));
		shapeTypeNames.abdr(55, StringTable.cgza(1247263103));
		shapeTypeNames.abdr(99, StringTable.cgza(1247161120));
		shapeTypeNames.abdr(106, StringTable.cgza(1247263081));
		shapeTypeNames.abdr(16, StringTable.cgza(1247263070));
		shapeTypeNames.abdr(37, StringTable.cgza(1247263051));
		shapeTypeNames.abdr(38, StringTable.cgza(1247263036));
		shapeTypeNames.abdr(39, StringTable.cgza(1247263013));
		shapeTypeNames.abdr(40, StringTable.cgza(1247262990));
		shapeTypeNames.abdr(105, StringTable.cgza(1247262967));
		shapeTypeNames.abdr(103, StringTable.cgza(1247262937));
		shapeTypeNames.abdr(102, StringTable.cgza(1247262915));
		shapeTypeNames.abdr(104, StringTable.cgza(1247262900));
		shapeTypeNames.abdr(4, StringTable.cgza(1247262872));
		shapeTypeNames.abdr(23, StringTable.cgza(1247262858));
		shapeTypeNames.abdr(188, StringTable.cgza(1247262854));
		shapeTypeNames.abdr(67, StringTable.cgza(1247262837));
		shapeTypeNames.abdr(80, StringTable.cgza(1247262821));
		shapeTypeNames.abdr(3, StringTable.cgza(1247139200));
		shapeTypeNames.abdr(107, StringTable.cgza(1247262798));
		shapeTypeNames.abdr(108, StringTable.cgza(1247262770));
		shapeTypeNames.abdr(176, StringTable.cgza(1247262757));
		shapeTypeNames.abdr(125, StringTable.cgza(1247262725));
		shapeTypeNames.abdr(120, StringTable.cgza(1247264750));
		shapeTypeNames.abdr(110, StringTable.cgza(1247264725));
		shapeTypeNames.abdr(135, StringTable.cgza(1247264701));
		shapeTypeNames.abdr(134, StringTable.cgza(1247264672));
		shapeTypeNames.abdr(114, StringTable.cgza(1247264649));
		shapeTypeNames.abdr(127, StringTable.cgza(1247264625));
		shapeTypeNames.abdr(111, StringTable.cgza(1247264602));
		shapeTypeNames.abdr(113, StringTable.cgza(1247264583));
		shapeTypeNames.abdr(132, StringTable.cgza(1247264544));
		shapeTypeNames.abdr(133, StringTable.cgza(1247264524));
		shapeTypeNames.abdr(131, StringTable.cgza(1247264488));
		shapeTypeNames.abdr(118, StringTable.cgza(1247264468));
		shapeTypeNames.abdr(119, StringTable.cgza(1247264433));
		shapeTypeNames.abdr(128, StringTable.cgza(1247264402));
		shapeTypeNames.abdr(115, StringTable.cgza(1247264389));
		shapeTypeNames.abdr(129, StringTable.cgza(1247264352));
		shapeTypeNames.abdr(177, StringTable.cgza(1247264322));
		shapeTypeNames.abdr(130, StringTable.cgza(1247264290));
		shapeTypeNames.abdr(124, StringTable.cgza(1247264269));
		shapeTypeNames.abdr(112, StringTable.cgza(1247264243));
		shapeTypeNames.abdr(117, StringTable.cgza(1247264210));
		shapeTypeNames.abdr(109, StringTable.cgza(1247264191));
		shapeTypeNames.abdr(121, StringTable.cgza(1247264160));
		shapeTypeNames.abdr(122, StringTable.cgza(1247264141));
		shapeTypeNames.abdr(126, StringTable.cgza(1247264106));
		shapeTypeNames.abdr(123, StringTable.cgza(1247264094));
		shapeTypeNames.abdr(116, StringTable.cgza(1247264063));
		shapeTypeNames.abdr(65, StringTable.cgza(1247264037));
		shapeTypeNames.abdr(74, StringTable.cgza(1247261039));
		shapeTypeNames.abdr(9, StringTable.cgza(1247264010));
		shapeTypeNames.abdr(15, StringTable.cgza(1247264004));
		shapeTypeNames.abdr(98, StringTable.cgza(1247263988));
		shapeTypeNames.abdr(71, StringTable.cgza(1247263965));
		shapeTypeNames.abdr(72, StringTable.cgza(1247263936));
		shapeTypeNames.abdr(66, StringTable.cgza(1247161009));
		shapeTypeNames.abdr(77, StringTable.cgza(1247263915));
		shapeTypeNames.abdr(87, StringTable.cgza(1247263900));
		shapeTypeNames.abdr(85, StringTable.cgza(1247263884));
		shapeTypeNames.abdr(69, StringTable.cgza(1247161038));
		shapeTypeNames.abdr(81, StringTable.cgza(1247263858));
		shapeTypeNames.abdr(182, StringTable.cgza(1247261062));
		shapeTypeNames.abdr(89, StringTable.cgza(1247261159));
		shapeTypeNames.abdr(73, StringTable.cgza(1247263838));
		shapeTypeNames.abdr(20, StringTable.cgza(1247263810));
		shapeTypeNames.abdr(184, StringTable.cgza(1247263807));
		shapeTypeNames.abdr(57, StringTable.cgza(1247263796));
		shapeTypeNames.abdr(94, StringTable.cgza(1247263780));
		shapeTypeNames.abdr(10, StringTable.cgza(1247263756));
		shapeTypeNames.abdr(7, StringTable.cgza(1247261694));
		shapeTypeNames.abdr(56, StringTable.cgza(1247261666));
		shapeTypeNames.abdr(21, StringTable.cgza(1247261651));
		shapeTypeNames.abdr(11, StringTable.cgza(1247024821));
		shapeTypeNames.abdr(76, StringTable.cgza(1247261175));
		shapeTypeNames.abdr(83, StringTable.cgza(1247261198));
		shapeTypeNames.abdr(1, StringTable.cgza(1247208258));
		shapeTypeNames.abdr(53, StringTable.cgza(1247261646));
		shapeTypeNames.abdr(54, StringTable.cgza(1247261625));
		shapeTypeNames.abdr(78, StringTable.cgza(1247261611));
		shapeTypeNames.abdr(88, StringTable.cgza(1247261587));
		shapeTypeNames.abdr(86, StringTable.cgza(1247261570));
		shapeTypeNames.abdr(2, StringTable.cgza(1247261231));
		shapeTypeNames.abdr(6, StringTable.cgza(1247261215));
		shapeTypeNames.abdr(96, StringTable.cgza(1247261559));
		shapeTypeNames.abdr(12, StringTable.cgza(1247261099));
		shapeTypeNames.abdr(32, StringTable.cgza(1247261492));
		shapeTypeNames.abdr(93, StringTable.cgza(1247261459));
		shapeTypeNames.abdr(183, StringTable.cgza(1247261435));
		// Number 18 gets the same string as 59, which shapeTypeIds maps to 59, so 18 does not
		// survive a format-then-parse round trip.
		shapeTypeNames.abdr(18, StringTable.cgza(1247261542));
		shapeTypeNames.abdr(187, StringTable.cgza(1247261516));
		shapeTypeNames.abdr(58, StringTable.cgza(1247261496));
		shapeTypeNames.abdr(59, StringTable.cgza(1247261542));
		shapeTypeNames.abdr(92, StringTable.cgza(1247260940));
		shapeTypeNames.abdr(60, StringTable.cgza(1247261521));
		shapeTypeNames.abdr(8, StringTable.cgza(1247261078));
		shapeTypeNames.abdr(5, StringTable.cgza(1247261425));
		shapeTypeNames.abdr(68, StringTable.cgza(1247261410));
		shapeTypeNames.abdr(79, StringTable.cgza(1247261404));
		shapeTypeNames.abdr(70, StringTable.cgza(1247261383));
		shapeTypeNames.abdr(82, StringTable.cgza(1247261365));
		shapeTypeNames.abdr(101, StringTable.cgza(1247261095));
		shapeTypeNames.abdr(97, StringTable.cgza(1247261340));
		shapeTypeNames.abdr(64, StringTable.cgza(1247261319));
		shapeTypeNames.abdr(63, StringTable.cgza(1247261308));
		shapeTypeNames.abdr(61, StringTable.cgza(1247261274));
		shapeTypeNames.abdr(62, StringTable.cgza(1247261251));
		// Number 17 shares the string of 62 and parses back as 62.
		shapeTypeNames.abdr(17, StringTable.cgza(1247261251));
		shapeTypeNames.abdr(210, StringTable.cgza(1247261009));
		shapeTypeNames.abdr(211, StringTable.cgza(1247260994));
		shapeTypeNames.abdr(212, StringTable.cgza(1247260990));
		shapeTypeNames.abdr(213, StringTable.cgza(1247260970));
		shapeTypeNames.abdr(214, StringTable.cgza(1247260966));
		shapeTypeNames.abdr(215, StringTable.cgza(1247260945));
		shapeTypeNames.abdr(216, StringTable.cgza(1247260927));
		shapeTypeNames.abdr(217, StringTable.cgza(1247260909));
		shapeTypeNames.abdr(218, StringTable.cgza(1247260894));
		shapeTypeNames.abdr(219, StringTable.cgza(1247260877));
		shapeTypeNames.abdr(220, StringTable.cgza(1247260860));
		shapeTypeNames.abdr(221, StringTable.cgza(1247260842));
		shapeTypeNames.abdr(222, StringTable.cgza(1247260827));
		shapeTypeNames.abdr(226, StringTable.cgza(1247260821));
		shapeTypeNames.abdr(227, StringTable.cgza(1247260804));
		shapeTypeNames.abdr(224, StringTable.cgza(1247260788));
		shapeTypeNames.abdr(225, StringTable.cgza(1247260772));
		shapeTypeNames.abdr(228, StringTable.cgza(1247260745));
		shapeTypeNames.abdr(223, StringTable.cgza(1247260734));
		shapeTypeNames.abdr(229, StringTable.cgza(1247260719));
		shapeTypeNames.abdr(230, StringTable.cgza(1247161181));
		shapeTypeNames.abdr(231, StringTable.cgza(1247260683));
		shapeTypeNames.abdr(232, StringTable.cgza(1247161144));
		shapeTypeNames.abdr(233, StringTable.cgza(1247262717));
		shapeTypeNames.abdr(235, StringTable.cgza(1247262697));
		shapeTypeNames.abdr(236, StringTable.cgza(1247262692));
		shapeTypeNames.abdr(237, StringTable.cgza(1247262672));
		shapeTypeNames.abdr(234, StringTable.cgza(1247262668));
		shapeTypeNames.abdr(238, StringTable.cgza(1247262652));
		shapeTypeNames.abdr(240, StringTable.cgza(1247262638));
		shapeTypeNames.abdr(239, StringTable.cgza(1247262621));
		shapeTypeNames.abdr(241, StringTable.cgza(1247262605));
		shapeTypeNames.abdr(242, StringTable.cgza(1247262584));
		shapeTypeNames.abdr(243, StringTable.cgza(1247262575));
		shapeTypeNames.abdr(244, StringTable.cgza(1247262555));
		shapeTypeNames.abdr(245, StringTable.cgza(1247262539));
		shapeTypeNames.abdr(246, StringTable.cgza(1247262523));
		shapeTypeNames.abdr(203, StringTable.cgza(1247262518));
		shapeTypeNames.abdr(204, StringTable.cgza(1247262474));
		shapeTypeNames.abdr(205, StringTable.cgza(1247262502));
		shapeTypeNames.abdr(206, StringTable.cgza(1247262462));
		shapeTypeNames.abdr(207, StringTable.cgza(1247262434));
		shapeTypeNames.abdr(208, StringTable.cgza(1247262404));
		shapeTypeNames.abdr(209, StringTable.cgza(1247262417));
		// Each evha call passes a shape-type number first and a value second; none of these keys
		// is registered in shapeTypeNames, so FormatShapeType returns its fixed string for them.
		shapeTypeValues.evha(24, 2);
		shapeTypeValues.evha(25, 3);
		shapeTypeValues.evha(26, 4);
		shapeTypeValues.evha(27, 41);
		shapeTypeValues.evha(28, 22);
		shapeTypeValues.evha(29, 14);
		shapeTypeValues.evha(30, 41);
		shapeTypeValues.evha(31, 10);
		// From 136 on the value is the key minus 134 (136 gives 2, 140 gives 6, 173 gives 39),
		// except 154 gives 40, 174 gives 20 and 175 gives 41.
		shapeTypeValues.evha(136, 2);
		shapeTypeValues.evha(137, 3);
		shapeTypeValues.evha(138, 4);
		shapeTypeValues.evha(139, 5);
		shapeTypeValues.evha(140, 6);
		shapeTypeValues.evha(141, 7);
		shapeTypeValues.evha(142, 8);
		shapeTypeValues.evha(143, 9);
		shapeTypeValues.evha(144, 10);
		shapeTypeValues.evha(145, 11);
		shapeTypeValues.evha(146, 12);
		shapeTypeValues.evha(147, 13);
		shapeTypeValues.evha(148, 14);
		shapeTypeValues.evha(149, 15);
		shapeTypeValues.evha(150, 16);
		shapeTypeValues.evha(151, 17);
		shapeTypeValues.evha(152, 18);
		shapeTypeValues.evha(153, 19);
		shapeTypeValues.evha(154, 40);
		shapeTypeValues.evha(155, 21);
		shapeTypeValues.evha(156, 22);
		shapeTypeValues.evha(157, 23);
		shapeTypeValues.evha(158, 24);
		shapeTypeValues.evha(159, 25);
		shapeTypeValues.evha(160, 26);
		shapeTypeValues.evha(161, 27);
		shapeTypeValues.evha(162, 28);
		shapeTypeValues.evha(163, 29);
		shapeTypeValues.evha(164, 30);
		shapeTypeValues.evha(165, 31);
		shapeTypeValues.evha(166, 32);
		shapeTypeValues.evha(167, 33);
		shapeTypeValues.evha(168, 34);
		shapeTypeValues.evha(169, 35);
		shapeTypeValues.evha(170, 36);
		shapeTypeValues.evha(171, 37);
		shapeTypeValues.evha(172, 38);
		shapeTypeValues.evha(173, 39);
		shapeTypeValues.evha(174, 20);
		shapeTypeValues.evha(175, 41);
	}

	/// <summary>
	/// Any number the table yields is cast without range checks; the fallback passed to
	/// GetIdOrDefault is 1.
	/// </summary>
	internal static WeightKind2 ParseFillType(string d)
	{
		return (WeightKind2)(fillTypes.GetIdOrDefault(d, 1));
	}

	/// <summary>
	/// Looks up the enum's integer value in fillTypes and passes string.Empty as the default; Parse
	/// and Format read the same table, so a named value round-trips.
	/// </summary>
	internal static string FormatFillType(WeightKind2 d)
	{
		return fillTypes.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Reads shapeLineStyles with fallback 0; ParseLineStyle gives the same result through
	/// lineStyles.
	/// </summary>
	internal static ShapeLineStyle ParseShapeLineStyle(string d)
	{
		return (ShapeLineStyle)(shapeLineStyles.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeLineStyle(ShapeLineStyle d)
	{
		return shapeLineStyles.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 2 is the number of the string for id 1247259924, so input without a match parses as
	/// that entry would.
	/// </summary>
	internal static EndCap ParseEndCap(string d)
	{
		return (EndCap)(endCaps.GetIdOrDefault(d, 2));
	}

	internal static string FormatEndCap(EndCap d)
	{
		return endCaps.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Only an ordinal, case-sensitive match with the string for id 1247139157 gives true; any
	/// other string, null included, gives false because string.Equals with a comparison type
	/// returns false for a null argument.
	/// </summary>
	internal static bool ParseBool(string d)
	{
		return StringTable.cgza(1247139157).Equals(d, global::System.StringComparison.Ordinal);
	}

	/// <summary>
	/// The inverse of ParseBool: true gives the string for id 1247139157 and false gives the string
	/// for id 1247158368, which ParseBool then reads as false.
	/// </summary>
	internal static string FormatBool(bool d)
	{
		if (!d)
		{
			return (StringTable.cgza(1247158368));
		}
		return (StringTable.cgza(1247139157));
	}

	internal static RelativeHorizontalPosition ParseRelativeHorizontalPosition(string d)
	{
		return (RelativeHorizontalPosition)(relativeHorizontalPositions.GetIdOrDefault(d, 2));
	}

	/// <summary>
	/// Takes object so a caller can pass a missing value as null; d must then be null, a boxed
	/// RelativeHorizontalPosition or a boxed int, since unboxing any other type throws
	/// InvalidCastException.
	/// </summary>
	internal static string FormatRelativeHorizontalPosition(object d)
	{
		// A null d becomes boxed int 2, which unboxes to the enum because its underlying type is
		// int; 2 is also the parse fallback, so a missing value formats as the default position.
		RelativeHorizontalPosition d2 = (RelativeHorizontalPosition)(d ?? 2);
		// Uses GetName without a default argument, unlike the Format methods that pass
		// string.Empty.
		return relativeHorizontalPositions.GetName((int)d2);
	}

	internal static RelativeVerticalPosition ParseRelativeVerticalPosition(string d)
	{
		return (RelativeVerticalPosition)(relativeVerticalPositions.GetIdOrDefault(d, 2));
	}

	internal static string FormatRelativeVerticalPosition(object d)
	{
		// Null maps to 2, matching the fallback of ParseRelativeVerticalPosition.
		RelativeVerticalPosition d2 = (RelativeVerticalPosition)(d ?? 2);
		return relativeVerticalPositions.GetName((int)d2);
	}

	internal static RelativeHorizontalSize ParseRelativeHorizontalSize(string d)
	{
		return (RelativeHorizontalSize)(relativeHorizontalSizes.GetIdOrDefault(d, 1));
	}

	internal static string FormatRelativeHorizontalSize(object d)
	{
		// Null maps to 1, matching the fallback of ParseRelativeHorizontalSize.
		RelativeHorizontalSize d2 = (RelativeHorizontalSize)(d ?? 1);
		return relativeHorizontalSizes.GetName((int)d2);
	}

	internal static RelativeVerticalSize ParseRelativeVerticalSize(string d)
	{
		return (RelativeVerticalSize)(relativeVerticalSizes.GetIdOrDefault(d, 1));
	}

	internal static string FormatRelativeVerticalSize(object d)
	{
		// Null maps to 1, matching the fallback of ParseRelativeVerticalSize.
		RelativeVerticalSize d2 = (RelativeVerticalSize)(d ?? 1);
		return relativeVerticalSizes.GetName((int)d2);
	}

	internal static HorizontalAlignment ParseHorizontalAlignment(string d)
	{
		return (HorizontalAlignment)(horizontalAlignments.GetIdOrDefault(d, 0));
	}

	internal static string FormatHorizontalAlignment(object d)
	{
		// Null maps to 0, matching the fallback of ParseHorizontalAlignment.
		HorizontalAlignment d2 = (HorizontalAlignment)(d ?? 0);
		return horizontalAlignments.GetName((int)d2);
	}

	internal static VerticalAlignment ParseVerticalAlignment(string d)
	{
		return (VerticalAlignment)(verticalAlignments.GetIdOrDefault(d, 0));
	}

	internal static string FormatVerticalAlignment(object d)
	{
		// Null maps to 0, matching the fallback of ParseVerticalAlignment.
		VerticalAlignment d2 = (VerticalAlignment)(d ?? 0);
		return verticalAlignments.GetName((int)d2);
	}

	internal static WrapSide ParseWrapSide(string d)
	{
		return (WrapSide)(wrapSides.GetIdOrDefault(d, 0));
	}

	internal static string FormatWrapSide(WrapSide d)
	{
		return wrapSides.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 15 is the number of the string for id 1247257433.
	/// </summary>
	internal static ShapeEffect ParseShapeEffect(string d)
	{
		return (ShapeEffect)(shapeEffects.GetIdOrDefault(d, 15));
	}

	internal static string FormatShapeEffect(ShapeEffect d)
	{
		return shapeEffects.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0 is the number of the string for id 1247257348; the same pairs sit in
	/// dashStyleCodes.
	/// </summary>
	internal static DashStyle ParseDashStyle(string d)
	{
		return (DashStyle)(dashStyles.GetIdOrDefault(d, 0));
	}

	internal static string FormatDashStyle(DashStyle d)
	{
		return dashStyles.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 1 is the number of the string for id 1247257218; arrowLengths uses the same pairs
	/// and fallback.
	/// </summary>
	internal static ArrowWidth ParseArrowWidth(string d)
	{
		return (ArrowWidth)(arrowWidths.GetIdOrDefault(d, 1));
	}

	internal static string FormatArrowWidth(ArrowWidth d)
	{
		return arrowWidths.GetNameOrDefault((int)d, string.Empty);
	}

	internal static ArrowLength ParseArrowLength(string d)
	{
		return (ArrowLength)(arrowLengths.GetIdOrDefault(d, 1));
	}

	internal static string FormatArrowLength(ArrowLength d)
	{
		return arrowLengths.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0 is the number of the string for id 1247103498.
	/// </summary>
	internal static ArrowType ParseArrowType(string d)
	{
		return (ArrowType)(arrowTypes.GetIdOrDefault(d, 0));
	}

	internal static string FormatArrowType(ArrowType d)
	{
		return arrowTypes.GetNameOrDefault((int)d, string.Empty);
	}

	internal static ShapeFormat2 ParseShapeFormat(string d)
	{
		return (ShapeFormat2)(shapeFormats.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeFormat(ShapeFormat2 d)
	{
		return shapeFormats.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0 is the number of the string for id 1247279686.
	/// </summary>
	internal static ShapeBorder ParseShapeBorder(string d)
	{
		return (ShapeBorder)(shapeBorders.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeBorder(ShapeBorder d)
	{
		return shapeBorders.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Same fallback and pairs as ParseEndCap, read from lineEndCaps.
	/// </summary>
	internal static EndCap ParseLineEndCap(string d)
	{
		return (EndCap)(lineEndCaps.GetIdOrDefault(d, 2));
	}

	internal static string FormatLineEndCap(EndCap d)
	{
		return lineEndCaps.GetNameOrDefault((int)d, string.Empty);
	}

	internal static ShapeLineStyle ParseLineStyle(string d)
	{
		return (ShapeLineStyle)(lineStyles.GetIdOrDefault(d, 0));
	}

	internal static string FormatLineStyle(ShapeLineStyle d)
	{
		return lineStyles.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Calls GetId with no fallback, so what happens for an unmatched or null name is decided by
	/// SymbolTable and not here; ParseDashStyle is the variant that supplies 0.
	/// </summary>
	internal static DashStyle ParseDashStyleCode(string d)
	{
		return (DashStyle)(dashStyleCodes.GetId(d));
	}

	internal static string FormatDashStyleCode(DashStyle d)
	{
		return dashStyleCodes.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0 is the number of the string for id 1247186104.
	/// </summary>
	internal static ShapeTextOrientation ParseShapeTextOrientation(string d)
	{
		return (ShapeTextOrientation)(textOrientations.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeTextOrientation(ShapeTextOrientation d)
	{
		return textOrientations.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Returns DirectionKind; fallback 0 is the number of the string for id 1247103445.
	/// </summary>
	internal static DirectionKind ParseShapeTextFlow(string d)
	{
		return (DirectionKind)(textFlows.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeTextFlow(DirectionKind d)
	{
		return textFlows.GetNameOrDefault((int)d, string.Empty);
	}

	internal static ShapeFill ParseShapeFill(string d)
	{
		return (ShapeFill)(shapeFills.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeFill(ShapeFill d)
	{
		return shapeFills.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Returns AnchorCode from shapeShadows; fallback 0 is the number of the string for id
	/// 1247024145.
	/// </summary>
	internal static AnchorCode ParseShapeShadow(string d)
	{
		return (AnchorCode)(shapeShadows.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeShadow(AnchorCode d)
	{
		return shapeShadows.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0 is the number of the string for id 1247208862.
	/// </summary>
	internal static TextBoxWrapMode ParseTextBoxWrapMode(string d)
	{
		return (TextBoxWrapMode)(textBoxWrapModes.GetIdOrDefault(d, 0));
	}

	internal static string FormatTextBoxWrapMode(TextBoxWrapMode d)
	{
		return textBoxWrapModes.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0 is the number of the string for id 1247024209.
	/// </summary>
	internal static ZenbeMex.ParagraphAlignment ParseParagraphAlignment(string d)
	{
		return (ZenbeMex.ParagraphAlignment)(paragraphAlignments.GetIdOrDefault(d, 0));
	}

	/// <summary>
	/// Normalizes first, so ArabicMediumKashida and ArabicHighKashida both format as the name of
	/// Justify; parsing that name cannot give either kashida member back, which IsAlignmentAdjusted
	/// lets a caller detect.
	/// </summary>
	internal static string FormatParagraphAlignment(ZenbeMex.ParagraphAlignment d)
	{
		return paragraphAlignments.GetNameOrDefault((int)(NormalizeAlignment(d)), string.Empty);
	}

	/// <summary>
	/// True exactly when NormalizeAlignment changed the value, that is for the two kashida members,
	/// whose own value is lost by FormatParagraphAlignment.
	/// </summary>
	internal static bool IsAlignmentAdjusted(ZenbeMex.ParagraphAlignment d)
	{
		return !(NormalizeAlignment(d) == d);
	}

	/// <summary>
	/// Maps the two kashida members to Justify and returns every other value unchanged.
	/// </summary>
	internal static ZenbeMex.ParagraphAlignment NormalizeAlignment(ZenbeMex.ParagraphAlignment d)
	{
		if (d == ZenbeMex.ParagraphAlignment.ArabicMediumKashida || d == ZenbeMex.ParagraphAlignment.ArabicHighKashida)
		{
			return ZenbeMex.ParagraphAlignment.Justify;
		}
		return d;
	}

	/// <summary>
	/// Returns TierKind; fallback 3 is the number of the string for id 1247257040.
	/// </summary>
	internal static TierKind ParseShapeGlow(string d)
	{
		return (TierKind)(shapeGlows.GetIdOrDefault(d, 3));
	}

	internal static string FormatShapeGlow(TierKind d)
	{
		return shapeGlows.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Returns PhaseKind; fallback 0 is the number of the string for id 1247103498.
	/// </summary>
	internal static PhaseKind ParseShapeReflection(string d)
	{
		return (PhaseKind)(shapeReflections.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeReflection(PhaseKind d)
	{
		return shapeReflections.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0 is the number of the string for id 1247257001.
	/// </summary>
	internal static ShapeSoftEdge ParseShapeSoftEdge(string d)
	{
		return (ShapeSoftEdge)(shapeSoftEdges.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeSoftEdge(ShapeSoftEdge d)
	{
		return shapeSoftEdges.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0 is the number of the string for id 1247103498.
	/// </summary>
	internal static ZenbeMex.Underline ParseUnderline(string d)
	{
		return (ZenbeMex.Underline)(underlines.GetIdOrDefault(d, 0));
	}

	internal static string FormatUnderline(ZenbeMex.Underline d)
	{
		return underlines.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0, a number no entry in patternTypes carries.
	/// </summary>
	internal static PatternType ParsePatternType(string d)
	{
		return (PatternType)(patternTypes.GetIdOrDefault(d, 0));
	}

	internal static string FormatPatternType(PatternType d)
	{
		return patternTypes.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Returns AlignmentCode from shapeOutlines; fallback 0 is the number of the string for id
	/// 1247258099.
	/// </summary>
	internal static AlignmentCode ParseShapeOutline(string d)
	{
		return (AlignmentCode)(shapeOutlines.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeOutline(AlignmentCode d)
	{
		return shapeOutlines.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0 is the number of the string for id 1247258072.
	/// </summary>
	internal static ShapeMirror ParseShapeMirror(string d)
	{
		return (ShapeMirror)(shapeMirrors.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeMirror(ShapeMirror d)
	{
		return shapeMirrors.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 3 is the number of the string for id 1247257995.
	/// </summary>
	internal static ShapeRotation ParseShapeRotation(string d)
	{
		return (ShapeRotation)(shapeRotations.GetIdOrDefault(d, 3));
	}

	internal static string FormatShapeRotation(ShapeRotation d)
	{
		return shapeRotations.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Returns Header from shapeCrops; fallback 5 is the number of the string for id 1247158464.
	/// </summary>
	internal static Header ParseShapeCrop(string d)
	{
		return (Header)(shapeCrops.GetIdOrDefault(d, 5));
	}

	internal static string FormatShapeCrop(Header d)
	{
		return shapeCrops.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Returns ShadowPreset from shapeThreeDs; fallback 0 is the number of the string for id
	/// 1247257957.
	/// </summary>
	internal static ShadowPreset ParseShapeThreeD(string d)
	{
		return (ShadowPreset)(shapeThreeDs.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeThreeD(ShadowPreset d)
	{
		return shapeThreeDs.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 0 is the number of the string for id 1247257698.
	/// </summary>
	internal static ShapeBevel ParseShapeBevel(string d)
	{
		return (ShapeBevel)(shapeBevels.GetIdOrDefault(d, 0));
	}

	internal static string FormatShapeBevel(ShapeBevel d)
	{
		return shapeBevels.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 1 is the number of the string for id 1247255032.
	/// </summary>
	internal static ShapeMargin ParseShapeMargin(string d)
	{
		return (ShapeMargin)(shapeMargins.GetIdOrDefault(d, 1));
	}

	internal static string FormatShapeMargin(ShapeMargin d)
	{
		return shapeMargins.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 18 is the number of the string for id 1247256350.
	/// </summary>
	internal static ShapeGradient ParseShapeGradient(string d)
	{
		return (ShapeGradient)(shapeGradients.GetIdOrDefault(d, 18));
	}

	internal static string FormatShapeGradient(ShapeGradient d)
	{
		return shapeGradients.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 13 is the number of the string for id 1247252868.
	/// </summary>
	internal static ShapeAnchor ParseShapeAnchor(string d)
	{
		return (ShapeAnchor)(shapeAnchors.GetIdOrDefault(d, 13));
	}

	internal static string FormatShapeAnchor(ShapeAnchor d)
	{
		return shapeAnchors.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 1 is the number of the string for id 1247024145, which is also 1 in shapeOutlines.
	/// </summary>
	internal static ShapeWrap ParseShapeWrap(string d)
	{
		return (ShapeWrap)(shapeWraps.GetIdOrDefault(d, 1));
	}

	internal static string FormatShapeWrap(ShapeWrap d)
	{
		return shapeWraps.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Returns DrawMode from shapeTextEffects; fallback 7 is the number of the string for id
	/// 1247252575.
	/// </summary>
	internal static DrawMode ParseShapeTextEffect(string d)
	{
		return (DrawMode)(shapeTextEffects.GetIdOrDefault(d, 7));
	}

	internal static string FormatShapeTextEffect(DrawMode d)
	{
		return shapeTextEffects.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 1 is the number of the string for id 1247257198.
	/// </summary>
	internal static ShapePicture ParseShapePicture(string d)
	{
		return (ShapePicture)(shapePictures.GetIdOrDefault(d, 1));
	}

	internal static string FormatShapePicture(ShapePicture d)
	{
		return shapePictures.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 11 is the number of the string for id 1247254209.
	/// </summary>
	internal static ShapeCurve ParseShapeCurve(string d)
	{
		return (ShapeCurve)(shapeCurves.GetIdOrDefault(d, 11));
	}

	internal static string FormatShapeCurve(ShapeCurve d)
	{
		return shapeCurves.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// Fallback 1 is the number of the string for id 1247158368.
	/// </summary>
	internal static ZenbeMex.TabAlignment ParseTabAlignment(string d)
	{
		return (ZenbeMex.TabAlignment)(tabAlignments.GetIdOrDefault(d, 1));
	}

	internal static string FormatTabAlignment(ZenbeMex.TabAlignment d)
	{
		return tabAlignments.GetNameOrDefault((int)d, string.Empty);
	}

	/// <summary>
	/// A name not in shapeTypeIds gives ShapeType.CustomShape rather than a numeric fallback. The
	/// check and the indexer read the dictionary twice, and the indexer is reached only for keys
	/// the check accepted.
	/// </summary>
	internal static ShapeType ParseShapeType(string d)
	{
		if (!shapeTypeIds.ContainsKey(d))
		{
			return ShapeType.CustomShape;
		}
		return (ShapeType)(shapeTypeIds[d]);
	}

	/// <summary>
	/// When abdu rejects the number the result is the string for id 1247208258, which is also the
	/// name of number 1, so an unnamed type such as 140 formats like type 1 and parses back as 1.
	/// </summary>
	internal static string FormatShapeType(ShapeType d)
	{
		if (!shapeTypeNames.abdu((int)d))
		{
			return (StringTable.cgza(1247208258));
		}
		// Reached only after abdu accepted the number, and for shared names this may be a string
		// that parses to a different number.
		return (shapeTypeNames[(int)(d)]);
	}

	/// <summary>
	/// The default passed is the name of 0, so any number other than 0 or 1 formats as that name
	/// and parses back as 0.
	/// </summary>
	internal static string FormatShapeSpacing(ShapeSpacing d)
	{
		return shapeSpacings.GetNameOrDefault((int)d, StringTable.cgza(1247251449));
	}

	/// <summary>
	/// Fallback 0 matches the default name used by FormatShapeSpacing, so unmatched input and
	/// unknown numbers both end at 0.
	/// </summary>
	internal static ShapeSpacing ParseShapeSpacing(string d)
	{
		return (ShapeSpacing)(shapeSpacings.GetIdOrDefault(d, 0));
	}

	/// <summary>
	/// Reads the value stored for the shape-type number and casts it to ShapeMargin. Worked
	/// example: 140 gives 6, and 24 gives 2.
	/// </summary>
	internal static ShapeMargin GetShapeTypeValue(ShapeType d)
	{
		if (!shapeTypeValues.evhb((int)d))
		{
			// Numbers without an evha entry yield 0; shapeMargins has no name for 0.
			return (ShapeMargin)(0);
		}
		return (ShapeMargin)((int)(shapeTypeValues[(int)(d)]));
	}

	/// <summary>
	/// Classifies shape-type numbers: for zero and negative values, and for positive values outside
	/// 203 to 246 other than CustomShape and OleControl, it returns true.
	/// </summary>
	internal static bool IsUnsupportedShapeType(ShapeType d)
	{
		// Values at or below zero are handled apart from the switch below.
		if ((int)d <= 0)
		{
			// Among values at or below zero, only 0 and OleObject give false.
			return !(d == ShapeType.OleObject || (int)d == 0);
		}
		switch (d)
		{
		// For positive values these two are exempted before the range test.
		case ShapeType.CustomShape:
		case ShapeType.OleControl:
			return false;
		default:
			// Subtracting 203 and comparing as unsigned tests 203 to 246 in one step: 210 gives 7,
			// which is not above 43, so false; 247 gives 44, so true; 100 gives a negative int
			// that turns into a huge uint, so true. 203 to 246 are exactly the numbers registered
			// last in shapeTypeNames.
			return (uint)((int)d - 203) > 43u;
		}
	}

	/// <summary>
	/// Returns true for the thirteen listed shape types whatever IsUnsupportedShapeType says, and
	/// otherwise for exactly the values IsUnsupportedShapeType rejects.
	/// </summary>
	internal static bool IsPresetGeometryShape(ShapeType d)
	{
		switch (d)
		{
		case ShapeType.Trapezoid:
		case ShapeType.Star:
		case ShapeType.Arc:
		case ShapeType.Heart:
		case ShapeType.QuadArrow:
		case ShapeType.QuadArrowCallout:
		case ShapeType.LeftUpArrow:
		case ShapeType.BentUpArrow:
		case ShapeType.BentArrow:
		case ShapeType.BlockArc:
		case ShapeType.CircularArrow:
		case ShapeType.UturnArrow:
		case ShapeType.LeftRightUpArrow:
			return true;
		default:
			// Falls back to the inverse, so this gives true for 0, OleObject, CustomShape,
			// OleControl and 203 to 246, besides the listed cases.
			return !(IsUnsupportedShapeType(d));
		}
	}
}
