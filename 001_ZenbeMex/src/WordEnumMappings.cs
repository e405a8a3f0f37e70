/// <summary>
/// Translates between the strings StringTable2.Lookup returns for fixed integer keys and the
/// program's enum values, in both directions. A static constructor fills ten read-only tables: nine
/// NameCodeTable maps from a looked-up name to an integer code, and one BidirectionalLookup that
/// pairs looked-up names with each other. The table-backed Parse and Format methods read these
/// tables and pass each lookup its own default. The remaining enums use hand-written if-chains and
/// switches that compare the input against individual lookups. No method after the constructor adds
/// to the tables; ParseTextOrientation is the one method that acts on an argument, calling evfu on
/// the ParseState3 it receives.
/// </summary>
internal sealed class WordEnumMappings {
    /// <summary>
    /// Runs once before any static member is used, so every Parse or Format call sees fully filled
    /// tables. Each table object is created before the AddCodes and AddAliases calls because those
    /// helpers only add to an existing instance. Each AddCodes argument list alternates a
    /// StringTable2 key with the integer code its string maps to. AddAliases alternates two keys
    /// whose strings become a pair.
    /// </summary>
    static WordEnumMappings(){
        fontPitchTable = new NameCodeTable();
        relativeVerticalSizeTable = new NameCodeTable();
        relativeHorizontalSizeTable = new NameCodeTable();
        relativeVerticalPositionTable = new NameCodeTable();
        relativeHorizontalPositionTable = new NameCodeTable();
        horizontalAlignmentTable = new NameCodeTable();
        verticalAlignmentTable = new NameCodeTable();
        styleIdentifierTable = new NameCodeTable();
        styleNameAliases = new BidirectionalLookup<string>();
        numberingKindTable = new NameCodeTable();
        // Registers codes 0, 1 and 2. ParseFontPitch passes 0 to GetCodeOr as its default, and 0
        // is also the code of the first key here.
        AddCodes(fontPitchTable,
            -2076997250, 0, -2076770193, 1, -2076287797, 2);
        // The same key can carry different codes in different tables. For example, -2076678201 is
        // code 5 here and in the horizontal size table, but code 7 in both position tables. The
        // two size tables share their keys for codes 0, 1, 4 and 5 and differ only in the keys for
        // 2 and 3.
        AddCodes(relativeVerticalSizeTable,
            -2076936589, 0, -2076800281, 1, -2076678201, 5, -2076678161, 4,
            -2076678633, 2, -2076678599, 3);
        // Its keys for codes 2 and 3 (-2076678624, -2076678583) reappear as codes 4 and 5 in
        // relativeHorizontalPositionTable. A name's number therefore depends on which table parses
        // it.
        AddCodes(relativeHorizontalSizeTable,
            -2076936589, 0, -2076800281, 1, -2076678201, 5, -2076678161, 4,
            -2076678624, 2, -2076678583, 3);
        // Reuses the size tables' keys for codes 0 and 1 and moves the others up. -2076678633,
        // which is code 2 in the vertical size table, is code 4 here, and -2076678599 moves from 3
        // to 5. -2076721033 and -2076795550 take codes 2 and 3.
        AddCodes(relativeVerticalPositionTable,
            -2076936589, 0, -2076800281, 1, -2076721033, 2, -2076795550, 3,
            -2076678201, 7, -2076678161, 6, -2076678633, 4, -2076678599, 5);
        // Differs from the vertical position table only in the keys for codes 3, 4 and 5. Code 2,
        // key -2076721033, is the default ParseRelativeHorizontalPosition passes.
        AddCodes(relativeHorizontalPositionTable,
            -2076936589, 0, -2076800281, 1, -2076721033, 2, -2076734781, 3,
            -2076678201, 7, -2076678161, 6, -2076678624, 4, -2076678583, 5);
        // The horizontal and vertical alignment tables share their keys for codes 0, 2, 4 and 5.
        // The keys for codes 1 and 3 are specific to each axis.
        AddCodes(horizontalAlignmentTable,
            -2076936313, 0, -2076939395, 1, -2076873741, 2, -2076799633, 3,
            -2076799678, 4, -2076799619, 5);
        // Differs from horizontalAlignmentTable only in the keys for codes 1 (-2076939414) and 3
        // (-2076799589).
        AddCodes(verticalAlignmentTable,
            -2076936313, 0, -2076939414, 1, -2076873741, 2, -2076799589, 3,
            -2076799678, 4, -2076799619, 5);
        // The codes are not listed in key or numeric order, so the table is the only link between
        // a style name and its StyleIdentifier value. For example, key -2076678478 carries 371
        // between entries for 156 and 87. The default 4094 that ParseStyleIdentifier passes is not
        // among the codes registered here.
        AddCodes(styleIdentifierTable,
            -2077107233, 264, -2076678543, 39, -2076835474, 65, -2076834471, 88,
            -2076287455, 42, -2076834536, 86, -2076287376, 38, -2076834740, 95,
            -2076834630, 97, -2076834598, 98, -2076834564, 99, -2076834038, 100,
            -2076833924, 102, -2076833911, 103, -2076833881, 104, -2076835079, 85,
            -2077107417, 261, -2077107326, 263, -2076678498, 40, -2076678516, 41,
            -2076819844, 156, -2076678478, 371, -2076834500, 87, -2077107433, 260,
            -2077107342, 262, -2076819479, 153, -2076835399, 66, -2076835270, 80,
            -2076835234, 81, -2076834918, 77, -2076834861, 78, -2076835369, 67,
            -2076835224, 82, -2076835149, 83, -2076835528, 63, -2076678495, 106,
            -2076678456, 30, -2076834985, 76, -2076834445, 89, -2076834387, 91,
            -2076286980, 43, -2076982213, 32, -2076287467, 29, -2076982218, 31,
            -2076287189, 1, -2076287141, 2, -2076287157, 3, -2076287109, 4,
            -2076287125, 5, -2076287077, 6, -2076287093, 7, -2076287045, 8,
            -2076287061, 9, -2076834714, 96, -2076678414, 93, -2076834016, 101,
            -2076698344, 92, -2076822864, 181, -2076405699, 45, -2076835598, 73,
            -2076834841, 79, -2076834423, 90, -2076822889, 180, -2076835029, 75,
            -2076835496, 64, -2076835052, 74, -2076958678, 62, -2076804165, 265,
            -2076835126, 84, -2076442001, 34, -2076698367, 36, -2076698326, 37,
            -2076698276, 10, -2076698290, 11, -2076698248, 12, -2076698262, 13,
            -2076698268, 14, -2076698218, 15, -2076698240, 16, -2076698190, 17,
            -2076698196, 18, -2076698146, 33, -2076832659, 47, -2076832529, 50,
            -2076831980, 51, -2076831951, 52, -2076831906, 53, -2076832635, 48,
            -2076831894, 54, -2076831809, 55, -2076831796, 56, -2076832239, 57,
            -2076835354, 68, -2076835786, 69, -2076835772, 70, -2076835702, 71,
            -2076835624, 72, -2076832561, 49, -2076832161, 58, -2076832155, 59,
            -2076832093, 60, -2076832023, 61, -2076822928, 179, -2076819831, 157,
            -2076829780, 0, -2076834774, 94, -2076832865, 28, -2076822959, 178,
            -2076698174, 44, -2076698129, 35, -2076698608, 46, -2076698618, 19,
            -2076698574, 20, -2076698578, 21, -2076698534, 22, -2076698538, 23,
            -2076698558, 24, -2076698498, 25, -2076698518, 26, -2076698522, 27,
            -2077107229, 266, -2076698478, 108, -2076698491, 109, -2076698456, 110,
            -2076834260, 107, -2076823386, 171, -2076698413, 189, -2076698370, 203,
            -2076697831, 217, -2076697852, 231, -2076697817, 245, -2076697790, 259,
            -2076823410, 170, -2076697747, 188, -2076697720, 202, -2076697685, 216,
            -2076697642, 230, -2076697615, 244, -2076698084, 258, -2076823440, 169,
            -2076698049, 187, -2076698017, 201, -2076697985, 215, -2076697953, 229,
            -2076697921, 243, -2076697889, 257, -2076823460, 168, -2076697857, 186,
            -2076697882, 200, -2076697331, 214, -2076697292, 228, -2076697261, 242,
            -2076697222, 256, -2076819744, 160, -2076697247, 174, -2076697201, 192,
            -2076697163, 206, -2076697133, 220, -2076697095, 234, -2076697113, 248,
            -2076819773, 159, -2076697587, 173, -2076697557, 191, -2076697519, 205,
            -2076697473, 219, -2076697499, 233, -2076697469, 247, -2076819793, 158,
            -2076697431, 172, -2076697388, 190, -2076697353, 204, -2076696814, 218,
            -2076696771, 232, -2076696744, 246, -2076823083, 165, -2076696709, 183,
            -2076696730, 197, -2076696703, 211, -2076696660, 225, -2076696625, 239,
            -2076696598, 253, -2076823069, 166, -2076697067, 184, -2076697040, 198,
            -2076697005, 212, -2076696962, 226, -2076696935, 240, -2076696956, 254,
            -2076823495, 167, -2076696921, 185, -2076696894, 199, -2076696851, 213,
            -2076700408, 227, -2076700373, 241, -2076700330, 255, -2076823200, 163,
            -2076700303, 177, -2076700260, 195, -2076700225, 209, -2076700198, 223,
            -2076700219, 237, -2076700192, 251, -2076823105, 164, -2076700669, 182,
            -2076700626, 196, -2076700599, 210, -2076700556, 224, -2076700521, 238,
            -2076700494, 252, -2076823239, 161, -2076700451, 175, -2076700419, 193,
            -2076699875, 207, -2076699843, 221, -2076699811, 235, -2076699779, 249,
            -2076823212, 162, -2076699747, 176, -2076699715, 194, -2076699683, 208,
            -2076699651, 222, -2076700131, 236, -2076700099, 250, -2076819994, 142,
            -2076820439, 143, -2076820356, 144, -2076821203, 114, -2076821122, 115,
            -2076821105, 116, -2076821032, 117, -2076821013, 118, -2076821499, 119,
            -2076821417, 120, -2076821408, 121, -2076821326, 122, -2076821300, 123,
            -2076820706, 124, -2076820696, 125, -2076820339, 145, -2076820258, 146,
            -2076819967, 154, -2076820613, 126, -2076820591, 127, -2076820561, 128,
            -2076820539, 129, -2076820973, 130, -2076820951, 131, -2076820921, 132,
            -2076820835, 133, -2076820812, 134, -2076820797, 135, -2076820198, 136,
            -2076820175, 137, -2076820152, 138, -2076820121, 139, -2076820034, 140,
            -2076820011, 141, -2076700067, 105, -2076820241, 147, -2076834133, 111,
            -2076834105, 112, -2076821229, 113, -2076819649, 148, -2076819637, 149,
            -2076819931, 155, -2076819614, 150, -2076819580, 151, -2076819490, 152,
            -2077107656, 267, -2077107637, 268, -2077107610, 269, -2077107535, 270,
            -2077107508, 271, -2076700094, 272, -2077106897, 273, -2077106822, 274,
            -2077106797, 275, -2077106764, 276, -2077106746, 277, -2077107185, 278,
            -2077107116, 279, -2076700053, 280, -2076700023, 281, -2076699979, 282,
            -2076699951, 283, -2076699907, 284, -2076699364, 285, -2076699337, 286,
            -2076699318, 287, -2076699288, 288, -2076699244, 289, -2076699216, 290,
            -2076699172, 291, -2076699149, 292, -2076699626, 293, -2076699607, 294,
            -2076699569, 295, -2076699541, 296, -2076699497, 297, -2076699469, 298,
            -2076699438, 299, -2076699403, 300, -2076698872, 301, -2076698834, 302,
            -2076698806, 303, -2076698762, 304, -2076698734, 305, -2076698703, 306,
            -2076698668, 307, -2076698641, 308, -2076699123, 309, -2076699095, 310,
            -2076699051, 311, -2076699023, 312, -2076698992, 313, -2076698965, 314,
            -2076698930, 315, -2076698900, 316, -2076702456, 317, -2076702412, 318,
            -2076702384, 319, -2076702345, 320, -2076702326, 321, -2077111871, 322,
            -2077112291, 323, -2077112265, 324, -2077112247, 325, -2077112220, 326,
            -2077112146, 327, -2077112076, 328, -2076702291, 329, -2076702269, 330,
            -2076702225, 331, -2076702709, 332, -2076702665, 333, -2076702634, 334,
            -2076702615, 335, -2076702580, 336, -2076702558, 337, -2076702514, 338,
            -2076702486, 339, -2076701930, 340, -2076701899, 341, -2076701880, 342,
            -2076701853, 343, -2076701823, 344, -2076701779, 345, -2076701751, 346,
            -2076701707, 347, -2076702188, 348, -2076702161, 349, -2076702142, 350,
            -2076702112, 351, -2076702068, 352, -2076702040, 353, -2076701996, 354,
            -2076701973, 355, -2076701426, 356, -2076701407, 357, -2076701369, 358,
            -2076701341, 359, -2076701297, 360, -2076701269, 361, -2076701238, 362,
            -2076701203, 363, -2076701696, 364, -2076701658, 365, -2076701630, 366,
            -2076701586, 367, -2076701558, 368, -2076701527, 369, -2076701492, 370,
            -2076701465, 372, -2076700911, 373, -2076700869, 374, -2076700875, 375);
        // Each pair links two looked-up names. Many first keys are also keys of
        // styleIdentifierTable; for example, -2076678543, code 39 there, is paired with
        // -2076832475. Many names paired here are therefore the same names the identifier table
        // maps to codes.
        AddAliases(styleNameAliases,
            -2076678543, -2076832475, -2076287455, -2076832344, -2076287376, -2076832496,
            -2076678498, -2076832397, -2076678516, -2076832365, -2076678495, -2076834281,
            -2076678456, -2076832817, -2076442001, -2076833209, -2076286980, -2076832316,
            -2076698367, -2076833109, -2076698326, -2076833082, -2076982213, -2076833271,
            -2076287467, -2076832848, -2076982218, -2076832788, -2076287189, -2076829748,
            -2076287141, -2076829727, -2076287157, -2076830202, -2076287109, -2076830117,
            -2076287125, -2076830088, -2076287077, -2076830051, -2076287093, -2076830030,
            -2076287045, -2076829993, -2076287061, -2076829964, -2076698276, -2076833515,
            -2076698290, -2076833488, -2076698248, -2076833453, -2076698262, -2076833410,
            -2076698268, -2076833383, -2076698218, -2076833404, -2076698240, -2076833369,
            -2076698190, -2076833342, -2076698196, -2076833299, -2076698146, -2076833235,
            -2076405699, -2076832726, -2076700836, -2076834841, -2076698174, -2076832738,
            -2076698129, -2076833128, -2076698608, -2076832701, -2076698618, -2076833733,
            -2076698574, -2076833709, -2076698578, -2076833685, -2076698534, -2076833661,
            -2076698538, -2076833573, -2076698558, -2076833549, -2076698498, -2076833013,
            -2076698518, -2076832989, -2076698522, -2076832901, -2076698478, -2076834210,
            -2076698491, -2076834226, -2076698456, -2076834150, -2076700067, -2076833794);
        // Registers codes 0 to 10. ParseNumberingKind passes 3 as its default, which is the code
        // of key -2076700694.
        AddCodes(numberingKindTable,
            -2076700863, 4, -2076700814, 5, -2076700829, 6, -2076700772, 7,
            -2076700788, 8, -2076700740, 9, -2076700756, 10, -2076700708, 0,
            -2076700722, 1, -2076700680, 2, -2076700694, 3);
    }
    /// <summary>
    /// pairs must have even length. An odd count makes pairs[i + 1] run past the end on the last
    /// pass, which throws IndexOutOfRangeException. Each even-index key is resolved through
    /// StringTable2.Lookup before insertion, so the tables hold the looked-up strings, not the
    /// integers.
    /// </summary>
    private static void AddCodes(NameCodeTable table, params int[] pairs){
        // Steps by two so that i always points at a key and i + 1 at its code. For example,
        // (-2076997250, 0, -2076770193, 1) adds two entries.
        for (int i = 0; i < pairs.Length; i += 2){
            table.Add(StringTable2.Lookup(pairs[i]), pairs[i + 1]);
        }
    }
    /// <summary>
    /// Uses the same stride and even-length rule as AddCodes, but looks up both members of each
    /// pair and stores them as strings. For example, -2076678543 and -2076832475 become one pair of
    /// names.
    /// </summary>
    private static void AddAliases(BidirectionalLookup<string> lookup, params int[] pairs){
        for (int i = 0; i < pairs.Length; i += 2){
            lookup.Add(StringTable2.Lookup(pairs[i]), StringTable2.Lookup(pairs[i + 1]));
        }
    }
    /// <summary>
    /// Uses the string == operator, which compares ordinally and returns false for null. Null or
    /// any unmatched string therefore gives FrameBorderKind.Unknown instead of throwing.
    /// </summary>
    internal static FrameBorderKind ParseStateName(string d){
        if (d == StringTable2.Lookup(-2076271101)){
            return FrameBorderKind.On;
        }
        if (d == StringTable2.Lookup(-2076271055)){
            return FrameBorderKind.Off;
        }
        return FrameBorderKind.Unknown;
    }
    /// <summary>
    /// Uses the same two keys as ParseStateName, so On and Off survive a format-then-parse round
    /// trip. Unknown and any other value produce string.Empty.
    /// </summary>
    internal static string FormatStateName(FrameBorderKind d){
        switch (d){
            case FrameBorderKind.Off:
                return StringTable2.Lookup(-2076271055);
            case FrameBorderKind.On:
                return StringTable2.Lookup(-2076271101);
        }
        return string.Empty;
    }
    /// <summary>
    /// Follows the same pattern as ParseStateName: two ordinal == checks, with
    /// FrameOrientation.None for null or anything else.
    /// </summary>
    internal static FrameOrientation ParseSortDirection(string d){
        if (d == StringTable2.Lookup(-2076190655)){
            return FrameOrientation.Descending;
        }
        if (d == StringTable2.Lookup(-2076190636)){
            return FrameOrientation.Ascending;
        }
        return FrameOrientation.None;
    }
    /// <summary>
    /// Only Ascending and Descending have a textual form. None and undefined values give
    /// string.Empty.
    /// </summary>
    internal static string FormatSortDirection(FrameOrientation d){
        switch (d){
            case FrameOrientation.Ascending:
                return StringTable2.Lookup(-2076190636);
            case FrameOrientation.Descending:
                return StringTable2.Lookup(-2076190655);
        }
        return string.Empty;
    }
    /// <summary>
    /// Tests the keys in a fixed order and returns on the first match; null or unmatched input
    /// yields TableLayoutKind.None. Each key here is the one FormatTableStyleOption writes for the
    /// same value.
    /// </summary>
    internal static TableLayoutKind ParseTableStyleOption(string d){
        if (d == StringTable2.Lookup(-2076700700)) return TableLayoutKind.OddRowBanding;
        if (d == StringTable2.Lookup(-2076701164)) return TableLayoutKind.OddColumnBanding;
        if (d == StringTable2.Lookup(-2076701180)) return TableLayoutKind.EvenRowBanding;
        if (d == StringTable2.Lookup(-2076701132)) return TableLayoutKind.EvenColumnBanding;
        if (d == StringTable2.Lookup(-2076701148)) return TableLayoutKind.FirstColumn;
        if (d == StringTable2.Lookup(-2076357633)) return TableLayoutKind.FirstRow;
        if (d == StringTable2.Lookup(-2076701099)) return TableLayoutKind.LastColumn;
        if (d == StringTable2.Lookup(-2076358131)) return TableLayoutKind.LastRow;
        if (d == StringTable2.Lookup(-2076701113)) return TableLayoutKind.TopRightCell;
        if (d == StringTable2.Lookup(-2076701070)) return TableLayoutKind.TopLeftCell;
        if (d == StringTable2.Lookup(-2076701075)) return TableLayoutKind.BottomRightCell;
        if (d == StringTable2.Lookup(-2076701032)) return TableLayoutKind.BottomLeftCell;
        if (d == StringTable2.Lookup(-2076701045)) return TableLayoutKind.WholeTable;
        return TableLayoutKind.None;
    }
    /// <summary>
    /// Mirrors ParseTableStyleOption key for key, so every named layout kind parses back to itself.
    /// </summary>
    internal static string FormatTableStyleOption(TableLayoutKind d){
        switch (d){
            case TableLayoutKind.OddRowBanding:
                return StringTable2.Lookup(-2076700700);
            case TableLayoutKind.OddColumnBanding:
                return StringTable2.Lookup(-2076701164);
            case TableLayoutKind.EvenRowBanding:
                return StringTable2.Lookup(-2076701180);
            case TableLayoutKind.EvenColumnBanding:
                return StringTable2.Lookup(-2076701132);
            case TableLayoutKind.FirstColumn:
                return StringTable2.Lookup(-2076701148);
            case TableLayoutKind.FirstRow:
                return StringTable2.Lookup(-2076357633);
            case TableLayoutKind.LastColumn:
                return StringTable2.Lookup(-2076701099);
            case TableLayoutKind.LastRow:
                return StringTable2.Lookup(-2076358131);
            case TableLayoutKind.TopRightCell:
                return StringTable2.Lookup(-2076701113);
            case TableLayoutKind.TopLeftCell:
                return StringTable2.Lookup(-2076701070);
            case TableLayoutKind.BottomRightCell:
                return StringTable2.Lookup(-2076701075);
            case TableLayoutKind.BottomLeftCell:
                return StringTable2.Lookup(-2076701032);
            case TableLayoutKind.WholeTable:
                return StringTable2.Lookup(-2076701045);
            // None and any undefined value fall through to the WholeTable string. Formatting None
            // and parsing the result therefore gives WholeTable, not None.
            default:
                return StringTable2.Lookup(-2076701045);
        }
    }
    /// <summary>
    /// Casts the int from GetCodeOr straight to FontPitch, so the codes in fontPitchTable must
    /// equal that enum's numeric values. 0 is passed as the default.
    /// </summary>
    internal static ZenbeMex.Fonts.FontPitch ParseFontPitch(string d){
        return (ZenbeMex.Fonts.FontPitch)fontPitchTable.GetCodeOr(d, 0);
    }
    /// <summary>
    /// Looks up by the enum's numeric value and passes string.Empty as the default.
    /// </summary>
    internal static string FormatFontPitch(ZenbeMex.Fonts.FontPitch d){
        return fontPitchTable.GetNameOr((int)d, string.Empty);
    }
    /// <summary>
    /// Both size parsers pass 1 as the default, not the 0 used by the pitch, vertical position and
    /// alignment parsers. In both size tables 1 is the code of key -2076800281.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeVerticalSize ParseRelativeVerticalSize(string d){
        return (ZenbeMex.Drawing.RelativeVerticalSize)relativeVerticalSizeTable.GetCodeOr(d, 1);
    }
    /// <summary>
    /// Looks up the name registered for the numeric value, passing string.Empty as the default.
    /// </summary>
    internal static string FormatRelativeVerticalSize(ZenbeMex.Drawing.RelativeVerticalSize d){
        return relativeVerticalSizeTable.GetNameOr((int)d, string.Empty);
    }
    internal static ZenbeMex.Drawing.RelativeHorizontalSize ParseRelativeHorizontalSize(string d){
        return (ZenbeMex.Drawing.RelativeHorizontalSize)relativeHorizontalSizeTable.GetCodeOr(d, 1);
    }
    internal static string FormatRelativeHorizontalSize(ZenbeMex.Drawing.RelativeHorizontalSize d){
        return relativeHorizontalSizeTable.GetNameOr((int)d, string.Empty);
    }
    /// <summary>
    /// Uses default 0 here, while ParseRelativeHorizontalPosition uses 2. Callers that need another
    /// fallback use ParseRelativeVerticalPositionWithDefault.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeVerticalPosition ParseRelativeVerticalPosition(string d){
        return (ZenbeMex.Drawing.RelativeVerticalPosition)relativeVerticalPositionTable.GetCodeOr(d, 0);
    }
    /// <summary>
    /// Performs the same lookup, but the caller's e, cast to int, is passed to GetCodeOr in place
    /// of the fixed 0.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeVerticalPosition ParseRelativeVerticalPositionWithDefault(string d, ZenbeMex.Drawing.RelativeVerticalPosition e){
        return (ZenbeMex.Drawing.RelativeVerticalPosition)relativeVerticalPositionTable.GetCodeOr(d, (int)e);
    }
    internal static string FormatRelativeVerticalPosition(ZenbeMex.Drawing.RelativeVerticalPosition d){
        return relativeVerticalPositionTable.GetNameOr((int)d, string.Empty);
    }
    /// <summary>
    /// Passes 2 as the default; in relativeHorizontalPositionTable, 2 is the code of key
    /// -2076721033.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeHorizontalPosition ParseRelativeHorizontalPosition(string d){
        return (ZenbeMex.Drawing.RelativeHorizontalPosition)relativeHorizontalPositionTable.GetCodeOr(d, 2);
    }
    /// <summary>
    /// Checks one extra key first with an ordinal comparison and returns Page directly. Every other
    /// input goes through ParseRelativeHorizontalPosition and its default of 2. Because it calls
    /// d.Equals on the input, d must not be null, unlike the == based parsers; a null d throws
    /// NullReferenceException.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeHorizontalPosition ParseHorizontalPositionOrPage(string d){
        if (!d.Equals(StringTable2.Lookup(-2076799657), System.StringComparison.Ordinal)){
            return ParseRelativeHorizontalPosition(d);
        }
        return ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
    }
    internal static string FormatRelativeHorizontalPosition(ZenbeMex.Drawing.RelativeHorizontalPosition d){
        return relativeHorizontalPositionTable.GetNameOr((int)d, string.Empty);
    }
    /// <summary>
    /// Passes 0 as the default, which is the code of key -2076936313 in both alignment tables.
    /// </summary>
    internal static ZenbeMex.Drawing.HorizontalAlignment ParseHorizontalAlignment(string d){
        return (ZenbeMex.Drawing.HorizontalAlignment)horizontalAlignmentTable.GetCodeOr(d, 0);
    }
    internal static string FormatHorizontalAlignment(ZenbeMex.Drawing.HorizontalAlignment d){
        return horizontalAlignmentTable.GetNameOr((int)d, string.Empty);
    }
    /// <summary>
    /// Uses the same default as ParseHorizontalAlignment, but a different table whose keys for
    /// codes 1 and 3 differ.
    /// </summary>
    internal static ZenbeMex.Drawing.VerticalAlignment ParseVerticalAlignment(string d){
        return (ZenbeMex.Drawing.VerticalAlignment)verticalAlignmentTable.GetCodeOr(d, 0);
    }
    internal static string FormatVerticalAlignment(ZenbeMex.Drawing.VerticalAlignment d){
        return verticalAlignmentTable.GetNameOr((int)d, string.Empty);
    }
    /// <summary>
    /// Passes 4094, a code not registered in styleIdentifierTable, as the default. A result equal
    /// to 4094 therefore has no name in the table when passed to FormatStyleIdentifier.
    /// </summary>
    internal static ZenbeMex.StyleIdentifier ParseStyleIdentifier(string d){
        return (ZenbeMex.StyleIdentifier)styleIdentifierTable.GetCodeOr(d, 4094);
    }
    /// <summary>
    /// Unlike the other table-backed Format methods, the default passed to GetNameOr comes from the
    /// caller (e) instead of string.Empty.
    /// </summary>
    internal static string FormatStyleIdentifier(ZenbeMex.StyleIdentifier d, string e){
        return styleIdentifierTable.GetNameOr((int)d, e);
    }
    /// <summary>
    /// Queries styleNameAliases with GetOrDefault, passing d as both key and default.
    /// </summary>
    internal static string LocalizeStyleName(string d){
        return styleNameAliases.GetOrDefault(d, d);
    }
    /// <summary>
    /// Uses the other query of the same alias table, GetNameOrDefault, again with d as the default.
    /// </summary>
    internal static string ResolveStyleAlias(string d){
        return styleNameAliases.GetNameOrDefault(d, d);
    }
    /// <summary>
    /// Casts the code straight to NumberingKind, so the table's codes 0 to 10 must match that
    /// enum's values. 3 is passed as the default.
    /// </summary>
    internal static NumberingKind ParseNumberingKind(string d){
        return (NumberingKind)numberingKindTable.GetCodeOr(d, 3);
    }
    internal static string FormatNumberingKind(NumberingKind d){
        return numberingKindTable.GetNameOr((int)d, string.Empty);
    }
    /// <summary>
    /// Lowercases d with ToLower, which uses current-culture rules, before comparing. Input that
    /// differs only in case from a lowercase key string still matches, and d must not be null.
    /// Unmatched input returns Auto, the same result as the Auto key.
    /// </summary>
    internal static ZenbeMex.Tables.PreferredWidthType ParsePreferredWidthType(string d){
        string e = d.ToLower();
        if (e == StringTable2.Lookup(-2076875578)){
            return ZenbeMex.Tables.PreferredWidthType.Percent;
        }
        if (e == StringTable2.Lookup(-2076700998)){
            return ZenbeMex.Tables.PreferredWidthType.Points;
        }
        if (e == StringTable2.Lookup(-2076768867)){
            return ZenbeMex.Tables.PreferredWidthType.Auto;
        }
        // Key -2077015001 is the same key ParseTextureIndex maps to TextureNil; here it yields the
        // zero value of PreferredWidthType.
        if (e == StringTable2.Lookup(-2077015001)){
            return 0;
        }
        return ZenbeMex.Tables.PreferredWidthType.Auto;
    }
    /// <summary>
    /// Only Percent, Points and Auto have a string, each using the key ParsePreferredWidthType
    /// checks for it. Any other value gives string.Empty.
    /// </summary>
    internal static string FormatPreferredWidthType(ZenbeMex.Tables.PreferredWidthType d){
        switch (d){
            case ZenbeMex.Tables.PreferredWidthType.Percent:
                return StringTable2.Lookup(-2076875578);
            case ZenbeMex.Tables.PreferredWidthType.Points:
                return StringTable2.Lookup(-2076700998);
            case ZenbeMex.Tables.PreferredWidthType.Auto:
                return StringTable2.Lookup(-2076768867);
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Most textures accept two different strings, tested one after the other, and both map to the
    /// same value; None, Nil and Solid accept one each. Null or unmatched input yields TextureNone.
    /// The first key tested for each texture is the one FormatTextureIndex writes when e is true,
    /// and the second is written when e is false.
    /// </summary>
    internal static ZenbeMex.TextureIndex ParseTextureIndex(string d){
        if (d == StringTable2.Lookup(-2076790354)) return ZenbeMex.TextureIndex.TextureNone;
        if (d == StringTable2.Lookup(-2077015001)) return ZenbeMex.TextureIndex.TextureNil;
        if (d == StringTable2.Lookup(-2076799836)) return ZenbeMex.TextureIndex.TextureSolid;
        // For example, both -2076704480 and -2076704412 give TextureDarkHorizontal.
        // FormatTextureIndex(TextureDarkHorizontal, true) writes the first and passing false
        // writes the second.
        if (d == StringTable2.Lookup(-2076704480)) return ZenbeMex.TextureIndex.TextureDarkHorizontal;
        if (d == StringTable2.Lookup(-2076704412)) return ZenbeMex.TextureIndex.TextureDarkHorizontal;
        if (d == StringTable2.Lookup(-2076704442)) return ZenbeMex.TextureIndex.TextureDarkVertical;
        if (d == StringTable2.Lookup(-2076704374)) return ZenbeMex.TextureIndex.TextureDarkVertical;
        if (d == StringTable2.Lookup(-2076704338)) return ZenbeMex.TextureIndex.TextureDarkDiagonalDown;
        if (d == StringTable2.Lookup(-2076704298)) return ZenbeMex.TextureIndex.TextureDarkDiagonalDown;
        if (d == StringTable2.Lookup(-2076798962)) return ZenbeMex.TextureIndex.TextureDarkDiagonalUp;
        if (d == StringTable2.Lookup(-2076704328)) return ZenbeMex.TextureIndex.TextureDarkDiagonalUp;
        if (d == StringTable2.Lookup(-2076704260)) return ZenbeMex.TextureIndex.TextureDarkCross;
        if (d == StringTable2.Lookup(-2076704425)) return ZenbeMex.TextureIndex.TextureDarkCross;
        if (d == StringTable2.Lookup(-2076802896)) return ZenbeMex.TextureIndex.TextureDarkDiagonalCross;
        if (d == StringTable2.Lookup(-2076704395)) return ZenbeMex.TextureIndex.TextureDarkDiagonalCross;
        if (d == StringTable2.Lookup(-2076704276)) return ZenbeMex.TextureIndex.TextureHorizontal;
        if (d == StringTable2.Lookup(-2076704723)) return ZenbeMex.TextureIndex.TextureHorizontal;
        if (d == StringTable2.Lookup(-2076704745)) return ZenbeMex.TextureIndex.TextureVertical;
        if (d == StringTable2.Lookup(-2076704682)) return ZenbeMex.TextureIndex.TextureVertical;
        if (d == StringTable2.Lookup(-2076704672)) return ZenbeMex.TextureIndex.TextureDiagonalDown;
        if (d == StringTable2.Lookup(-2076704628)) return ZenbeMex.TextureIndex.TextureDiagonalDown;
        if (d == StringTable2.Lookup(-2076704710)) return ZenbeMex.TextureIndex.TextureDiagonalUp;
        if (d == StringTable2.Lookup(-2076704641)) return ZenbeMex.TextureIndex.TextureDiagonalUp;
        if (d == StringTable2.Lookup(-2076704595)) return ZenbeMex.TextureIndex.TextureCross;
        if (d == StringTable2.Lookup(-2076704571)) return ZenbeMex.TextureIndex.TextureCross;
        if (d == StringTable2.Lookup(-2076704559)) return ZenbeMex.TextureIndex.TextureDiagonalCross;
        if (d == StringTable2.Lookup(-2076704529)) return ZenbeMex.TextureIndex.TextureDiagonalCross;
        if (d == StringTable2.Lookup(-2076802793)) return ZenbeMex.TextureIndex.Texture5Percent;
        if (d == StringTable2.Lookup(-2076701008)) return ZenbeMex.TextureIndex.Texture5Percent;
        if (d == StringTable2.Lookup(-2076802804)) return ZenbeMex.TextureIndex.Texture10Percent;
        if (d == StringTable2.Lookup(-2076703983)) return ZenbeMex.TextureIndex.Texture10Percent;
        if (d == StringTable2.Lookup(-2076701012)) return ZenbeMex.TextureIndex.Texture12Pt5Percent;
        if (d == StringTable2.Lookup(-2076703988)) return ZenbeMex.TextureIndex.Texture12Pt5Percent;
        if (d == StringTable2.Lookup(-2076700968)) return ZenbeMex.TextureIndex.Texture15Percent;
        if (d == StringTable2.Lookup(-2076703937)) return ZenbeMex.TextureIndex.Texture15Percent;
        if (d == StringTable2.Lookup(-2076802760)) return ZenbeMex.TextureIndex.Texture20Percent;
        if (d == StringTable2.Lookup(-2076703958)) return ZenbeMex.TextureIndex.Texture20Percent;
        if (d == StringTable2.Lookup(-2076802764)) return ZenbeMex.TextureIndex.Texture25Percent;
        if (d == StringTable2.Lookup(-2076703963)) return ZenbeMex.TextureIndex.Texture25Percent;
        if (d == StringTable2.Lookup(-2076802784)) return ZenbeMex.TextureIndex.Texture30Percent;
        if (d == StringTable2.Lookup(-2076703920)) return ZenbeMex.TextureIndex.Texture30Percent;
        if (d == StringTable2.Lookup(-2076700972)) return ZenbeMex.TextureIndex.Texture35Percent;
        if (d == StringTable2.Lookup(-2076703933)) return ZenbeMex.TextureIndex.Texture35Percent;
        if (d == StringTable2.Lookup(-2076700992)) return ZenbeMex.TextureIndex.Texture37Pt5Percent;
        if (d == StringTable2.Lookup(-2076703874)) return ZenbeMex.TextureIndex.Texture37Pt5Percent;
        if (d == StringTable2.Lookup(-2076802724)) return ZenbeMex.TextureIndex.Texture40Percent;
        if (d == StringTable2.Lookup(-2076703895)) return ZenbeMex.TextureIndex.Texture40Percent;
        if (d == StringTable2.Lookup(-2076700932)) return ZenbeMex.TextureIndex.Texture45Percent;
        if (d == StringTable2.Lookup(-2076703900)) return ZenbeMex.TextureIndex.Texture45Percent;
        if (d == StringTable2.Lookup(-2076802744)) return ZenbeMex.TextureIndex.Texture50Percent;
        if (d == StringTable2.Lookup(-2076703849)) return ZenbeMex.TextureIndex.Texture50Percent;
        if (d == StringTable2.Lookup(-2076700952)) return ZenbeMex.TextureIndex.Texture55Percent;
        if (d == StringTable2.Lookup(-2076703870)) return ZenbeMex.TextureIndex.Texture55Percent;
        if (d == StringTable2.Lookup(-2076802748)) return ZenbeMex.TextureIndex.Texture60Percent;
        if (d == StringTable2.Lookup(-2076703811)) return ZenbeMex.TextureIndex.Texture60Percent;
        if (d == StringTable2.Lookup(-2076700956)) return ZenbeMex.TextureIndex.Texture62Pt5Percent;
        if (d == StringTable2.Lookup(-2076703832)) return ZenbeMex.TextureIndex.Texture62Pt5Percent;
        if (d == StringTable2.Lookup(-2076704496)) return ZenbeMex.TextureIndex.Texture65Percent;
        if (d == StringTable2.Lookup(-2076703781)) return ZenbeMex.TextureIndex.Texture65Percent;
        if (d == StringTable2.Lookup(-2076802704)) return ZenbeMex.TextureIndex.Texture70Percent;
        if (d == StringTable2.Lookup(-2076703786)) return ZenbeMex.TextureIndex.Texture70Percent;
        if (d == StringTable2.Lookup(-2076802708)) return ZenbeMex.TextureIndex.Texture75Percent;
        if (d == StringTable2.Lookup(-2076703807)) return ZenbeMex.TextureIndex.Texture75Percent;
        if (d == StringTable2.Lookup(-2076802664)) return ZenbeMex.TextureIndex.Texture80Percent;
        if (d == StringTable2.Lookup(-2076703748)) return ZenbeMex.TextureIndex.Texture80Percent;
        if (d == StringTable2.Lookup(-2076704500)) return ZenbeMex.TextureIndex.Texture85Percent;
        if (d == StringTable2.Lookup(-2076703761)) return ZenbeMex.TextureIndex.Texture85Percent;
        if (d == StringTable2.Lookup(-2076704456)) return ZenbeMex.TextureIndex.Texture87Pt5Percent;
        if (d == StringTable2.Lookup(-2076704230)) return ZenbeMex.TextureIndex.Texture87Pt5Percent;
        if (d == StringTable2.Lookup(-2076802668)) return ZenbeMex.TextureIndex.Texture90Percent;
        if (d == StringTable2.Lookup(-2076704235)) return ZenbeMex.TextureIndex.Texture90Percent;
        if (d == StringTable2.Lookup(-2076704460)) return ZenbeMex.TextureIndex.Texture95Percent;
        if (d == StringTable2.Lookup(-2076704256)) return ZenbeMex.TextureIndex.Texture95Percent;
        // Falls back to the same value as the first key, so an unknown string and that key cannot
        // be told apart afterwards.
        return ZenbeMex.TextureIndex.TextureNone;
    }
    /// <summary>
    /// e picks which of a texture's two accepted strings is written: true gives the first one
    /// ParseTextureIndex tests, false gives the second. None, Nil and Solid ignore e.
    /// </summary>
    internal static string FormatTextureIndex(ZenbeMex.TextureIndex d, bool e){
        switch (d){
            case ZenbeMex.TextureIndex.TextureNone:
                return StringTable2.Lookup(-2076790354);
            case ZenbeMex.TextureIndex.TextureNil:
                return StringTable2.Lookup(-2077015001);
            case ZenbeMex.TextureIndex.TextureSolid:
                return StringTable2.Lookup(-2076799836);
            case ZenbeMex.TextureIndex.TextureDarkHorizontal:
                return !e ? StringTable2.Lookup(-2076704412) : StringTable2.Lookup(-2076704480);
            case ZenbeMex.TextureIndex.TextureDarkVertical:
                return !e ? StringTable2.Lookup(-2076704374) : StringTable2.Lookup(-2076704442);
            case ZenbeMex.TextureIndex.TextureDarkDiagonalDown:
                return !e ? StringTable2.Lookup(-2076704298) : StringTable2.Lookup(-2076704338);
            case ZenbeMex.TextureIndex.TextureDarkDiagonalUp:
                return !e ? StringTable2.Lookup(-2076704328) : StringTable2.Lookup(-2076798962);
            case ZenbeMex.TextureIndex.TextureDarkCross:
                return !e ? StringTable2.Lookup(-2076704425) : StringTable2.Lookup(-2076704260);
            case ZenbeMex.TextureIndex.TextureDarkDiagonalCross:
                return !e ? StringTable2.Lookup(-2076704395) : StringTable2.Lookup(-2076802896);
            case ZenbeMex.TextureIndex.TextureHorizontal:
                return !e ? StringTable2.Lookup(-2076704723) : StringTable2.Lookup(-2076704276);
            case ZenbeMex.TextureIndex.TextureVertical:
                return !e ? StringTable2.Lookup(-2076704682) : StringTable2.Lookup(-2076704745);
            case ZenbeMex.TextureIndex.TextureDiagonalDown:
                return !e ? StringTable2.Lookup(-2076704628) : StringTable2.Lookup(-2076704672);
            case ZenbeMex.TextureIndex.TextureDiagonalUp:
                return !e ? StringTable2.Lookup(-2076704641) : StringTable2.Lookup(-2076704710);
            case ZenbeMex.TextureIndex.TextureCross:
                return !e ? StringTable2.Lookup(-2076704571) : StringTable2.Lookup(-2076704595);
            case ZenbeMex.TextureIndex.TextureDiagonalCross:
                return !e ? StringTable2.Lookup(-2076704529) : StringTable2.Lookup(-2076704559);
            case ZenbeMex.TextureIndex.Texture5Percent:
                return !e ? StringTable2.Lookup(-2076701008) : StringTable2.Lookup(-2076802793);
            case ZenbeMex.TextureIndex.Texture10Percent:
                return !e ? StringTable2.Lookup(-2076703983) : StringTable2.Lookup(-2076802804);
            case ZenbeMex.TextureIndex.Texture12Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703988) : StringTable2.Lookup(-2076701012);
            case ZenbeMex.TextureIndex.Texture15Percent:
                return !e ? StringTable2.Lookup(-2076703937) : StringTable2.Lookup(-2076700968);
            case ZenbeMex.TextureIndex.Texture20Percent:
                return !e ? StringTable2.Lookup(-2076703958) : StringTable2.Lookup(-2076802760);
            case ZenbeMex.TextureIndex.Texture25Percent:
                return !e ? StringTable2.Lookup(-2076703963) : StringTable2.Lookup(-2076802764);
            case ZenbeMex.TextureIndex.Texture30Percent:
                return !e ? StringTable2.Lookup(-2076703920) : StringTable2.Lookup(-2076802784);
            case ZenbeMex.TextureIndex.Texture35Percent:
                return !e ? StringTable2.Lookup(-2076703933) : StringTable2.Lookup(-2076700972);
            case ZenbeMex.TextureIndex.Texture37Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703874) : StringTable2.Lookup(-2076700992);
            case ZenbeMex.TextureIndex.Texture40Percent:
                return !e ? StringTable2.Lookup(-2076703895) : StringTable2.Lookup(-2076802724);
            case ZenbeMex.TextureIndex.Texture45Percent:
                return !e ? StringTable2.Lookup(-2076703900) : StringTable2.Lookup(-2076700932);
            case ZenbeMex.TextureIndex.Texture50Percent:
                return !e ? StringTable2.Lookup(-2076703849) : StringTable2.Lookup(-2076802744);
            case ZenbeMex.TextureIndex.Texture55Percent:
                return !e ? StringTable2.Lookup(-2076703870) : StringTable2.Lookup(-2076700952);
            case ZenbeMex.TextureIndex.Texture60Percent:
                return !e ? StringTable2.Lookup(-2076703811) : StringTable2.Lookup(-2076802748);
            case ZenbeMex.TextureIndex.Texture62Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703832) : StringTable2.Lookup(-2076700956);
            case ZenbeMex.TextureIndex.Texture65Percent:
                return !e ? StringTable2.Lookup(-2076703781) : StringTable2.Lookup(-2076704496);
            case ZenbeMex.TextureIndex.Texture70Percent:
                return !e ? StringTable2.Lookup(-2076703786) : StringTable2.Lookup(-2076802704);
            case ZenbeMex.TextureIndex.Texture75Percent:
                return !e ? StringTable2.Lookup(-2076703807) : StringTable2.Lookup(-2076802708);
            case ZenbeMex.TextureIndex.Texture80Percent:
                return !e ? StringTable2.Lookup(-2076703748) : StringTable2.Lookup(-2076802664);
            case ZenbeMex.TextureIndex.Texture85Percent:
                return !e ? StringTable2.Lookup(-2076703761) : StringTable2.Lookup(-2076704500);
            case ZenbeMex.TextureIndex.Texture87Pt5Percent:
                return !e ? StringTable2.Lookup(-2076704230) : StringTable2.Lookup(-2076704456);
            case ZenbeMex.TextureIndex.Texture90Percent:
                return !e ? StringTable2.Lookup(-2076704235) : StringTable2.Lookup(-2076802668);
            case ZenbeMex.TextureIndex.Texture95Percent:
                return !e ? StringTable2.Lookup(-2076704256) : StringTable2.Lookup(-2076704460);
            // The half-step shades from here on have no strings of their own and reuse the pair of
            // a nearby whole shade. Texture2Pt5Percent writes the Texture5Percent strings, so
            // parsing its output returns Texture5Percent. Likewise 42.5 writes the 40 strings and
            // 77.5 writes the 80 strings.
            case ZenbeMex.TextureIndex.Texture2Pt5Percent:
                return !e ? StringTable2.Lookup(-2076701008) : StringTable2.Lookup(-2076802793);
            case ZenbeMex.TextureIndex.Texture7Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703983) : StringTable2.Lookup(-2076802804);
            case ZenbeMex.TextureIndex.Texture17Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703958) : StringTable2.Lookup(-2076802760);
            case ZenbeMex.TextureIndex.Texture22Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703963) : StringTable2.Lookup(-2076802764);
            case ZenbeMex.TextureIndex.Texture27Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703920) : StringTable2.Lookup(-2076802784);
            case ZenbeMex.TextureIndex.Texture32Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703933) : StringTable2.Lookup(-2076700972);
            case ZenbeMex.TextureIndex.Texture42Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703895) : StringTable2.Lookup(-2076802724);
            case ZenbeMex.TextureIndex.Texture47Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703900) : StringTable2.Lookup(-2076700932);
            case ZenbeMex.TextureIndex.Texture52Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703849) : StringTable2.Lookup(-2076802744);
            case ZenbeMex.TextureIndex.Texture57Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703870) : StringTable2.Lookup(-2076700952);
            case ZenbeMex.TextureIndex.Texture67Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703781) : StringTable2.Lookup(-2076704496);
            case ZenbeMex.TextureIndex.Texture72Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703786) : StringTable2.Lookup(-2076802704);
            case ZenbeMex.TextureIndex.Texture77Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703748) : StringTable2.Lookup(-2076802664);
            case ZenbeMex.TextureIndex.Texture82Pt5Percent:
                return !e ? StringTable2.Lookup(-2076703761) : StringTable2.Lookup(-2076704500);
            case ZenbeMex.TextureIndex.Texture92Pt5Percent:
                return !e ? StringTable2.Lookup(-2076704235) : StringTable2.Lookup(-2076802668);
            case ZenbeMex.TextureIndex.Texture97Pt5Percent:
                return !e ? StringTable2.Lookup(-2076704256) : StringTable2.Lookup(-2076704460);
            // Any other value writes the TextureNil string, which ParseTextureIndex reads back as
            // TextureNil.
            default:
                return StringTable2.Lookup(-2077015001);
        }
    }
    /// <summary>
    /// Each orientation accepts three strings. One of them is the form FormatTextOrientation writes
    /// in Strict mode, and only that form makes this method call evfu on e before returning. The
    /// other two forms return without touching e, so e is dereferenced only when a strict-form
    /// string arrives. Null or unmatched input yields Horizontal.
    /// </summary>
    internal static ZenbeMex.TextOrientation ParseTextOrientation(string d, ParseState3 e){
        if (d == StringTable2.Lookup(-2076585015)){
            e.evfu();
            return ZenbeMex.TextOrientation.Upward;
        }
        // These are the two non-strict forms of Upward; they return without calling evfu.
        if (d == StringTable2.Lookup(-2076704205) || d == StringTable2.Lookup(-2076433704)){
            return ZenbeMex.TextOrientation.Upward;
        }
        if (d == StringTable2.Lookup(-2076299730)){
            e.evfu();
            return ZenbeMex.TextOrientation.Horizontal;
        }
        if (d == StringTable2.Lookup(-2076704216) || d == StringTable2.Lookup(-2076431165)){
            return ZenbeMex.TextOrientation.Horizontal;
        }
        if (d == StringTable2.Lookup(-2076704138)){
            e.evfu();
            return ZenbeMex.TextOrientation.HorizontalRotatedFarEast;
        }
        if (d == StringTable2.Lookup(-2076704174) || d == StringTable2.Lookup(-2076292197)){
            return ZenbeMex.TextOrientation.HorizontalRotatedFarEast;
        }
        if (d == StringTable2.Lookup(-2076704148)){
            e.evfu();
            return ZenbeMex.TextOrientation.VerticalFarEast;
        }
        if (d == StringTable2.Lookup(-2076704178) || d == StringTable2.Lookup(-2076292203)){
            return ZenbeMex.TextOrientation.VerticalFarEast;
        }
        if (d == StringTable2.Lookup(-2076585006)){
            e.evfu();
            return ZenbeMex.TextOrientation.Downward;
        }
        if (d == StringTable2.Lookup(-2076704219) || d == StringTable2.Lookup(-2076431105)){
            return ZenbeMex.TextOrientation.Downward;
        }
        // For VerticalRotatedFarEast, the strict key -2076704102 is tested after the two other
        // forms, the reverse of the other groups. evfu runs only when neither of those matched.
        if (d == StringTable2.Lookup(-2076704134) || d == StringTable2.Lookup(-2076292217)){
            return ZenbeMex.TextOrientation.VerticalRotatedFarEast;
        }
        if (d == StringTable2.Lookup(-2076704102)){
            e.evfu();
            return ZenbeMex.TextOrientation.VerticalRotatedFarEast;
        }
        return ZenbeMex.TextOrientation.Horizontal;
    }
    /// <summary>
    /// Picks one of three strings per orientation. When e is false, the third form is written. When
    /// e is true, the strict form is written if x is CompatMode.Strict, and the second form
    /// otherwise. For example, Downward with e true and x Strict writes key -2076585006, which
    /// ParseTextOrientation maps back to Downward while calling evfu. Undefined values give
    /// string.Empty.
    /// </summary>
    internal static string FormatTextOrientation(ZenbeMex.TextOrientation d, bool e, CompatMode x){
        bool y = e && x == CompatMode.Strict;
        switch (d){
            case ZenbeMex.TextOrientation.Upward:
                return e ? (y ? StringTable2.Lookup(-2076585015) : StringTable2.Lookup(-2076704205)) : StringTable2.Lookup(-2076433704);
            case ZenbeMex.TextOrientation.Horizontal:
                return e ? (y ? StringTable2.Lookup(-2076299730) : StringTable2.Lookup(-2076704216)) : StringTable2.Lookup(-2076431165);
            case ZenbeMex.TextOrientation.HorizontalRotatedFarEast:
                return e ? (y ? StringTable2.Lookup(-2076704138) : StringTable2.Lookup(-2076704174)) : StringTable2.Lookup(-2076292197);
            case ZenbeMex.TextOrientation.VerticalFarEast:
                return e ? (y ? StringTable2.Lookup(-2076704148) : StringTable2.Lookup(-2076704178)) : StringTable2.Lookup(-2076292203);
            case ZenbeMex.TextOrientation.Downward:
                return e ? (y ? StringTable2.Lookup(-2076585006) : StringTable2.Lookup(-2076704219)) : StringTable2.Lookup(-2076431105);
            case ZenbeMex.TextOrientation.VerticalRotatedFarEast:
                return e ? (y ? StringTable2.Lookup(-2076704102) : StringTable2.Lookup(-2076704134)) : StringTable2.Lookup(-2076292217);
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Maps 0 to 4 one to one. Any other integer, negative or above 4, becomes Simple.
    /// </summary>
    internal static ListKind2 MapIntToListKind(int d){
        switch (d){
            case 0:
                return ListKind2.None;
            case 1:
                return ListKind2.Simple;
            case 2:
                return ListKind2.Numbered;
            case 3:
                return ListKind2.Bulleted;
            case 4:
                return ListKind2.Outline;
            default:
                return ListKind2.Simple;
        }
    }
    /// <summary>
    /// Inverts MapIntToListKind for None, Numbered, Bulleted and Outline; Simple and any other
    /// value fall to the default 1. For example, MapIntToListKind(7) gives Simple, and mapping that
    /// back yields 1, not 7.
    /// </summary>
    internal static int MapListKindToInt(ListKind2 d){
        switch (d){
            case ListKind2.None:
                return 0;
            case ListKind2.Numbered:
                return 2;
            case ListKind2.Bulleted:
                return 3;
            case ListKind2.Outline:
                return 4;
            default:
                return 1;
        }
    }
    /// <summary>
    /// These are name-to-code tables, filled only in the static constructor and read by the
    /// matching Parse and Format methods. readonly fixes the references, not the table contents.
    /// </summary>
    private static readonly NameCodeTable fontPitchTable;
    private static readonly NameCodeTable relativeVerticalSizeTable;
    private static readonly NameCodeTable relativeHorizontalSizeTable;
    private static readonly NameCodeTable relativeVerticalPositionTable;
    private static readonly NameCodeTable relativeHorizontalPositionTable;
    private static readonly NameCodeTable horizontalAlignmentTable;
    private static readonly NameCodeTable verticalAlignmentTable;
    /// <summary>
    /// Maps style names to StyleIdentifier codes; its Format counterpart takes the caller's default
    /// instead of string.Empty.
    /// </summary>
    private static readonly NameCodeTable styleIdentifierTable;
    /// <summary>
    /// Holds pairs of style name strings, read by LocalizeStyleName and ResolveStyleAlias through
    /// its two query methods.
    /// </summary>
    private static readonly BidirectionalLookup<string> styleNameAliases;
    private static readonly NameCodeTable numberingKindTable;
}
