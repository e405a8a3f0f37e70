/*
 * Translates between the text of drawing, paragraph and table properties and the int-backed enums
 * the program uses. Each enum has a NameCodeTable of name/code rows, filled once in the static
 * constructor with every name fetched through StringTable2.Lookup. A Parse/Format pair reads that
 * table in each direction, and each method supplies its own code or text for input that has no
 * row. Shape types use three structures instead: one keyed by name, one keyed by code, and a
 * code-to-kind map. The last methods classify shape type codes by sign, range and explicit member
 * lists, and after the constructor the shown methods only read the tables.
 */
using System;

/// <summary>
/// Static and internal, so every caller shares the one set of tables built by the static
/// constructor; no member of this class adds rows after that constructor has run.
/// </summary>
internal static class DrawingEnumMaps
{
    /// <summary>
    /// Maps a shape type code to a DashStyleKind code through Set(code, kind). GetShapeGroupKind
    /// reads it, checking evlx first and returning default(DashStyleKind) for codes that were never
    /// set.
    /// </summary>
    private static readonly ChangeList ShapeGroupKinds = new ChangeList();
    /// <summary>
    /// Code-to-name side for shape types, filled with abea(code, name) and read by FormatShapeType.
    /// It holds some codes that ShapeTypeCodes does not, and those codes share a name with a
    /// registered one, such as 14 with 13.
    /// </summary>
    private static readonly IndexedList<string> ShapeTypeNames = new IndexedList<string>();
    /// <summary>
    /// Name-to-code side for shape types, filled with dglr(name, code) and read by ParseShapeType.
    /// It is a separate structure from ShapeTypeNames, so adding a shape type means editing both
    /// lists, or the two directions disagree.
    /// </summary>
    private static readonly BookmarkIds ShapeTypeCodes = new BookmarkIds();
    /// <summary>
    /// Each NameCodeTable from here down backs one Parse/Format pair and is filled only in the
    /// static constructor. Static field initializers run before the static constructor body, so
    /// every table object exists by the time the Add calls reach it.
    /// </summary>
    private static readonly NameCodeTable UpnTable = new NameCodeTable();
    private static readonly NameCodeTable ShapeLineStyleTable = new NameCodeTable();
    private static readonly NameCodeTable EndCapTable = new NameCodeTable();
    private static readonly NameCodeTable RelativeHorizontalSizeTable = new NameCodeTable();
    private static readonly NameCodeTable RelativeVerticalSizeTable = new NameCodeTable();
    private static readonly NameCodeTable RelativeHorizontalPositionTable = new NameCodeTable();
    private static readonly NameCodeTable RelativeVerticalPositionTable = new NameCodeTable();
    private static readonly NameCodeTable HorizontalAlignmentTable = new NameCodeTable();
    private static readonly NameCodeTable VerticalAlignmentTable = new NameCodeTable();
    private static readonly NameCodeTable WrapSideTable = new NameCodeTable();
    private static readonly NameCodeTable CzoTable = new NameCodeTable();
    private static readonly NameCodeTable DashStyleTable = new NameCodeTable();
    private static readonly NameCodeTable ArrowWidthTable = new NameCodeTable();
    private static readonly NameCodeTable ArrowLengthTable = new NameCodeTable();
    private static readonly NameCodeTable ArrowTypeTable = new NameCodeTable();
    private static readonly NameCodeTable NhiTable = new NameCodeTable();
    private static readonly NameCodeTable UusTable = new NameCodeTable();
    /// <summary>
    /// The three Legacy tables hold exactly the same name/code pairs as EndCapTable,
    /// ShapeLineStyleTable and DashStyleTable, added in a different order. Only
    /// ParseDashStyleLegacy reads its table differently from its counterpart, because it calls
    /// GetCodeOrMissing.
    /// </summary>
    private static readonly NameCodeTable EndCapLegacyTable = new NameCodeTable();
    private static readonly NameCodeTable ShapeLineStyleLegacyTable = new NameCodeTable();
    private static readonly NameCodeTable DashStyleLegacyTable = new NameCodeTable();
    private static readonly NameCodeTable ShapeTextOrientationTable = new NameCodeTable();
    private static readonly NameCodeTable TableBorderKindTable = new NameCodeTable();
    private static readonly NameCodeTable WordArtShapeTable = new NameCodeTable();
    private static readonly NameCodeTable BorderStyleKindTable = new NameCodeTable();
    private static readonly NameCodeTable TextBoxWrapModeTable = new NameCodeTable();
    private static readonly NameCodeTable ParagraphAlignmentTable = new NameCodeTable();
    private static readonly NameCodeTable LineCapStyleTable = new NameCodeTable();
    private static readonly NameCodeTable CellMergeKindTable = new NameCodeTable();
    private static readonly NameCodeTable TabLeaderTable = new NameCodeTable();
    private static readonly NameCodeTable UnderlineTable = new NameCodeTable();
    private static readonly NameCodeTable PatternTypeTable = new NameCodeTable();
    private static readonly NameCodeTable ShapeFillKindTable = new NameCodeTable();
    private static readonly NameCodeTable EmphasisMarkTable = new NameCodeTable();
    private static readonly NameCodeTable ListLevelAlignmentTable = new NameCodeTable();
    private static readonly NameCodeTable FontSchemeTable = new NameCodeTable();
    private static readonly NameCodeTable CharacterSpacingTable = new NameCodeTable();
    private static readonly NameCodeTable BreakKindTable = new NameCodeTable();
    private static readonly NameCodeTable ShapeGroupKindTable = new NameCodeTable();
    private static readonly NameCodeTable ParagraphSpacingModeTable = new NameCodeTable();
    private static readonly NameCodeTable ShapeLayerTable = new NameCodeTable();
    private static readonly NameCodeTable ContentControlTypeTable = new NameCodeTable();
    private static readonly NameCodeTable SectionStartTable = new NameCodeTable();
    private static readonly NameCodeTable OutlineLevelTable = new NameCodeTable();
    private static readonly NameCodeTable TableWidthTypeTable = new NameCodeTable();
    private static readonly NameCodeTable TabAlignmentTable = new NameCodeTable();
    private static readonly NameCodeTable ShapeRotationTable = new NameCodeTable();

    /// <summary>
    /// Runs once, before the first access to any static member of the class, and fills every table
    /// and map. If a Lookup or Add call throws here, the runtime reports a
    /// TypeInitializationException, and every later use of the class fails the same way. Blocks for
    /// different tables are independent, so their order does not matter.
    /// </summary>
    static DrawingEnumMaps()
    {
        // Eleven rows with codes 0 through 10, added out of numeric order; ParseUpn passes 1, the
        // first row's code. Key -2076768867 is code 1 here but code 0 in LineCapStyleTable, so the
        // same text means different codes in different tables.
        UpnTable.Add(StringTable2.Lookup(-2076768867), 1);
        UpnTable.Add(StringTable2.Lookup(-2076900858), 8);
        UpnTable.Add(StringTable2.Lookup(-2076800471), 6);
        UpnTable.Add(StringTable2.Lookup(-2076800423), 7);
        UpnTable.Add(StringTable2.Lookup(-2076800440), 0);
        UpnTable.Add(StringTable2.Lookup(-2076899787), 2);
        UpnTable.Add(StringTable2.Lookup(-2076800442), 5);
        UpnTable.Add(StringTable2.Lookup(-2076936620), 10);
        UpnTable.Add(StringTable2.Lookup(-2076800394), 4);
        UpnTable.Add(StringTable2.Lookup(-2076886941), 3);
        UpnTable.Add(StringTable2.Lookup(-2076885174), 9);

        // Five rows, codes 0 to 4. The first two keys reappear in UnderlineTable as codes 1 and 3,
        // and all five reappear in ShapeLineStyleLegacyTable with the same codes.
        ShapeLineStyleTable.Add(StringTable2.Lookup(-2076800416), 0);
        ShapeLineStyleTable.Add(StringTable2.Lookup(-2076800354), 1);
        ShapeLineStyleTable.Add(StringTable2.Lookup(-2076800364), 3);
        ShapeLineStyleTable.Add(StringTable2.Lookup(-2076800380), 2);
        ShapeLineStyleTable.Add(StringTable2.Lookup(-2076921004), 4);

        // Three rows, codes 0 to 2. Key -2076800332 is also code 23 in ContentControlTypeTable and
        // code 13 in SectionStartTable.
        EndCapTable.Add(StringTable2.Lookup(-2076800332), 2);
        EndCapTable.Add(StringTable2.Lookup(-2076906570), 1);
        EndCapTable.Add(StringTable2.Lookup(-2076800351), 0);

        // Six rows, codes 0 to 5. The four relative tables share keys but number them differently.
        // Key -2076800289 is code 4 here and in RelativeVerticalSizeTable, but code 6 in both
        // position tables. Keys -2076936589 and -2076800281 are 0 and 1 in all four.
        RelativeHorizontalSizeTable.Add(StringTable2.Lookup(-2076800289), 4);
        RelativeHorizontalSizeTable.Add(StringTable2.Lookup(-2076800308), 2);
        RelativeHorizontalSizeTable.Add(StringTable2.Lookup(-2076936589), 0);
        RelativeHorizontalSizeTable.Add(StringTable2.Lookup(-2076800269), 5);
        RelativeHorizontalSizeTable.Add(StringTable2.Lookup(-2076800281), 1);
        RelativeHorizontalSizeTable.Add(StringTable2.Lookup(-2076799716), 3);

        // Four keys match the horizontal size table with the same codes (4, 0, 5, 1), and two keys
        // of its own take codes 3 and 2.
        RelativeVerticalSizeTable.Add(StringTable2.Lookup(-2076799742), 3);
        RelativeVerticalSizeTable.Add(StringTable2.Lookup(-2076800289), 4);
        RelativeVerticalSizeTable.Add(StringTable2.Lookup(-2076936589), 0);
        RelativeVerticalSizeTable.Add(StringTable2.Lookup(-2076800269), 5);
        RelativeVerticalSizeTable.Add(StringTable2.Lookup(-2076800281), 1);
        RelativeVerticalSizeTable.Add(StringTable2.Lookup(-2076799689), 2);

        // Eight rows, codes 0 to 7. It holds the six horizontal-size keys with the upper ones
        // moved up by two: -2076800308 goes from 2 to 4, and -2076799716 from 3 to 5. Two further
        // keys take codes 3 and 2, and ParseRelativeHorizontalPosition passes that 2.
        RelativeHorizontalPositionTable.Add(StringTable2.Lookup(-2076799705), 3);
        RelativeHorizontalPositionTable.Add(StringTable2.Lookup(-2076799657), 2);
        RelativeHorizontalPositionTable.Add(StringTable2.Lookup(-2076800289), 6);
        RelativeHorizontalPositionTable.Add(StringTable2.Lookup(-2076800308), 4);
        RelativeHorizontalPositionTable.Add(StringTable2.Lookup(-2076936589), 0);
        RelativeHorizontalPositionTable.Add(StringTable2.Lookup(-2076800269), 7);
        RelativeHorizontalPositionTable.Add(StringTable2.Lookup(-2076800281), 1);
        RelativeHorizontalPositionTable.Add(StringTable2.Lookup(-2076799716), 5);

        // Eight rows, codes 0 to 7. Key -2076799742 is 3 in RelativeVerticalSizeTable and 5 here,
        // and -2076799689 goes from 2 to 4. Key -2076795550 is also the name registered for shape
        // type 20 in ShapeTypeCodes.
        RelativeVerticalPositionTable.Add(StringTable2.Lookup(-2076799742), 5);
        RelativeVerticalPositionTable.Add(StringTable2.Lookup(-2076800289), 6);
        RelativeVerticalPositionTable.Add(StringTable2.Lookup(-2076795550), 3);
        RelativeVerticalPositionTable.Add(StringTable2.Lookup(-2076936589), 0);
        RelativeVerticalPositionTable.Add(StringTable2.Lookup(-2076800269), 7);
        RelativeVerticalPositionTable.Add(StringTable2.Lookup(-2076800281), 1);
        RelativeVerticalPositionTable.Add(StringTable2.Lookup(-2076890679), 2);
        RelativeVerticalPositionTable.Add(StringTable2.Lookup(-2076799689), 4);

        // Five rows with codes 1 to 5 and none for 0, the code ParseHorizontalAlignment passes and
        // FormatHorizontalAlignment uses for null. Keys -2076939395 and -2076799633 also appear in
        // WrapSideTable, as codes 1 and 2 there.
        HorizontalAlignmentTable.Add(StringTable2.Lookup(-2076873741), 2);
        HorizontalAlignmentTable.Add(StringTable2.Lookup(-2076799678), 4);
        HorizontalAlignmentTable.Add(StringTable2.Lookup(-2076939395), 1);
        HorizontalAlignmentTable.Add(StringTable2.Lookup(-2076799619), 5);
        HorizontalAlignmentTable.Add(StringTable2.Lookup(-2076799633), 3);

        // Five rows with codes 1 to 5. Three keys match HorizontalAlignmentTable with the same
        // codes (2, 4, 5), and like that table it has no row for code 0.
        VerticalAlignmentTable.Add(StringTable2.Lookup(-2076799589), 3);
        VerticalAlignmentTable.Add(StringTable2.Lookup(-2076873741), 2);
        VerticalAlignmentTable.Add(StringTable2.Lookup(-2076799678), 4);
        VerticalAlignmentTable.Add(StringTable2.Lookup(-2076799619), 5);
        VerticalAlignmentTable.Add(StringTable2.Lookup(-2076939414), 1);

        // Four rows, codes 0 to 3. Unlike the two alignment tables it has a row for code 0, the
        // code ParseWrapSide passes.
        WrapSideTable.Add(StringTable2.Lookup(-2076799594), 0);
        WrapSideTable.Add(StringTable2.Lookup(-2076799610), 3);
        WrapSideTable.Add(StringTable2.Lookup(-2076939395), 1);
        WrapSideTable.Add(StringTable2.Lookup(-2076799633), 2);

        // Seventeen rows with codes 0 to 16, added in numeric order. ParseCzo passes 15, which is
        // one of these rows and not a code outside the table.
        CzoTable.Add(StringTable2.Lookup(-2076799568), 0);
        CzoTable.Add(StringTable2.Lookup(-2076799582), 1);
        CzoTable.Add(StringTable2.Lookup(-2076799524), 2);
        CzoTable.Add(StringTable2.Lookup(-2076799538), 3);
        CzoTable.Add(StringTable2.Lookup(-2076799496), 4);
        CzoTable.Add(StringTable2.Lookup(-2076799510), 5);
        CzoTable.Add(StringTable2.Lookup(-2076799516), 6);
        CzoTable.Add(StringTable2.Lookup(-2076799982), 7);
        CzoTable.Add(StringTable2.Lookup(-2076799992), 8);
        CzoTable.Add(StringTable2.Lookup(-2076799994), 9);
        CzoTable.Add(StringTable2.Lookup(-2076799940), 10);
        CzoTable.Add(StringTable2.Lookup(-2076799955), 11);
        CzoTable.Add(StringTable2.Lookup(-2076799911), 12);
        CzoTable.Add(StringTable2.Lookup(-2076799913), 13);
        CzoTable.Add(StringTable2.Lookup(-2076799923), 14);
        CzoTable.Add(StringTable2.Lookup(-2076799879), 15);
        CzoTable.Add(StringTable2.Lookup(-2076799881), 16);

        // Eleven rows, codes 0 to 10, out of numeric order. Key -2076799891 is 6 here and 7 in
        // UnderlineTable.
        DashStyleTable.Add(StringTable2.Lookup(-2076799891), 6);
        DashStyleTable.Add(StringTable2.Lookup(-2076799846), 8);
        DashStyleTable.Add(StringTable2.Lookup(-2076894723), 5);
        DashStyleTable.Add(StringTable2.Lookup(-2076799852), 7);
        DashStyleTable.Add(StringTable2.Lookup(-2076799865), 9);
        DashStyleTable.Add(StringTable2.Lookup(-2076799817), 10);
        DashStyleTable.Add(StringTable2.Lookup(-2076799836), 0);
        DashStyleTable.Add(StringTable2.Lookup(-2076799792), 1);
        DashStyleTable.Add(StringTable2.Lookup(-2076799806), 3);
        DashStyleTable.Add(StringTable2.Lookup(-2076799759), 4);
        DashStyleTable.Add(StringTable2.Lookup(-2076799771), 2);

        // Six rows, codes 0 to 5. Key -2076796616 is 3 here and shape type 4 in ShapeTypeCodes,
        // and -2076795695 is 1 here and shape type 5. Key -2076936680, code 0 here, appears in
        // nine tables with codes 0, 2, 4 or 9.
        ArrowTypeTable.Add(StringTable2.Lookup(-2076799216), 5);
        ArrowTypeTable.Add(StringTable2.Lookup(-2076796616), 3);
        ArrowTypeTable.Add(StringTable2.Lookup(-2076936680), 0);
        ArrowTypeTable.Add(StringTable2.Lookup(-2076799220), 4);
        ArrowTypeTable.Add(StringTable2.Lookup(-2076799175), 2);
        ArrowTypeTable.Add(StringTable2.Lookup(-2076795695), 1);

        // ArrowLengthTable and ArrowWidthTable get the same three rows, codes 0 to 2, and both
        // parse methods pass 1, so the two properties read and write identical text.
        ArrowLengthTable.Add(StringTable2.Lookup(-2076799189), 2);
        ArrowLengthTable.Add(StringTable2.Lookup(-2076799198), 1);
        ArrowLengthTable.Add(StringTable2.Lookup(-2076799144), 0);

        // Kept as a separate table, so editing ArrowLengthTable's rows does not change how widths
        // are read or written.
        ArrowWidthTable.Add(StringTable2.Lookup(-2076799189), 2);
        ArrowWidthTable.Add(StringTable2.Lookup(-2076799198), 1);
        ArrowWidthTable.Add(StringTable2.Lookup(-2076799144), 0);

        // Four rows, codes 0 to 3. The key for code 0, -2076936680, is the same one ArrowTypeTable
        // uses for 0.
        NhiTable.Add(StringTable2.Lookup(-2076936680), 0);
        NhiTable.Add(StringTable2.Lookup(-2076896511), 1);
        NhiTable.Add(StringTable2.Lookup(-2076887426), 2);
        NhiTable.Add(StringTable2.Lookup(-2076799145), 3);

        // Three rows, codes 0 to 2. Key -2076717074 is code 2 here, while ShapeTypeCodes maps it
        // to shape type 1. FormatShapeType also returns that same text for codes it has no name
        // for.
        UusTable.Add(StringTable2.Lookup(-2076799154), 1);
        UusTable.Add(StringTable2.Lookup(-2076717074), 2);
        UusTable.Add(StringTable2.Lookup(-2076760236), 0);

        // The same three pairs as EndCapTable, with codes 0 and 1 added in the opposite order.
        EndCapLegacyTable.Add(StringTable2.Lookup(-2076800332), 2);
        EndCapLegacyTable.Add(StringTable2.Lookup(-2076800351), 0);
        EndCapLegacyTable.Add(StringTable2.Lookup(-2076906570), 1);

        // The same five pairs as ShapeLineStyleTable, here added in numeric code order, 0 to 4.
        ShapeLineStyleLegacyTable.Add(StringTable2.Lookup(-2076800416), 0);
        ShapeLineStyleLegacyTable.Add(StringTable2.Lookup(-2076800354), 1);
        ShapeLineStyleLegacyTable.Add(StringTable2.Lookup(-2076800380), 2);
        ShapeLineStyleLegacyTable.Add(StringTable2.Lookup(-2076800364), 3);
        ShapeLineStyleLegacyTable.Add(StringTable2.Lookup(-2076921004), 4);

        // The same eleven pairs as DashStyleTable, grouped as 0, then 5 to 10, then 1 to 4.
        // ParseDashStyleLegacy reads it with GetCodeOrMissing and names no code for unmatched
        // text, unlike ParseDashStyle.
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076799836), 0);
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076894723), 5);
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076799891), 6);
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076799852), 7);
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076799846), 8);
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076799865), 9);
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076799817), 10);
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076799792), 1);
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076799771), 2);
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076799806), 3);
        DashStyleLegacyTable.Add(StringTable2.Lookup(-2076799759), 4);

        // Seven rows, codes 0 to 6. Keys -2076725917 (0) and -2076770133 (1) are also
        // PatternTypeTable codes 28 and 50.
        ShapeTextOrientationTable.Add(StringTable2.Lookup(-2076799111), 3);
        ShapeTextOrientationTable.Add(StringTable2.Lookup(-2076725917), 0);
        ShapeTextOrientationTable.Add(StringTable2.Lookup(-2076799116), 4);
        ShapeTextOrientationTable.Add(StringTable2.Lookup(-2076770133), 1);
        ShapeTextOrientationTable.Add(StringTable2.Lookup(-2076799080), 2);
        ShapeTextOrientationTable.Add(StringTable2.Lookup(-2076799094), 5);
        ShapeTextOrientationTable.Add(StringTable2.Lookup(-2076799048), 6);

        // Two rows, codes 0 and 1. Both keys reappear in TableBorderKindTable, where the second
        // key is code 2 because that table puts another key at 1.
        WordArtShapeTable.Add(StringTable2.Lookup(-2076936613), 0);
        WordArtShapeTable.Add(StringTable2.Lookup(-2076939325), 1);

        TableBorderKindTable.Add(StringTable2.Lookup(-2076936613), 0);
        TableBorderKindTable.Add(StringTable2.Lookup(-2076891045), 1);
        TableBorderKindTable.Add(StringTable2.Lookup(-2076939325), 2);

        // Five rows, codes 0 to 4. Keys -2076769999, -2076799069 and -2076799016 have the same
        // codes, 1, 4 and 3, in ParagraphAlignmentTable.
        BorderStyleKindTable.Add(StringTable2.Lookup(-2076873746), 2);
        BorderStyleKindTable.Add(StringTable2.Lookup(-2076769999), 1);
        BorderStyleKindTable.Add(StringTable2.Lookup(-2076799069), 4);
        BorderStyleKindTable.Add(StringTable2.Lookup(-2076799016), 3);
        BorderStyleKindTable.Add(StringTable2.Lookup(-2076887458), 0);

        // Only codes 2 and 0 have rows, so code 1 has no text here. For that code
        // FormatTextBoxWrapMode depends on the string.Empty it passes to GetNameOr.
        TextBoxWrapModeTable.Add(StringTable2.Lookup(-2076936680), 2);
        TextBoxWrapModeTable.Add(StringTable2.Lookup(-2076720526), 0);

        // Seven rows with codes 0, 1, 2, 3, 4, 8 and 9; codes 5 to 7 have none.
        // FormatParagraphAlignment normalizes before the lookup, so the two kashida members are
        // looked up under Justify's code.
        ParagraphAlignmentTable.Add(StringTable2.Lookup(-2076769999), 1);
        ParagraphAlignmentTable.Add(StringTable2.Lookup(-2076799069), 4);
        ParagraphAlignmentTable.Add(StringTable2.Lookup(-2076799016), 3);
        ParagraphAlignmentTable.Add(StringTable2.Lookup(-2076799019), 8);
        ParagraphAlignmentTable.Add(StringTable2.Lookup(-2076887522), 0);
        ParagraphAlignmentTable.Add(StringTable2.Lookup(-2076887506), 2);
        ParagraphAlignmentTable.Add(StringTable2.Lookup(-2076799033), 9);

        // Five rows, codes 0 to 4, reusing keys from UpnTable and BorderStyleKindTable:
        // -2076873746 is 2 there and 4 here. ParseLineCapStyle passes 3, the second row added.
        LineCapStyleTable.Add(StringTable2.Lookup(-2076768867), 0);
        LineCapStyleTable.Add(StringTable2.Lookup(-2076798992), 3);
        LineCapStyleTable.Add(StringTable2.Lookup(-2076873746), 4);
        LineCapStyleTable.Add(StringTable2.Lookup(-2076769999), 2);
        LineCapStyleTable.Add(StringTable2.Lookup(-2076887458), 1);

        // Three rows, codes 0 to 2, with the widely shared key -2076936680 at 0.
        CellMergeKindTable.Add(StringTable2.Lookup(-2076936327), 2);
        CellMergeKindTable.Add(StringTable2.Lookup(-2076936680), 0);
        CellMergeKindTable.Add(StringTable2.Lookup(-2076798995), 1);

        // Three rows, codes 0 to 2, added as 2, 0, 1.
        TabLeaderTable.Add(StringTable2.Lookup(-2076799463), 2);
        TabLeaderTable.Add(StringTable2.Lookup(-2076799479), 0);
        TabLeaderTable.Add(StringTable2.Lookup(-2076799430), 1);

        // Eighteen rows with sparse codes between 0 and 55, so most numbers in that range have no
        // text. The codes come in groups 16 apart: 4 and 20; 7, 23, 39 and 55; 9 and 25; 10 and
        // 26; 11, 27 and 43.
        UnderlineTable.Add(StringTable2.Lookup(-2076936680), 0);
        UnderlineTable.Add(StringTable2.Lookup(-2076799446), 2);
        UnderlineTable.Add(StringTable2.Lookup(-2076800416), 1);
        UnderlineTable.Add(StringTable2.Lookup(-2076800354), 3);
        UnderlineTable.Add(StringTable2.Lookup(-2076799450), 6);
        UnderlineTable.Add(StringTable2.Lookup(-2076799406), 4);
        UnderlineTable.Add(StringTable2.Lookup(-2076799411), 20);
        UnderlineTable.Add(StringTable2.Lookup(-2076799891), 7);
        UnderlineTable.Add(StringTable2.Lookup(-2076799373), 23);
        UnderlineTable.Add(StringTable2.Lookup(-2076799389), 39);
        UnderlineTable.Add(StringTable2.Lookup(-2076799332), 55);
        UnderlineTable.Add(StringTable2.Lookup(-2076799360), 9);
        UnderlineTable.Add(StringTable2.Lookup(-2076799310), 25);
        UnderlineTable.Add(StringTable2.Lookup(-2076799321), 10);
        UnderlineTable.Add(StringTable2.Lookup(-2076799274), 26);
        UnderlineTable.Add(StringTable2.Lookup(-2076799240), 11);
        UnderlineTable.Add(StringTable2.Lookup(-2076799243), 27);
        UnderlineTable.Add(StringTable2.Lookup(-2076799259), 43);

        // Fifty-four rows covering codes 1 to 55 except 35; there is no row for 0, the code
        // ParsePatternType passes. Some keys are shared, such as -2076803054 (13 here, 3 in
        // OutlineLevelTable) and -2076795097 (51 here, shape type 64).
        PatternTypeTable.Add(StringTable2.Lookup(-2076802793), 7);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802804), 1);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802760), 2);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802764), 3);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802784), 4);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802724), 5);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802744), 6);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802748), 8);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802704), 9);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802708), 10);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802664), 11);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802668), 12);
        PatternTypeTable.Add(StringTable2.Lookup(-2076725917), 28);
        PatternTypeTable.Add(StringTable2.Lookup(-2076770133), 50);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802688), 34);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802637), 37);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802642), 15);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802599), 17);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802604), 38);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802618), 39);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802576), 19);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802591), 21);
        PatternTypeTable.Add(StringTable2.Lookup(-2076803054), 13);
        PatternTypeTable.Add(StringTable2.Lookup(-2076803058), 27);
        PatternTypeTable.Add(StringTable2.Lookup(-2076803015), 49);
        PatternTypeTable.Add(StringTable2.Lookup(-2076803020), 33);
        PatternTypeTable.Add(StringTable2.Lookup(-2076803035), 36);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802986), 14);
        PatternTypeTable.Add(StringTable2.Lookup(-2076803001), 16);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802960), 53);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802975), 54);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802926), 18);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802943), 20);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802896), 23);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802912), 43);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802862), 30);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802868), 45);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802817), 32);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802838), 26);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802844), 44);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802293), 31);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802246), 29);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802262), 22);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802214), 46);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802230), 40);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802181), 25);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802187), 41);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802207), 47);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802148), 52);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802168), 24);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802172), 42);
        PatternTypeTable.Add(StringTable2.Lookup(-2076795097), 51);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802122), 48);
        PatternTypeTable.Add(StringTable2.Lookup(-2076802144), 55);

        // Ten rows, codes 0 to 9 in order. ShapeLayerTable repeats eight of these keys but omits
        // -2076769999 and -2076936680, so each key after code 3 is one lower there. For example,
        // -2076887506 is 5 here and 4 in ShapeLayerTable.
        ShapeFillKindTable.Add(StringTable2.Lookup(-2076802093), 0);
        ShapeFillKindTable.Add(StringTable2.Lookup(-2076887458), 1);
        ShapeFillKindTable.Add(StringTable2.Lookup(-2076874521), 2);
        ShapeFillKindTable.Add(StringTable2.Lookup(-2076887522), 3);
        ShapeFillKindTable.Add(StringTable2.Lookup(-2076769999), 4);
        ShapeFillKindTable.Add(StringTable2.Lookup(-2076887506), 5);
        ShapeFillKindTable.Add(StringTable2.Lookup(-2076802102), 6);
        ShapeFillKindTable.Add(StringTable2.Lookup(-2076873746), 7);
        ShapeFillKindTable.Add(StringTable2.Lookup(-2076802111), 8);
        ShapeFillKindTable.Add(StringTable2.Lookup(-2076936680), 9);

        // Five rows, codes 0 to 4. Key -2076802060 is 1 here and 4 in ListLevelAlignmentTable.
        EmphasisMarkTable.Add(StringTable2.Lookup(-2076802056), 0);
        EmphasisMarkTable.Add(StringTable2.Lookup(-2076802060), 1);
        EmphasisMarkTable.Add(StringTable2.Lookup(-2076936633), 2);
        EmphasisMarkTable.Add(StringTable2.Lookup(-2076802073), 3);
        EmphasisMarkTable.Add(StringTable2.Lookup(-2076936680), 4);

        // Five rows, codes 0 to 4. FontSchemeTable shares two of these keys: -2076802543 is 0 in
        // both, and -2076802548 is 1 here and 2 there.
        ListLevelAlignmentTable.Add(StringTable2.Lookup(-2076802543), 0);
        ListLevelAlignmentTable.Add(StringTable2.Lookup(-2076802548), 1);
        ListLevelAlignmentTable.Add(StringTable2.Lookup(-2076802498), 2);
        ListLevelAlignmentTable.Add(StringTable2.Lookup(-2076802517), 3);
        ListLevelAlignmentTable.Add(StringTable2.Lookup(-2076802060), 4);

        // Six rows, codes 0 to 5, with 5 added before 4. ParseFontScheme passes 5, the row keyed
        // -2076766511.
        FontSchemeTable.Add(StringTable2.Lookup(-2076802543), 0);
        FontSchemeTable.Add(StringTable2.Lookup(-2076802528), 1);
        FontSchemeTable.Add(StringTable2.Lookup(-2076802548), 2);
        FontSchemeTable.Add(StringTable2.Lookup(-2076802473), 3);
        FontSchemeTable.Add(StringTable2.Lookup(-2076766511), 5);
        FontSchemeTable.Add(StringTable2.Lookup(-2076936680), 4);

        // Twenty rows, codes 0 to 19, added in numeric order.
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802491), 0);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802447), 1);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802452), 2);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802401), 3);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802422), 4);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802427), 5);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802384), 6);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802397), 7);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802338), 8);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802359), 9);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802364), 10);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802313), 11);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076802333), 12);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076801762), 13);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076801782), 14);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076801786), 15);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076801742), 16);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076801746), 17);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076801702), 18);
        CharacterSpacingTable.Add(StringTable2.Lookup(-2076801706), 19);

        // Three rows, codes 0 to 2; the last uses the shared key -2076936680.
        BreakKindTable.Add(StringTable2.Lookup(-2076801726), 0);
        BreakKindTable.Add(StringTable2.Lookup(-2076801666), 1);
        BreakKindTable.Add(StringTable2.Lookup(-2076936680), 2);

        // Forty-one rows that cover each code from 1 to 41 exactly once, in no numeric order. No
        // row has 0, which is default(DashStyleKind), the value GetShapeGroupKind returns for
        // shape types not in ShapeGroupKinds.
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801686), 11);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801633), 15);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801664), 10);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801609), 14);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801574), 13);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801591), 17);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801540), 21);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801562), 20);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076802026), 41);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076802044), 40);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076802008), 6);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801954), 7);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801980), 12);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801941), 16);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801890), 19);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801918), 18);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801872), 27);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801882), 29);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801842), 32);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801803), 33);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801259), 31);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801224), 24);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801246), 37);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801193), 35);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801212), 34);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801176), 36);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801121), 26);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801139), 28);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801099), 30);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801064), 1);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801074), 2);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801026), 8);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801055), 9);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801525), 39);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801473), 38);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801491), 3);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801442), 4);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801469), 5);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801432), 22);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801384), 23);
        ShapeGroupKindTable.Add(StringTable2.Lookup(-2076801400), 25);

        // Sixty-two rows, codes 0 to 61 in order. ParseParagraphSpacingMode passes 18, the
        // nineteenth row.
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076801352), 0);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076801371), 1);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076801330), 2);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076801302), 3);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788462), 4);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788423), 5);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788448), 6);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788414), 7);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788376), 8);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788343), 9);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788310), 10);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788265), 11);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788233), 12);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788717), 13);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788674), 14);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788647), 15);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788609), 16);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788583), 17);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788546), 18);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788570), 19);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788535), 20);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788494), 21);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787942), 22);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787968), 23);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787926), 24);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787886), 25);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787845), 26);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787870), 27);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787826), 28);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787799), 29);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787754), 30);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787726), 31);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788195), 32);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788166), 33);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788186), 34);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788159), 35);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788125), 36);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788081), 37);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788054), 38);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076788012), 39);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787969), 40);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787986), 41);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787440), 42);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787450), 43);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787413), 44);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787373), 45);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787385), 46);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787346), 47);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787305), 48);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787271), 49);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787294), 50);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787253), 51);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787204), 52);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787693), 53);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787663), 54);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787638), 55);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787614), 56);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787584), 57);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787547), 58);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076787460), 59);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076786934), 60);
        ParagraphSpacingModeTable.Add(StringTable2.Lookup(-2076786895), 61);

        // Eight rows, codes 0 to 7, taken from ShapeFillKindTable's keys with two left out, so the
        // codes from 4 on are renumbered.
        ShapeLayerTable.Add(StringTable2.Lookup(-2076802093), 0);
        ShapeLayerTable.Add(StringTable2.Lookup(-2076887458), 1);
        ShapeLayerTable.Add(StringTable2.Lookup(-2076874521), 2);
        ShapeLayerTable.Add(StringTable2.Lookup(-2076887522), 3);
        ShapeLayerTable.Add(StringTable2.Lookup(-2076887506), 4);
        ShapeLayerTable.Add(StringTable2.Lookup(-2076802102), 5);
        ShapeLayerTable.Add(StringTable2.Lookup(-2076873746), 6);
        ShapeLayerTable.Add(StringTable2.Lookup(-2076802111), 7);

        // Twenty-seven rows, codes 0 to 26 in order. Code 23 uses -2076800332, the key of
        // EndCapTable's code 2 and SectionStartTable's code 13.
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786858), 0);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786876), 1);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786838), 2);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786792), 3);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786802), 4);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786766), 5);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786778), 6);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786742), 7);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786690), 8);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786717), 9);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787184), 10);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787195), 11);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787158), 12);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787164), 13);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787115), 14);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787134), 15);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787074), 16);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787094), 17);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787048), 18);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787062), 19);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787068), 20);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787017), 21);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787038), 22);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076800332), 23);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786989), 24);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076786993), 25);
        ContentControlTypeTable.Add(StringTable2.Lookup(-2076787004), 26);

        // Fifteen rows, codes 0 to 14 in order; ParseSectionStart passes 7.
        SectionStartTable.Add(StringTable2.Lookup(-2076786965), 0);
        SectionStartTable.Add(StringTable2.Lookup(-2076790503), 1);
        SectionStartTable.Add(StringTable2.Lookup(-2076790515), 2);
        SectionStartTable.Add(StringTable2.Lookup(-2076790477), 3);
        SectionStartTable.Add(StringTable2.Lookup(-2076790491), 4);
        SectionStartTable.Add(StringTable2.Lookup(-2076790447), 5);
        SectionStartTable.Add(StringTable2.Lookup(-2076790461), 6);
        SectionStartTable.Add(StringTable2.Lookup(-2076790401), 7);
        SectionStartTable.Add(StringTable2.Lookup(-2076790417), 8);
        SectionStartTable.Add(StringTable2.Lookup(-2076790377), 9);
        SectionStartTable.Add(StringTable2.Lookup(-2076790398), 10);
        SectionStartTable.Add(StringTable2.Lookup(-2076790339), 11);
        SectionStartTable.Add(StringTable2.Lookup(-2076790354), 12);
        SectionStartTable.Add(StringTable2.Lookup(-2076800332), 13);
        SectionStartTable.Add(StringTable2.Lookup(-2076790310), 14);

        // Twelve rows, codes 0 to 11 in order. Three keys are shared with other tables:
        // -2076799154 (UusTable 1), -2076803054 (PatternTypeTable 13) and -2076802168
        // (PatternTypeTable 24).
        OutlineLevelTable.Add(StringTable2.Lookup(-2076790326), 0);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076799154), 1);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076790273), 2);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076803054), 3);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076790293), 4);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076790297), 5);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076790761), 6);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076790782), 7);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076802168), 8);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076790734), 9);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076790739), 10);
        OutlineLevelTable.Add(StringTable2.Lookup(-2076790690), 11);

        // Forty-one rows with codes 3 to 43 in order; codes 0, 1 and 2 have no row.
        // ParseTableWidthType passes 11, which is one of the rows.
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790712), 3);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790671), 4);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790630), 5);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790642), 6);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790606), 7);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790618), 8);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790582), 9);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790532), 10);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790559), 11);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789994), 12);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790012), 13);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789971), 14);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789930), 15);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789894), 16);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789906), 17);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789870), 18);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789882), 19);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789841), 20);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789813), 21);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789769), 22);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790246), 23);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790258), 24);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790221), 25);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790239), 26);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790186), 27);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790204), 28);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790164), 29);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790121), 30);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790087), 31);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790098), 32);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790061), 33);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790080), 34);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076790038), 35);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789476), 36);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789445), 37);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789457), 38);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789421), 39);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789436), 40);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789395), 41);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789360), 42);
        TableWidthTypeTable.Add(StringTable2.Lookup(-2076789317), 43);

        // Four rows, codes 0 to 3. Key -2076769999 is 1 here as in ParagraphAlignmentTable, and it
        // is also the text FormatBool writes for false.
        TabAlignmentTable.Add(StringTable2.Lookup(-2076769999), 1);
        TabAlignmentTable.Add(StringTable2.Lookup(-2076789341), 3);
        TabAlignmentTable.Add(StringTable2.Lookup(-2076887522), 0);
        TabAlignmentTable.Add(StringTable2.Lookup(-2076887506), 2);

        // Registers shape type name/code pairs with the two-argument dglr. The abea calls into
        // ShapeTypeNames further down list much the same pairs, with code first.
        // ShapeRotationTable's rows sit between two runs of these calls, which does not affect
        // either structure.
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777078), 50);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777033), 51);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776996), 52);

        // Two rows, codes 0 and 1. The key for 0, -2076789287, is also the text
        // FormatShapeRotation passes for codes without a row, so other rotations are written like
        // code 0.
        ShapeRotationTable.Add(StringTable2.Lookup(-2076789287), 0);
        ShapeRotationTable.Add(StringTable2.Lookup(-2076789289), 1);

        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776967), 44);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776980), 45);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777449), 46);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777414), 194);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777381), 196);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777401), 189);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777361), 198);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777324), 195);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777282), 193);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777256), 191);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777279), 190);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076777238), 192);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776684), 200);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776644), 197);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776613), 199);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776637), 33);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776586), 34);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776551), 35);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776564), 36);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076720531), 84);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776521), 47);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776486), 48);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776499), 49);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776464), 186);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776480), 185);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776938), 41);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776953), 42);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776912), 43);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776927), 22);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776865), 55);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776887), 106);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776834), 16);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776853), 37);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776804), 38);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776827), 39);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776786), 40);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776745), 105);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776711), 103);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076776733), 102);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796652), 104);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796616), 4);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796630), 23);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796634), 188);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796587), 67);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796603), 80);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076904243), 3);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796562), 107);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796526), 108);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796539), 176);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796507), 125);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796466), 120);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796427), 110);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796899), 135);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796928), 134);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796887), 114);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796847), 127);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796806), 111);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796825), 113);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796800), 132);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796756), 133);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796728), 131);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796684), 118);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796143), 119);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796110), 128);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796123), 115);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796096), 129);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796062), 177);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796030), 130);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795987), 124);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795949), 112);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795918), 117);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796385), 109);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796416), 121);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796371), 122);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796342), 126);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796290), 123);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796257), 116);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796283), 65);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796246), 9);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796252), 15);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796204), 98);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796163), 71);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076796192), 72);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076764990), 66);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795637), 77);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795588), 87);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795604), 85);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076764961), 69);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795566), 81);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795522), 73);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795550), 20);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795489), 184);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795500), 57);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795516), 94);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795476), 10);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795426), 7);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795454), 56);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795405), 21);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076887630), 11);
        // Key -2076717074 names shape type 1. FormatShapeType returns this same text for codes it
        // has no name for, so that text parses back as 1.
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076717074), 1);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795410), 53);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795879), 54);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076764942), 13);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795893), 78);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795853), 88);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795870), 86);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795817), 96);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795834), 59);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795791), 60);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795796), 187);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795752), 58);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795756), 32);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795725), 93);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795685), 183);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795695), 5);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795710), 68);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795652), 79);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795673), 70);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795115), 82);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795076), 97);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795097), 64);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795044), 63);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795014), 61);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795037), 62);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076794993), 2);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076794945), 6);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076794962), 83);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076794921), 76);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076794937), 89);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076794891), 91);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076794907), 90);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795381), 12);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795385), 101);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795338), 8);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795354), 182);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795313), 74);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076765071), 99);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076765010), 95);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795269), 19);
        // From here to the end of the dglr run, every code except 92 falls in 203 to 246. Apart
        // from CustomShape and OleControl, that is the only positive range IsUnsupportedShapeType
        // treats as supported.
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795279), 210);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795294), 211);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795234), 212);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795254), 213);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795258), 214);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795215), 215);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795220), 92);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795169), 216);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795187), 217);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795138), 218);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076795155), 219);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798692), 220);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798710), 221);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798661), 222);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798667), 226);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798684), 227);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798636), 224);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798652), 225);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798615), 228);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798562), 223);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798577), 229);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076765138), 230);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798549), 231);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076765111), 232);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798499), 233);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798519), 235);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798524), 236);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798480), 237);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798484), 234);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798948), 238);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798962), 240);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798915), 239);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798931), 241);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798888), 242);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798897), 243);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798853), 244);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798869), 245);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798821), 246);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798826), 203);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798842), 205);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798806), 204);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798754), 206);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798782), 207);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798735), 209);
        ShapeTypeCodes.dglr(StringTable2.Lookup(-2076798748), 208);

        // Registers code-to-name pairs with abea. Several extra codes share a name with a
        // registered one: 14 with 13, 178 and 179 with 41, 180 and 181 with 47, 17 with 62, and 18
        // with 59. ShapeTypeCodes maps each shared name to one code only, so formatting 14 and
        // parsing the result gives 13.
        ShapeTypeNames.abea(50, StringTable2.Lookup(-2076777078));
        ShapeTypeNames.abea(51, StringTable2.Lookup(-2076777033));
        ShapeTypeNames.abea(52, StringTable2.Lookup(-2076776996));
        ShapeTypeNames.abea(44, StringTable2.Lookup(-2076776967));
        ShapeTypeNames.abea(45, StringTable2.Lookup(-2076776980));
        ShapeTypeNames.abea(46, StringTable2.Lookup(-2076777449));
        ShapeTypeNames.abea(194, StringTable2.Lookup(-2076777414));
        ShapeTypeNames.abea(196, StringTable2.Lookup(-2076777381));
        ShapeTypeNames.abea(189, StringTable2.Lookup(-2076777401));
        ShapeTypeNames.abea(198, StringTable2.Lookup(-2076777361));
        ShapeTypeNames.abea(195, StringTable2.Lookup(-2076777324));
        ShapeTypeNames.abea(193, StringTable2.Lookup(-2076777282));
        ShapeTypeNames.abea(191, StringTable2.Lookup(-2076777256));
        ShapeTypeNames.abea(190, StringTable2.Lookup(-2076777279));
        ShapeTypeNames.abea(192, StringTable2.Lookup(-2076777238));
        ShapeTypeNames.abea(200, StringTable2.Lookup(-2076776684));
        ShapeTypeNames.abea(197, StringTable2.Lookup(-2076776644));
        ShapeTypeNames.abea(199, StringTable2.Lookup(-2076776613));
        ShapeTypeNames.abea(19, StringTable2.Lookup(-2076795269));
        ShapeTypeNames.abea(14, StringTable2.Lookup(-2076764942));
        ShapeTypeNames.abea(13, StringTable2.Lookup(-2076764942));
        ShapeTypeNames.abea(91, StringTable2.Lookup(-2076794891));
        ShapeTypeNames.abea(33, StringTable2.Lookup(-2076776637));
        ShapeTypeNames.abea(34, StringTable2.Lookup(-2076776586));
        ShapeTypeNames.abea(35, StringTable2.Lookup(-2076776551));
        ShapeTypeNames.abea(36, StringTable2.Lookup(-2076776564));
        ShapeTypeNames.abea(90, StringTable2.Lookup(-2076794907));
        ShapeTypeNames.abea(84, StringTable2.Lookup(-2076720531));
        ShapeTypeNames.abea(95, StringTable2.Lookup(-2076765010));
        ShapeTypeNames.abea(47, StringTable2.Lookup(-2076776521));
        ShapeTypeNames.abea(180, StringTable2.Lookup(-2076776521));
        ShapeTypeNames.abea(181, StringTable2.Lookup(-2076776521));
        ShapeTypeNames.abea(48, StringTable2.Lookup(-2076776486));
        ShapeTypeNames.abea(49, StringTable2.Lookup(-2076776499));
        ShapeTypeNames.abea(186, StringTable2.Lookup(-2076776464));
        ShapeTypeNames.abea(185, StringTable2.Lookup(-2076776480));
        ShapeTypeNames.abea(41, StringTable2.Lookup(-2076776938));
        ShapeTypeNames.abea(178, StringTable2.Lookup(-2076776938));
        ShapeTypeNames.abea(179, StringTable2.Lookup(-2076776938));
        ShapeTypeNames.abea(42, StringTable2.Lookup(-2076776953));
        ShapeTypeNames.abea(43, StringTable2.Lookup(-2076776912));
        ShapeTypeNames.abea(22, StringTable2.Lookup(-2076776927));
        ShapeTypeNames.abea(55, StringTable2.Lookup(-2076776865));
        ShapeTypeNames.abea(99, StringTable2.Lookup(-2076765071));
        ShapeTypeNames.abea(106, StringTable2.Lookup(-2076776887));
        ShapeTypeNames.abea(16, StringTable2.Lookup(-2076776834));
        ShapeTypeNames.abea(37, StringTable2.Lookup(-2076776853));
        ShapeTypeNames.abea(38, StringTable2.Lookup(-2076776804));
        ShapeTypeNames.abea(39, StringTable2.Lookup(-2076776827));
        ShapeTypeNames.abea(40, StringTable2.Lookup(-2076776786));
        ShapeTypeNames.abea(105, StringTable2.Lookup(-2076776745));
        ShapeTypeNames.abea(103, StringTable2.Lookup(-2076776711));
        ShapeTypeNames.abea(102, StringTable2.Lookup(-2076776733));
        ShapeTypeNames.abea(104, StringTable2.Lookup(-2076796652));
        ShapeTypeNames.abea(4, StringTable2.Lookup(-2076796616));
        ShapeTypeNames.abea(23, StringTable2.Lookup(-2076796630));
        ShapeTypeNames.abea(188, StringTable2.Lookup(-2076796634));
        ShapeTypeNames.abea(67, StringTable2.Lookup(-2076796587));
        ShapeTypeNames.abea(80, StringTable2.Lookup(-2076796603));
        ShapeTypeNames.abea(3, StringTable2.Lookup(-2076904243));
        ShapeTypeNames.abea(107, StringTable2.Lookup(-2076796562));
        ShapeTypeNames.abea(108, StringTable2.Lookup(-2076796526));
        ShapeTypeNames.abea(176, StringTable2.Lookup(-2076796539));
        ShapeTypeNames.abea(125, StringTable2.Lookup(-2076796507));
        ShapeTypeNames.abea(120, StringTable2.Lookup(-2076796466));
        ShapeTypeNames.abea(110, StringTable2.Lookup(-2076796427));
        ShapeTypeNames.abea(135, StringTable2.Lookup(-2076796899));
        ShapeTypeNames.abea(134, StringTable2.Lookup(-2076796928));
        ShapeTypeNames.abea(114, StringTable2.Lookup(-2076796887));
        ShapeTypeNames.abea(127, StringTable2.Lookup(-2076796847));
        ShapeTypeNames.abea(111, StringTable2.Lookup(-2076796806));
        ShapeTypeNames.abea(113, StringTable2.Lookup(-2076796825));
        ShapeTypeNames.abea(132, StringTable2.Lookup(-2076796800));
        ShapeTypeNames.abea(133, StringTable2.Lookup(-2076796756));
        ShapeTypeNames.abea(131, StringTable2.Lookup(-2076796728));
        ShapeTypeNames.abea(118, StringTable2.Lookup(-2076796684));
        ShapeTypeNames.abea(119, StringTable2.Lookup(-2076796143));
        ShapeTypeNames.abea(128, StringTable2.Lookup(-2076796110));
        ShapeTypeNames.abea(115, StringTable2.Lookup(-2076796123));
        ShapeTypeNames.abea(129, StringTable2.Lookup(-2076796096));
        ShapeTypeNames.abea(177, StringTable2.Lookup(-2076796062));
        ShapeTypeNames.abea(130, StringTable2.Lookup(-2076796030));
        ShapeTypeNames.abea(124, StringTable2.Lookup(-2076795987));
        ShapeTypeNames.abea(112, StringTable2.Lookup(-2076795949));
        ShapeTypeNames.abea(117, StringTable2.Lookup(-2076795918));
        ShapeTypeNames.abea(109, StringTable2.Lookup(-2076796385));
        ShapeTypeNames.abea(121, StringTable2.Lookup(-2076796416));
        ShapeTypeNames.abea(122, StringTable2.Lookup(-2076796371));
        ShapeTypeNames.abea(126, StringTable2.Lookup(-2076796342));
        ShapeTypeNames.abea(123, StringTable2.Lookup(-2076796290));
        ShapeTypeNames.abea(116, StringTable2.Lookup(-2076796257));
        ShapeTypeNames.abea(65, StringTable2.Lookup(-2076796283));
        ShapeTypeNames.abea(74, StringTable2.Lookup(-2076795313));
        ShapeTypeNames.abea(9, StringTable2.Lookup(-2076796246));
        ShapeTypeNames.abea(15, StringTable2.Lookup(-2076796252));
        ShapeTypeNames.abea(98, StringTable2.Lookup(-2076796204));
        ShapeTypeNames.abea(71, StringTable2.Lookup(-2076796163));
        ShapeTypeNames.abea(72, StringTable2.Lookup(-2076796192));
        ShapeTypeNames.abea(66, StringTable2.Lookup(-2076764990));
        ShapeTypeNames.abea(77, StringTable2.Lookup(-2076795637));
        ShapeTypeNames.abea(87, StringTable2.Lookup(-2076795588));
        ShapeTypeNames.abea(85, StringTable2.Lookup(-2076795604));
        ShapeTypeNames.abea(69, StringTable2.Lookup(-2076764961));
        ShapeTypeNames.abea(81, StringTable2.Lookup(-2076795566));
        ShapeTypeNames.abea(182, StringTable2.Lookup(-2076795354));
        ShapeTypeNames.abea(89, StringTable2.Lookup(-2076794937));
        ShapeTypeNames.abea(73, StringTable2.Lookup(-2076795522));
        ShapeTypeNames.abea(20, StringTable2.Lookup(-2076795550));
        ShapeTypeNames.abea(184, StringTable2.Lookup(-2076795489));
        ShapeTypeNames.abea(57, StringTable2.Lookup(-2076795500));
        ShapeTypeNames.abea(94, StringTable2.Lookup(-2076795516));
        ShapeTypeNames.abea(10, StringTable2.Lookup(-2076795476));
        ShapeTypeNames.abea(7, StringTable2.Lookup(-2076795426));
        ShapeTypeNames.abea(56, StringTable2.Lookup(-2076795454));
        ShapeTypeNames.abea(21, StringTable2.Lookup(-2076795405));
        ShapeTypeNames.abea(11, StringTable2.Lookup(-2076887630));
        ShapeTypeNames.abea(76, StringTable2.Lookup(-2076794921));
        ShapeTypeNames.abea(83, StringTable2.Lookup(-2076794962));
        ShapeTypeNames.abea(1, StringTable2.Lookup(-2076717074));
        ShapeTypeNames.abea(53, StringTable2.Lookup(-2076795410));
        ShapeTypeNames.abea(54, StringTable2.Lookup(-2076795879));
        ShapeTypeNames.abea(78, StringTable2.Lookup(-2076795893));
        ShapeTypeNames.abea(88, StringTable2.Lookup(-2076795853));
        ShapeTypeNames.abea(86, StringTable2.Lookup(-2076795870));
        ShapeTypeNames.abea(2, StringTable2.Lookup(-2076794993));
        ShapeTypeNames.abea(6, StringTable2.Lookup(-2076794945));
        ShapeTypeNames.abea(96, StringTable2.Lookup(-2076795817));
        ShapeTypeNames.abea(12, StringTable2.Lookup(-2076795381));
        ShapeTypeNames.abea(32, StringTable2.Lookup(-2076795756));
        ShapeTypeNames.abea(93, StringTable2.Lookup(-2076795725));
        ShapeTypeNames.abea(183, StringTable2.Lookup(-2076795685));
        ShapeTypeNames.abea(18, StringTable2.Lookup(-2076795834));
        ShapeTypeNames.abea(187, StringTable2.Lookup(-2076795796));
        ShapeTypeNames.abea(58, StringTable2.Lookup(-2076795752));
        ShapeTypeNames.abea(59, StringTable2.Lookup(-2076795834));
        ShapeTypeNames.abea(92, StringTable2.Lookup(-2076795220));
        ShapeTypeNames.abea(60, StringTable2.Lookup(-2076795791));
        ShapeTypeNames.abea(8, StringTable2.Lookup(-2076795338));
        ShapeTypeNames.abea(5, StringTable2.Lookup(-2076795695));
        ShapeTypeNames.abea(68, StringTable2.Lookup(-2076795710));
        ShapeTypeNames.abea(79, StringTable2.Lookup(-2076795652));
        ShapeTypeNames.abea(70, StringTable2.Lookup(-2076795673));
        ShapeTypeNames.abea(82, StringTable2.Lookup(-2076795115));
        ShapeTypeNames.abea(101, StringTable2.Lookup(-2076795385));
        ShapeTypeNames.abea(97, StringTable2.Lookup(-2076795076));
        ShapeTypeNames.abea(64, StringTable2.Lookup(-2076795097));
        ShapeTypeNames.abea(63, StringTable2.Lookup(-2076795044));
        ShapeTypeNames.abea(61, StringTable2.Lookup(-2076795014));
        ShapeTypeNames.abea(62, StringTable2.Lookup(-2076795037));
        ShapeTypeNames.abea(17, StringTable2.Lookup(-2076795037));
        ShapeTypeNames.abea(210, StringTable2.Lookup(-2076795279));
        ShapeTypeNames.abea(211, StringTable2.Lookup(-2076795294));
        ShapeTypeNames.abea(212, StringTable2.Lookup(-2076795234));
        ShapeTypeNames.abea(213, StringTable2.Lookup(-2076795254));
        ShapeTypeNames.abea(214, StringTable2.Lookup(-2076795258));
        ShapeTypeNames.abea(215, StringTable2.Lookup(-2076795215));
        ShapeTypeNames.abea(216, StringTable2.Lookup(-2076795169));
        ShapeTypeNames.abea(217, StringTable2.Lookup(-2076795187));
        ShapeTypeNames.abea(218, StringTable2.Lookup(-2076795138));
        ShapeTypeNames.abea(219, StringTable2.Lookup(-2076795155));
        ShapeTypeNames.abea(220, StringTable2.Lookup(-2076798692));
        ShapeTypeNames.abea(221, StringTable2.Lookup(-2076798710));
        ShapeTypeNames.abea(222, StringTable2.Lookup(-2076798661));
        ShapeTypeNames.abea(226, StringTable2.Lookup(-2076798667));
        ShapeTypeNames.abea(227, StringTable2.Lookup(-2076798684));
        ShapeTypeNames.abea(224, StringTable2.Lookup(-2076798636));
        ShapeTypeNames.abea(225, StringTable2.Lookup(-2076798652));
        ShapeTypeNames.abea(228, StringTable2.Lookup(-2076798615));
        ShapeTypeNames.abea(223, StringTable2.Lookup(-2076798562));
        ShapeTypeNames.abea(229, StringTable2.Lookup(-2076798577));
        ShapeTypeNames.abea(230, StringTable2.Lookup(-2076765138));
        ShapeTypeNames.abea(231, StringTable2.Lookup(-2076798549));
        ShapeTypeNames.abea(232, StringTable2.Lookup(-2076765111));
        ShapeTypeNames.abea(233, StringTable2.Lookup(-2076798499));
        ShapeTypeNames.abea(235, StringTable2.Lookup(-2076798519));
        ShapeTypeNames.abea(236, StringTable2.Lookup(-2076798524));
        ShapeTypeNames.abea(237, StringTable2.Lookup(-2076798480));
        ShapeTypeNames.abea(234, StringTable2.Lookup(-2076798484));
        ShapeTypeNames.abea(238, StringTable2.Lookup(-2076798948));
        ShapeTypeNames.abea(240, StringTable2.Lookup(-2076798962));
        ShapeTypeNames.abea(239, StringTable2.Lookup(-2076798915));
        ShapeTypeNames.abea(241, StringTable2.Lookup(-2076798931));
        ShapeTypeNames.abea(242, StringTable2.Lookup(-2076798888));
        ShapeTypeNames.abea(243, StringTable2.Lookup(-2076798897));
        ShapeTypeNames.abea(244, StringTable2.Lookup(-2076798853));
        ShapeTypeNames.abea(245, StringTable2.Lookup(-2076798869));
        ShapeTypeNames.abea(246, StringTable2.Lookup(-2076798821));
        ShapeTypeNames.abea(203, StringTable2.Lookup(-2076798826));
        ShapeTypeNames.abea(204, StringTable2.Lookup(-2076798806));
        ShapeTypeNames.abea(205, StringTable2.Lookup(-2076798842));
        ShapeTypeNames.abea(206, StringTable2.Lookup(-2076798754));
        ShapeTypeNames.abea(207, StringTable2.Lookup(-2076798782));
        ShapeTypeNames.abea(208, StringTable2.Lookup(-2076798748));
        ShapeTypeNames.abea(209, StringTable2.Lookup(-2076798735));

        // Assigns DashStyleKind codes to shape types 24 to 31 and 136 to 175. In the upper range
        // the kind is the shape code minus 134 (136 gives 2, 150 gives 16), except 154 gives 40
        // and 174 gives 20. Codes 27, 30 and 175 all give 41. Every value set here has a row in
        // ShapeGroupKindTable, so any kind found can be formatted.
        ShapeGroupKinds.Set(24, 2);
        ShapeGroupKinds.Set(25, 3);
        ShapeGroupKinds.Set(26, 4);
        ShapeGroupKinds.Set(27, 41);
        ShapeGroupKinds.Set(28, 22);
        ShapeGroupKinds.Set(29, 14);
        ShapeGroupKinds.Set(30, 41);
        ShapeGroupKinds.Set(31, 10);
        ShapeGroupKinds.Set(136, 2);
        ShapeGroupKinds.Set(137, 3);
        ShapeGroupKinds.Set(138, 4);
        ShapeGroupKinds.Set(139, 5);
        ShapeGroupKinds.Set(140, 6);
        ShapeGroupKinds.Set(141, 7);
        ShapeGroupKinds.Set(142, 8);
        ShapeGroupKinds.Set(143, 9);
        ShapeGroupKinds.Set(144, 10);
        ShapeGroupKinds.Set(145, 11);
        ShapeGroupKinds.Set(146, 12);
        ShapeGroupKinds.Set(147, 13);
        ShapeGroupKinds.Set(148, 14);
        ShapeGroupKinds.Set(149, 15);
        ShapeGroupKinds.Set(150, 16);
        ShapeGroupKinds.Set(151, 17);
        ShapeGroupKinds.Set(152, 18);
        ShapeGroupKinds.Set(153, 19);
        ShapeGroupKinds.Set(154, 40);
        ShapeGroupKinds.Set(155, 21);
        ShapeGroupKinds.Set(156, 22);
        ShapeGroupKinds.Set(157, 23);
        ShapeGroupKinds.Set(158, 24);
        ShapeGroupKinds.Set(159, 25);
        ShapeGroupKinds.Set(160, 26);
        ShapeGroupKinds.Set(161, 27);
        ShapeGroupKinds.Set(162, 28);
        ShapeGroupKinds.Set(163, 29);
        ShapeGroupKinds.Set(164, 30);
        ShapeGroupKinds.Set(165, 31);
        ShapeGroupKinds.Set(166, 32);
        ShapeGroupKinds.Set(167, 33);
        ShapeGroupKinds.Set(168, 34);
        ShapeGroupKinds.Set(169, 35);
        ShapeGroupKinds.Set(170, 36);
        ShapeGroupKinds.Set(171, 37);
        ShapeGroupKinds.Set(172, 38);
        ShapeGroupKinds.Set(173, 39);
        ShapeGroupKinds.Set(174, 20);
        ShapeGroupKinds.Set(175, 41);
    }

    /// <summary>
    /// Each parse method calls GetCodeOr on its table with the text and a code, then casts the int
    /// to the enum without a range check. Here the code is 1, which UpnTable has a row for.
    /// </summary>
    internal static ChoiceSetThirteen ParseUpn(string d)
    {
        return (ChoiceSetThirteen)UpnTable.GetCodeOr(d, 1);
    }

    /// <summary>
    /// Each format method casts the enum to int and passes string.Empty as the alternative text to
    /// GetNameOr. Here UpnTable's rows cover every code from 0 to 10.
    /// </summary>
    internal static string FormatUpn(ChoiceSetThirteen d)
    {
        return UpnTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, which has a row. ParseShapeLineStyleLegacy reads the same pairs with the same 0,
    /// so the two parse alike as long as their tables are kept equal.
    /// </summary>
    internal static ZenbeMex.Drawing.ShapeLineStyle ParseShapeLineStyle(string d)
    {
        return (ZenbeMex.Drawing.ShapeLineStyle)ShapeLineStyleTable.GetCodeOr(d, 0);
    }

    /// <summary>
    /// Codes 0 to 4 have rows; any other ShapeLineStyle value is left to the string.Empty argument.
    /// </summary>
    internal static string FormatShapeLineStyle(ZenbeMex.Drawing.ShapeLineStyle d)
    {
        return ShapeLineStyleTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 2, the code of EndCapTable's first row. ParseEndCapLegacy passes the same code over
    /// identical pairs.
    /// </summary>
    internal static ZenbeMex.Drawing.EndCap ParseEndCap(string d)
    {
        return (ZenbeMex.Drawing.EndCap)EndCapTable.GetCodeOr(d, 2);
    }

    internal static string FormatEndCap(ZenbeMex.Drawing.EndCap d)
    {
        return EndCapTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// True only for an exact, case-sensitive ordinal match with one looked-up string. Every other
    /// input gives false, including the text FormatBool writes for false. Equals is called on the
    /// looked-up string, so a null d gives false and does not throw.
    /// </summary>
    internal static bool ParseBool(string d)
    {
        return StringTable2.Lookup(-2076903662).Equals(d, StringComparison.Ordinal);
    }

    /// <summary>
    /// Writes the string ParseBool tests for true, or key -2076769999 for false, so the two methods
    /// round-trip. The false text is also a row in five tables, which does not affect ParseBool,
    /// because it tests only the true text.
    /// </summary>
    internal static string FormatBool(bool d)
    {
        return d ? StringTable2.Lookup(-2076903662) : StringTable2.Lookup(-2076769999);
    }

    /// <summary>
    /// Passes 2, the row keyed -2076799657.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeHorizontalPosition ParseRelativeHorizontalPosition(string d)
    {
        return (ZenbeMex.Drawing.RelativeHorizontalPosition)RelativeHorizontalPositionTable.GetCodeOr(d, 2);
    }

    /// <summary>
    /// Takes object so a caller can pass a null or boxed value; null is written as code 2, the same
    /// code the parse side passes. A non-null d must unbox to RelativeHorizontalPosition or its
    /// underlying integer type, or the cast throws InvalidCastException. It calls GetNameOrMissing
    /// and supplies no alternative text.
    /// </summary>
    internal static string FormatRelativeHorizontalPosition(object d)
    {
        // The conditional keeps null off the unbox path; unboxing a null reference to a value type
        // throws NullReferenceException.
        int code = d != null ? (int)(ZenbeMex.Drawing.RelativeHorizontalPosition)d : 2;
        return RelativeHorizontalPositionTable.GetNameOrMissing(code);
    }

    /// <summary>
    /// Passes 2, which in this table is the row keyed -2076890679, not the text behind code 2 in
    /// the horizontal table.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeVerticalPosition ParseRelativeVerticalPosition(string d)
    {
        return (ZenbeMex.Drawing.RelativeVerticalPosition)RelativeVerticalPositionTable.GetCodeOr(d, 2);
    }

    /// <summary>
    /// Same null and unboxing rules as FormatRelativeHorizontalPosition, with null written as this
    /// table's code 2.
    /// </summary>
    internal static string FormatRelativeVerticalPosition(object d)
    {
        int code = d != null ? (int)(ZenbeMex.Drawing.RelativeVerticalPosition)d : 2;
        return RelativeVerticalPositionTable.GetNameOrMissing(code);
    }

    /// <summary>
    /// Passes 1, the code keyed -2076800281 in all four relative tables.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeHorizontalSize ParseRelativeHorizontalSize(string d)
    {
        return (ZenbeMex.Drawing.RelativeHorizontalSize)RelativeHorizontalSizeTable.GetCodeOr(d, 1);
    }

    /// <summary>
    /// Null becomes code 1, the same code the parse side passes; other values must unbox to
    /// RelativeHorizontalSize.
    /// </summary>
    internal static string FormatRelativeHorizontalSize(object d)
    {
        int code = d != null ? (int)(ZenbeMex.Drawing.RelativeHorizontalSize)d : 1;
        return RelativeHorizontalSizeTable.GetNameOrMissing(code);
    }

    /// <summary>
    /// Passes 1, which has the same key as in the horizontal size table.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeVerticalSize ParseRelativeVerticalSize(string d)
    {
        return (ZenbeMex.Drawing.RelativeVerticalSize)RelativeVerticalSizeTable.GetCodeOr(d, 1);
    }

    /// <summary>
    /// Null becomes code 1; other values must unbox to RelativeVerticalSize.
    /// </summary>
    internal static string FormatRelativeVerticalSize(object d)
    {
        int code = d != null ? (int)(ZenbeMex.Drawing.RelativeVerticalSize)d : 1;
        return RelativeVerticalSizeTable.GetNameOrMissing(code);
    }

    /// <summary>
    /// Passes 0, a code HorizontalAlignmentTable has no row for, so text without a row parses to a
    /// code that has no text of its own.
    /// </summary>
    internal static ZenbeMex.Drawing.HorizontalAlignment ParseHorizontalAlignment(string d)
    {
        return (ZenbeMex.Drawing.HorizontalAlignment)HorizontalAlignmentTable.GetCodeOr(d, 0);
    }

    /// <summary>
    /// Null is treated as code 0, like unmatched text on the parse side. Neither has a row, so both
    /// depend on how GetNameOrMissing handles an absent code.
    /// </summary>
    internal static string FormatHorizontalAlignment(object d)
    {
        int code = d != null ? (int)(ZenbeMex.Drawing.HorizontalAlignment)d : 0;
        return HorizontalAlignmentTable.GetNameOrMissing(code);
    }

    /// <summary>
    /// Passes 0, which, as in the horizontal table, has no row here.
    /// </summary>
    internal static ZenbeMex.Drawing.VerticalAlignment ParseVerticalAlignment(string d)
    {
        return (ZenbeMex.Drawing.VerticalAlignment)VerticalAlignmentTable.GetCodeOr(d, 0);
    }

    /// <summary>
    /// Null becomes code 0, which has no row; other values must unbox to VerticalAlignment.
    /// </summary>
    internal static string FormatVerticalAlignment(object d)
    {
        int code = d != null ? (int)(ZenbeMex.Drawing.VerticalAlignment)d : 0;
        return VerticalAlignmentTable.GetNameOrMissing(code);
    }

    /// <summary>
    /// Passes 0, which has a row in WrapSideTable.
    /// </summary>
    internal static ZenbeMex.Drawing.WrapSide ParseWrapSide(string d)
    {
        return (ZenbeMex.Drawing.WrapSide)WrapSideTable.GetCodeOr(d, 0);
    }

    /// <summary>
    /// Takes the enum directly, unlike the position and alignment formatters, so there is no null
    /// case.
    /// </summary>
    internal static string FormatWrapSide(ZenbeMex.Drawing.WrapSide d)
    {
        return WrapSideTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 15, not 0, so text without a row parses to the code of the sixteenth row.
    /// </summary>
    internal static TextureStyle ParseCzo(string d)
    {
        return (TextureStyle)CzoTable.GetCodeOr(d, 15);
    }

    /// <summary>
    /// Every code from 0 to 16 has a row.
    /// </summary>
    internal static string FormatCzo(TextureStyle d)
    {
        return CzoTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, one of the eleven rows.
    /// </summary>
    internal static ZenbeMex.Drawing.DashStyle ParseDashStyle(string d)
    {
        return (ZenbeMex.Drawing.DashStyle)DashStyleTable.GetCodeOr(d, 0);
    }

    internal static string FormatDashStyle(ZenbeMex.Drawing.DashStyle d)
    {
        return DashStyleTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 1, as ParseArrowLength does, over a table with the same rows.
    /// </summary>
    internal static ZenbeMex.Drawing.ArrowWidth ParseArrowWidth(string d)
    {
        return (ZenbeMex.Drawing.ArrowWidth)ArrowWidthTable.GetCodeOr(d, 1);
    }

    internal static string FormatArrowWidth(ZenbeMex.Drawing.ArrowWidth d)
    {
        return ArrowWidthTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Shares codes and text with the width parser, so a length and a width with the same code are
    /// written identically.
    /// </summary>
    internal static ZenbeMex.Drawing.ArrowLength ParseArrowLength(string d)
    {
        return (ZenbeMex.Drawing.ArrowLength)ArrowLengthTable.GetCodeOr(d, 1);
    }

    internal static string FormatArrowLength(ZenbeMex.Drawing.ArrowLength d)
    {
        return ArrowLengthTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, the row keyed -2076936680.
    /// </summary>
    internal static ZenbeMex.Drawing.ArrowType ParseArrowType(string d)
    {
        return (ZenbeMex.Drawing.ArrowType)ArrowTypeTable.GetCodeOr(d, 0);
    }

    internal static string FormatArrowType(ZenbeMex.Drawing.ArrowType d)
    {
        return ArrowTypeTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, the row keyed -2076936680, and casts to ShadingStyle.
    /// </summary>
    internal static ShadingStyle ParseNhi(string d)
    {
        return (ShadingStyle)NhiTable.GetCodeOr(d, 0);
    }

    internal static string FormatNhi(ShadingStyle d)
    {
        return NhiTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, the row keyed -2076760236, and casts to ColorMode4.
    /// </summary>
    internal static ColorMode4 ParseUus(string d)
    {
        return (ColorMode4)UusTable.GetCodeOr(d, 0);
    }

    internal static string FormatUus(ColorMode4 d)
    {
        return UusTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Same code 2 and the same pairs as ParseEndCap.
    /// </summary>
    internal static ZenbeMex.Drawing.EndCap ParseEndCapLegacy(string d)
    {
        return (ZenbeMex.Drawing.EndCap)EndCapLegacyTable.GetCodeOr(d, 2);
    }

    internal static string FormatEndCapLegacy(ZenbeMex.Drawing.EndCap d)
    {
        return EndCapLegacyTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Same pairs and the same 0 as ParseShapeLineStyle.
    /// </summary>
    internal static ZenbeMex.Drawing.ShapeLineStyle ParseShapeLineStyleLegacy(string d)
    {
        return (ZenbeMex.Drawing.ShapeLineStyle)ShapeLineStyleLegacyTable.GetCodeOr(d, 0);
    }

    internal static string FormatShapeLineStyleLegacy(ZenbeMex.Drawing.ShapeLineStyle d)
    {
        return ShapeLineStyleLegacyTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Names no code for unmatched text and calls GetCodeOrMissing, so for such text the result is
    /// whatever that method returns, not necessarily ParseDashStyle's 0.
    /// </summary>
    internal static ZenbeMex.Drawing.DashStyle ParseDashStyleLegacy(string d)
    {
        return (ZenbeMex.Drawing.DashStyle)DashStyleLegacyTable.GetCodeOrMissing(d);
    }

    /// <summary>
    /// DashStyleLegacyTable's pairs equal DashStyleTable's, so this writes the same text as
    /// FormatDashStyle.
    /// </summary>
    internal static string FormatDashStyleLegacy(ZenbeMex.Drawing.DashStyle d)
    {
        return DashStyleLegacyTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, the row keyed -2076725917.
    /// </summary>
    internal static ZenbeMex.Drawing.ShapeTextOrientation ParseShapeTextOrientation(string d)
    {
        return (ZenbeMex.Drawing.ShapeTextOrientation)ShapeTextOrientationTable.GetCodeOr(d, 0);
    }

    internal static string FormatShapeTextOrientation(ZenbeMex.Drawing.ShapeTextOrientation d)
    {
        return ShapeTextOrientationTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Two-row table; its code 0 shares its key with TableBorderKindTable's code 0.
    /// </summary>
    internal static ChoiceSetTwelve ParseWordArtShape(string d)
    {
        return (ChoiceSetTwelve)WordArtShapeTable.GetCodeOr(d, 0);
    }

    internal static string FormatWordArtShape(ChoiceSetTwelve d)
    {
        return WordArtShapeTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0; codes 0 to 2 have rows.
    /// </summary>
    internal static OpaqueOption ParseTableBorderKind(string d)
    {
        return (OpaqueOption)TableBorderKindTable.GetCodeOr(d, 0);
    }

    internal static string FormatTableBorderKind(OpaqueOption d)
    {
        return TableBorderKindTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, the last row added to BorderStyleKindTable.
    /// </summary>
    internal static OpaqueBand ParseBorderStyleKind(string d)
    {
        return (OpaqueBand)BorderStyleKindTable.GetCodeOr(d, 0);
    }

    internal static string FormatBorderStyleKind(OpaqueBand d)
    {
        return BorderStyleKindTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, which has a row; code 1 is the one with none.
    /// </summary>
    internal static ZenbeMex.Drawing.TextBoxWrapMode ParseTextBoxWrapMode(string d)
    {
        return (ZenbeMex.Drawing.TextBoxWrapMode)TextBoxWrapModeTable.GetCodeOr(d, 0);
    }

    internal static string FormatTextBoxWrapMode(ZenbeMex.Drawing.TextBoxWrapMode d)
    {
        return TextBoxWrapModeTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, one of ParagraphAlignmentTable's seven rows.
    /// </summary>
    internal static ZenbeMex.ParagraphAlignment ParseParagraphAlignment(string d)
    {
        return (ZenbeMex.ParagraphAlignment)ParagraphAlignmentTable.GetCodeOr(d, 0);
    }

    /// <summary>
    /// Normalizes first, so ArabicMediumKashida and ArabicHighKashida are looked up under Justify's
    /// code, and the written text does not tell them apart from Justify.
    /// </summary>
    internal static string FormatParagraphAlignment(ZenbeMex.ParagraphAlignment d)
    {
        return ParagraphAlignmentTable.GetNameOr((int)NormalizeParagraphAlignment(d), string.Empty);
    }

    /// <summary>
    /// True only for the two kashida members, where FormatParagraphAlignment writes another
    /// member's text. A caller can test this before formatting to know the exact value will not
    /// survive.
    /// </summary>
    internal static bool IsAlteredParagraphAlignment(ZenbeMex.ParagraphAlignment d)
    {
        return NormalizeParagraphAlignment(d) != d;
    }

    /// <summary>
    /// Maps both kashida members to Justify and returns every other value unchanged, so applying it
    /// twice gives the same result as applying it once.
    /// </summary>
    internal static ZenbeMex.ParagraphAlignment NormalizeParagraphAlignment(ZenbeMex.ParagraphAlignment d)
    {
        if (d == ZenbeMex.ParagraphAlignment.ArabicMediumKashida || d == ZenbeMex.ParagraphAlignment.ArabicHighKashida)
            return ZenbeMex.ParagraphAlignment.Justify;

        return d;
    }

    /// <summary>
    /// Passes 3, the row keyed -2076798992.
    /// </summary>
    internal static ChoiceSetSeventeen ParseLineCapStyle(string d)
    {
        return (ChoiceSetSeventeen)LineCapStyleTable.GetCodeOr(d, 3);
    }

    internal static string FormatLineCapStyle(ChoiceSetSeventeen d)
    {
        return LineCapStyleTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, the row keyed -2076936680.
    /// </summary>
    internal static CellMergeKind ParseCellMergeKind(string d)
    {
        return (CellMergeKind)CellMergeKindTable.GetCodeOr(d, 0);
    }

    internal static string FormatCellMergeKind(CellMergeKind d)
    {
        return CellMergeKindTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Reads TabLeaderTable and casts to StrikeKind; code 0 is the second row added.
    /// </summary>
    internal static StrikeKind ParseTabLeader(string d)
    {
        return (StrikeKind)TabLeaderTable.GetCodeOr(d, 0);
    }

    internal static string FormatTabLeader(StrikeKind d)
    {
        return TabLeaderTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, the first row added.
    /// </summary>
    internal static ZenbeMex.Underline ParseUnderline(string d)
    {
        return (ZenbeMex.Underline)UnderlineTable.GetCodeOr(d, 0);
    }

    /// <summary>
    /// Only the eighteen listed codes have text; codes such as 5 and 8 have no row.
    /// </summary>
    internal static string FormatUnderline(ZenbeMex.Underline d)
    {
        return UnderlineTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, which PatternTypeTable has no row for, so unmatched text parses to a code that has
    /// no text; 35 is the only other gap from 0 to 55.
    /// </summary>
    internal static ZenbeMex.Drawing.PatternType ParsePatternType(string d)
    {
        return (ZenbeMex.Drawing.PatternType)PatternTypeTable.GetCodeOr(d, 0);
    }

    internal static string FormatPatternType(ZenbeMex.Drawing.PatternType d)
    {
        return PatternTypeTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Reads ShapeFillKindTable and casts to GridPosition; code 0 is the first row.
    /// </summary>
    internal static GridPosition ParseShapeFillKind(string d)
    {
        return (GridPosition)ShapeFillKindTable.GetCodeOr(d, 0);
    }

    internal static string FormatShapeFillKind(GridPosition d)
    {
        return ShapeFillKindTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, the row keyed -2076802056.
    /// </summary>
    internal static EmphasisMark2 ParseEmphasisMark(string d)
    {
        return (EmphasisMark2)EmphasisMarkTable.GetCodeOr(d, 0);
    }

    internal static string FormatEmphasisMark(EmphasisMark2 d)
    {
        return EmphasisMarkTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 3, the fourth row, not 0.
    /// </summary>
    internal static ListLevelAlignment2 ParseListLevelAlignment(string d)
    {
        return (ListLevelAlignment2)ListLevelAlignmentTable.GetCodeOr(d, 3);
    }

    internal static string FormatListLevelAlignment(ListLevelAlignment2 d)
    {
        return ListLevelAlignmentTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 5, the highest code in the table, although that row is added before 4.
    /// </summary>
    internal static FontScheme ParseFontScheme(string d)
    {
        return (FontScheme)FontSchemeTable.GetCodeOr(d, 5);
    }

    internal static string FormatFontScheme(FontScheme d)
    {
        return FontSchemeTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, the first of twenty ordered rows.
    /// </summary>
    internal static CharacterSpacing ParseCharacterSpacing(string d)
    {
        return (CharacterSpacing)CharacterSpacingTable.GetCodeOr(d, 0);
    }

    internal static string FormatCharacterSpacing(CharacterSpacing d)
    {
        return CharacterSpacingTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 0, the first row.
    /// </summary>
    internal static BreakKind2 ParseBreakKind(string d)
    {
        return (BreakKind2)BreakKindTable.GetCodeOr(d, 0);
    }

    internal static string FormatBreakKind(BreakKind2 d)
    {
        return BreakKindTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 1. The table has rows for 1 to 41 and none for 0, so unmatched text maps to 1, not to
    /// the 0 that GetShapeGroupKind returns for unmapped shapes.
    /// </summary>
    internal static DashStyleKind ParseShapeGroupKind(string d)
    {
        return (DashStyleKind)ShapeGroupKindTable.GetCodeOr(d, 1);
    }

    /// <summary>
    /// Code 0, which GetShapeGroupKind can return, has no row and is left to the string.Empty
    /// argument.
    /// </summary>
    internal static string FormatShapeGroupKind(DashStyleKind d)
    {
        return ShapeGroupKindTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 18, one of the sixty-two ordered rows.
    /// </summary>
    internal static ParagraphSpacingMode ParseParagraphSpacingMode(string d)
    {
        return (ParagraphSpacingMode)ParagraphSpacingModeTable.GetCodeOr(d, 18);
    }

    internal static string FormatParagraphSpacingMode(ParagraphSpacingMode d)
    {
        return ParagraphSpacingModeTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 13, one of the twenty-seven ordered rows.
    /// </summary>
    internal static ContentControlType ParseContentControlType(string d)
    {
        return (ContentControlType)ContentControlTypeTable.GetCodeOr(d, 13);
    }

    internal static string FormatContentControlType(ContentControlType d)
    {
        return ContentControlTypeTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 1, while ParseShapeFillKind passes 0, although the two tables share most keys.
    /// </summary>
    internal static ShapeLayer ParseShapeLayer(string d)
    {
        return (ShapeLayer)ShapeLayerTable.GetCodeOr(d, 1);
    }

    internal static string FormatShapeLayer(ShapeLayer d)
    {
        return ShapeLayerTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 7, one of the fifteen ordered rows.
    /// </summary>
    internal static SectionStart2 ParseSectionStart(string d)
    {
        return (SectionStart2)SectionStartTable.GetCodeOr(d, 7);
    }

    internal static string FormatSectionStart(SectionStart2 d)
    {
        return SectionStartTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 1, the row keyed -2076799154.
    /// </summary>
    internal static OutlineLevel2 ParseOutlineLevel(string d)
    {
        return (OutlineLevel2)OutlineLevelTable.GetCodeOr(d, 1);
    }

    internal static string FormatOutlineLevel(OutlineLevel2 d)
    {
        return OutlineLevelTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Reads TableWidthTypeTable and casts to ListKind, passing 11; codes 0 to 2 have no rows.
    /// </summary>
    internal static ListKind ParseTableWidthType(string d)
    {
        return (ListKind)TableWidthTypeTable.GetCodeOr(d, 11);
    }

    internal static string FormatTableWidthType(ListKind d)
    {
        return TableWidthTypeTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Passes 1, the row keyed -2076769999.
    /// </summary>
    internal static ZenbeMex.TabAlignment ParseTabAlignment(string d)
    {
        return (ZenbeMex.TabAlignment)TabAlignmentTable.GetCodeOr(d, 1);
    }

    internal static string FormatTabAlignment(ZenbeMex.TabAlignment d)
    {
        return TabAlignmentTable.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Checks the text with the one-argument dglr before indexing ShapeTypeCodes, so text that
    /// fails the check becomes CustomShape and never reaches the indexer. Text that FormatShapeType
    /// writes for an unnamed code is shape type 1's name, so it parses to 1, not CustomShape.
    /// </summary>
    internal static ZenbeMex.Drawing.ShapeType ParseShapeType(string d)
    {
        if (!ShapeTypeCodes.dglr(d))
            return ZenbeMex.Drawing.ShapeType.CustomShape;

        return (ZenbeMex.Drawing.ShapeType)ShapeTypeCodes[d];
    }

    /// <summary>
    /// Checks the code with abed before indexing ShapeTypeNames; codes that fail the check get the
    /// text registered for shape type 1. Because names are shared, codes 13 and 14 produce the same
    /// text.
    /// </summary>
    internal static string FormatShapeType(ZenbeMex.Drawing.ShapeType d)
    {
        if (!ShapeTypeNames.abed((int)d))
            return StringTable2.Lookup(-2076717074);

        return ShapeTypeNames[(int)d];
    }

    /// <summary>
    /// Codes 0 and 1 have rows, and every other value gets the code-0 text, which
    /// ParseShapeRotation reads back as 0.
    /// </summary>
    internal static string FormatShapeRotation(ShapeRotation d)
    {
        return ShapeRotationTable.GetNameOr((int)d, StringTable2.Lookup(-2076789287));
    }

    /// <summary>
    /// Passes 0, in step with the formatter's use of the code-0 text for codes without a row.
    /// </summary>
    internal static ShapeRotation ParseShapeRotation(string d)
    {
        return (ShapeRotation)ShapeRotationTable.GetCodeOr(d, 0);
    }

    /// <summary>
    /// Checks the code with evlx before indexing ShapeGroupKinds. Shape types outside 24 to 31 and
    /// 136 to 175 give default(DashStyleKind), which is 0; for example 150 gives 16 and 50 gives 0.
    /// </summary>
    internal static DashStyleKind GetShapeGroupKind(ZenbeMex.Drawing.ShapeType d)
    {
        if (!ShapeGroupKinds.evlx((int)d))
            return default(DashStyleKind);

        return (DashStyleKind)ShapeGroupKinds[(int)d];
    }

    /// <summary>
    /// Decides by sign and range. Zero or negative codes are unsupported unless they are OleObject
    /// or NonPrimitive, and CustomShape and OleControl are supported wherever they fall. Any other
    /// positive code is supported only from 203 to 246, so 210 gives false and 247 gives true
    /// unless it is one of those two members.
    /// </summary>
    internal static bool IsUnsupportedShapeType(ZenbeMex.Drawing.ShapeType d)
    {
        // OleObject and NonPrimitive are caught here only if their values are zero or negative; at
        // positive values they go on to the range test.
        if ((int)d <= 0)
            return !(d == ZenbeMex.Drawing.ShapeType.OleObject || d == ZenbeMex.Drawing.ShapeType.NonPrimitive);

        // Checked before the range test, so these two members count as supported even outside 203
        // to 246.
        if (d == ZenbeMex.Drawing.ShapeType.CustomShape || d == ZenbeMex.Drawing.ShapeType.OleControl)
            return false;

        // Both bounds belong to the supported range: 203 and 246 give false, while 202 and 247
        // give true.
        return (int)d < 203 || (int)d > 246;
    }

    /// <summary>
    /// Returns true for the thirteen listed members whatever their codes, and otherwise the
    /// negation of IsUnsupportedShapeType. The list only changes the result for members the range
    /// test would reject, because supported codes return true either way.
    /// </summary>
    internal static bool IsPresetShapeType(ZenbeMex.Drawing.ShapeType d)
    {
        switch (d)
        {
            case ZenbeMex.Drawing.ShapeType.Trapezoid:
            case ZenbeMex.Drawing.ShapeType.Star:
            case ZenbeMex.Drawing.ShapeType.Arc:
            case ZenbeMex.Drawing.ShapeType.Heart:
            case ZenbeMex.Drawing.ShapeType.QuadArrow:
            case ZenbeMex.Drawing.ShapeType.QuadArrowCallout:
            case ZenbeMex.Drawing.ShapeType.LeftUpArrow:
            case ZenbeMex.Drawing.ShapeType.BentUpArrow:
            case ZenbeMex.Drawing.ShapeType.BentArrow:
            case ZenbeMex.Drawing.ShapeType.BlockArc:
            case ZenbeMex.Drawing.ShapeType.CircularArrow:
            case ZenbeMex.Drawing.ShapeType.UturnArrow:
            case ZenbeMex.Drawing.ShapeType.LeftRightUpArrow:
                return true;
            default:
                // Any code from 203 to 246, and CustomShape and OleControl, reach true here unless
                // the list above already returned true.
                return !IsUnsupportedShapeType(d);
        }
    }
}
