/*
 * Builds eight lookup maps once, when the type is first initialized, from one static table whose
 * rows each hold a name followed by four integer codes. For each of the four columns, BuildColumn
 * maps every name to its code passed through CodeConverter.afdt, keeping -1 unchanged as the mark
 * for "no code". Invert then turns each of those maps into a code-to-name map and drops the -1
 * entry. The static constructor fixes the order of these steps: the table first, then the four
 * name-to-code maps, then their inverses, which read those maps through the getters. The getters
 * hand callers the shared dictionary instances themselves.
 */
using System.Collections.Generic;

internal sealed class CodeTables
{
    static CodeTables()
    {
        // The table must exist before any BuildColumn call, because BuildColumn reads it. If this
        // line came later, the column builds would index a null array and the type would fail to
        // initialize.
        table = CreateTable();
        // Each BuildColumn call reads one of the four integer slots of every row. Column one reads
        // row offset 1, and column four reads offset 4.
        columnOneCodes = BuildColumn(1);
        columnTwoCodes = BuildColumn(2);
        columnThreeCodes = BuildColumn(3);
        columnFourCodes = BuildColumn(4);
        // The inverses are built only after all four code maps exist, because Invert reads them
        // through the getters. Run earlier, a getter would return null and Invert would throw on
        // d.Count.
        columnOneNames = Invert(GetColumnOneCodes());
        columnTwoNames = Invert(GetColumnTwoCodes());
        columnThreeNames = Invert(GetColumnThreeCodes());
        columnFourNames = Invert(GetColumnFourCodes());
    }

    /// <summary>
    /// Returns the shared code-to-name map for column one, the same instance on every call, so a
    /// change made by one caller is seen by all. It holds no -1 key, and a code shared by several
    /// names maps to only one of them.
    /// </summary>
    internal static Dictionary<int, string> GetColumnOneNames()
    {
        return columnOneNames;
    }

    /// <summary>
    /// Returns the shared name-to-code map for column one. A name with no code in this column maps
    /// to -1 instead of being absent.
    /// </summary>
    internal static Dictionary<string, int> GetColumnOneCodes()
    {
        return columnOneCodes;
    }

    /// <summary>
    /// Column-two counterpart of GetColumnOneNames, with the same sharing and -1 rules.
    /// </summary>
    internal static Dictionary<int, string> GetColumnTwoNames()
    {
        return columnTwoNames;
    }

    /// <summary>
    /// Column-two counterpart of GetColumnOneCodes. Names without a column-two code map to -1.
    /// </summary>
    internal static Dictionary<string, int> GetColumnTwoCodes()
    {
        return columnTwoCodes;
    }

    /// <summary>
    /// Column-three counterpart of GetColumnOneNames, with the same sharing and -1 rules.
    /// </summary>
    internal static Dictionary<int, string> GetColumnThreeNames()
    {
        return columnThreeNames;
    }

    /// <summary>
    /// Column-three counterpart of GetColumnOneCodes. Names without a column-three code map to -1.
    /// </summary>
    internal static Dictionary<string, int> GetColumnThreeCodes()
    {
        return columnThreeCodes;
    }

    /// <summary>
    /// Column-four counterpart of GetColumnOneNames, with the same sharing and -1 rules.
    /// </summary>
    internal static Dictionary<int, string> GetColumnFourNames()
    {
        return columnFourNames;
    }

    /// <summary>
    /// Column-four counterpart of GetColumnOneCodes. Names without a column-four code map to -1.
    /// </summary>
    internal static Dictionary<string, int> GetColumnFourCodes()
    {
        return columnFourCodes;
    }

    /// <summary>
    /// Builds a code-to-name map from a name-to-code map. A code is added only when it is not
    /// already a key, so the first name enumerated for a code wins and later duplicates are skipped
    /// instead of making Add throw. Example: if several names map to -1, only the first is added,
    /// and the Remove below then discards even that one.
    /// </summary>
    private static Dictionary<int, string> Invert(Dictionary<string, int> d)
    {
        // Sized to d.Count, which is the most entries the result can hold; skipped duplicates only
        // make it smaller.
        Dictionary<int, string> result = new Dictionary<int, string>(d.Count);
        foreach (KeyValuePair<string, int> pair in d)
        {
            if (!result.ContainsKey(pair.Value))
                result.Add(pair.Value, pair.Key);
        }

        // Removes the -1 marker so that names with no code in this column cannot be found by code.
        // Remove does nothing when no -1 key was added.
        result.Remove(-1);
        return result;
    }

    /// <summary>
    /// Builds the name-to-code map for column d, which must be 1 to 4. The table is laid out in
    /// rows of five slots: slot 0 is the name and slots 1 to 4 hold the four column codes. Example:
    /// for the row ending 341, 256, 306, 306, d = 2 reads 256 and stores afdt(256) under that row's
    /// name.
    /// </summary>
    private static Dictionary<string, int> BuildColumn(int d)
    {
        int index;
        // Divides by the row width. Every row has exactly five slots, so this count is exact and
        // no trailing slots are skipped.
        int rowCount = table.Length / 5;
        // The capacity is twice the row count, above the most entries the loop can add, so the map
        // never resizes while it fills.
        Dictionary<string, int> result = new Dictionary<string, int>(rowCount * 2);
        for (index = 0; index != rowCount; index++)
        {
            int rawCode;
            // Slot 0 of each row is the name. If the table layout shifted so that an int landed
            // here, this cast would throw.
            string name = (string)table[index * 5];
            // Unboxes the int in slot d. With d = 0 or d = 5 the slot holds a string name, and the
            // cast throws InvalidCastException.
            rawCode = (int)table[index * 5 + d];
            // -1 is kept as it is so the no-code marker survives for Invert to remove. Every other
            // value goes through CodeConverter.afdt.
            int code = rawCode == -1 ? -1 : CodeConverter.afdt(rawCode);
            // Add throws ArgumentException if two rows produce the same name. Because this runs
            // inside the static constructor, that would leave the whole type unusable.
            result.Add(name, code);
        }

        return result;
    }

    /// <summary>
    /// Returns the flattened table. Each row is one name fetched from StringTable2.Lookup followed
    /// by four ints for columns one to four, and -1 means the name has no code in that column. Many
    /// rows carry the same number in all four columns, while others differ per column or leave some
    /// columns at -1. Row order can matter to Invert, which keeps the first name it enumerates for
    /// a code.
    /// </summary>
    private static object[] CreateTable()
    {
        // Entries are boxed as object so that names and ints can share one array. BuildColumn
        // casts them back according to slot position.
        return new object[]
        {
            StringTable2.Lookup(-2076887882), 101, 101, 101, 101,
            StringTable2.Lookup(-2076890328), 341, 256, 306, 306,
            StringTable2.Lookup(-2076889828), -1, 347, 301, 301,
            StringTable2.Lookup(-2076889841), -1, 345, 302, 302,
            StringTable2.Lookup(-2076889795), -1, 200, 304, 304,
            StringTable2.Lookup(-2076889811), -1, 313, 300, 300,
            StringTable2.Lookup(-2076889768), -1, 201, 305, 305,
            StringTable2.Lookup(-2076889772), -1, 314, 303, 303,
            StringTable2.Lookup(-2076887890), 102, 102, 102, 102,
            StringTable2.Lookup(-2076887898), 103, 103, 103, 103,
            StringTable2.Lookup(-2076889785), -1, 202, 307, 307,
            StringTable2.Lookup(-2076897081), 104, 104, 104, 104,
            StringTable2.Lookup(-2076887842), 105, 105, 105, 105,
            StringTable2.Lookup(-2076889744), -1, 203, 311, 311,
            StringTable2.Lookup(-2076889757), -1, 346, 312, 312,
            StringTable2.Lookup(-2076889711), -1, 350, 313, 313,
            StringTable2.Lookup(-2076889727), -1, 351, 310, 310,
            StringTable2.Lookup(-2076890601), -1, -1, 320, 320,
            StringTable2.Lookup(-2077024327), -1, -1, 200, 240,
            StringTable2.Lookup(-2076887850), 106, 106, 106, 106,
            StringTable2.Lookup(-2076887858), 107, 107, 107, 107,
            StringTable2.Lookup(-2076887866), 110, 110, 110, 110,
            StringTable2.Lookup(-2076887810), 111, 111, 111, 111,
            StringTable2.Lookup(-2076889668), -1, 352, 315, 315,
            StringTable2.Lookup(-2076889681), -1, 353, 316, 316,
            StringTable2.Lookup(-2076889635), -1, 354, 317, 317,
            StringTable2.Lookup(-2076889651), -1, 355, 314, 314,
            StringTable2.Lookup(-2076887818), 112, 112, 112, 112,
            StringTable2.Lookup(-2076887826), 113, 113, 113, 113,
            StringTable2.Lookup(-2076887834), 114, 114, 114, 114,
            StringTable2.Lookup(-2076890283), 350, -1, -1, 225,
            StringTable2.Lookup(-2076887266), 115, 115, 115, 115,
            StringTable2.Lookup(-2076887274), 116, 116, 116, 116,
            StringTable2.Lookup(-2076889608), -1, 204, 321, 321,
            StringTable2.Lookup(-2076887282), 117, 117, 117, 117,
            StringTable2.Lookup(-2076890253), 352, 316, 214, 226,
            StringTable2.Lookup(-2076889621), -1, 356, 323, 323,
            StringTable2.Lookup(-2076889626), -1, 357, 324, 324,
            StringTable2.Lookup(-2076890092), -1, 205, 326, 326,
            StringTable2.Lookup(-2076890108), -1, 361, 322, 322,
            StringTable2.Lookup(-2076890304), 351, 257, 330, 330,
            StringTable2.Lookup(-2076890057), -1, 315, 325, 325,
            StringTable2.Lookup(-2076887290), 120, 120, 120, 120,
            StringTable2.Lookup(-2076887234), 121, 121, 121, 121,
            StringTable2.Lookup(-2076896392), 122, 122, 122, 122,
            StringTable2.Lookup(-2076887242), 123, 123, 123, 123,
            StringTable2.Lookup(-2076890078), -1, -1, 212, 227,
            StringTable2.Lookup(-2076887250), 124, 124, 124, 124,
            StringTable2.Lookup(-2076890577), -1, -1, 336, 336,
            StringTable2.Lookup(-2076887258), 125, 125, 125, 125,
            StringTable2.Lookup(-2076890019), -1, 362, 332, 332,
            StringTable2.Lookup(-2076890040), -1, 363, 333, 333,
            StringTable2.Lookup(-2076889986), -1, 206, 334, 334,
            StringTable2.Lookup(-2076890002), -1, 364, 331, 331,
            StringTable2.Lookup(-2076887202), 126, 126, 126, 126,
            StringTable2.Lookup(-2076887210), 127, 127, 127, 127,
            StringTable2.Lookup(-2076896503), 130, 130, 130, 130,
            StringTable2.Lookup(-2076887218), 131, 131, 131, 131,
            StringTable2.Lookup(-2076889959), -1, -1, 335, 335,
            StringTable2.Lookup(-2076889964), -1, 331, 237, 230,
            StringTable2.Lookup(-2076887226), 132, 132, 132, 132,
            StringTable2.Lookup(-2076889980), -1, -1, 216, 231,
            StringTable2.Lookup(-2076887082), 141, 141, 141, 141,
            StringTable2.Lookup(-2076889929), -1, 207, 341, 341,
            StringTable2.Lookup(-2076889950), -1, 211, 342, 342,
            StringTable2.Lookup(-2076890981), 302, 253, 264, 264,
            StringTable2.Lookup(-2076889904), -1, 212, 344, 344,
            StringTable2.Lookup(-2076890209), 361, 276, 346, 346,
            StringTable2.Lookup(-2076889920), -1, 210, 340, 340,
            StringTable2.Lookup(-2076887741), 46, 46, 46, 46,
            StringTable2.Lookup(-2076889869), -1, 214, 345, 345,
            StringTable2.Lookup(-2076887167), 136, 136, 136, 136,
            StringTable2.Lookup(-2076887365), 176, 176, 176, 176,
            StringTable2.Lookup(-2076887679), 52, 52, 52, 52,
            StringTable2.Lookup(-2076887873), 100, 100, 100, 100,
            StringTable2.Lookup(-2076889873), -1, 213, 343, 343,
            StringTable2.Lookup(-2076873746), 142, 142, 142, 142,
            StringTable2.Lookup(-2076887188), 134, 134, 134, 134,
            StringTable2.Lookup(-2076887394), 174, 174, 174, 174,
            StringTable2.Lookup(-2076887442), 173, 173, 173, 173,
            StringTable2.Lookup(-2076887404), 175, 175, 175, 175,
            StringTable2.Lookup(-2076887170), 133, 133, 133, 133,
            StringTable2.Lookup(-2076887140), 135, 135, 135, 135,
            StringTable2.Lookup(-2076890963), 306, 371, -1, 30,
            StringTable2.Lookup(-2076890555), -1, -1, 246, 246,
            StringTable2.Lookup(-2076890631), 267, 245, 225, 200,
            StringTable2.Lookup(-2076896413), 143, 143, 143, 143,
            StringTable2.Lookup(-2076890367), 317, 377, -1, 31,
            StringTable2.Lookup(-2076889318), -1, 215, 347, 347,
            StringTable2.Lookup(-2076890889), 313, 374, 270, 270,
            StringTable2.Lookup(-2076887335), 242, 242, 242, 242,
            StringTable2.Lookup(-2076890985), 303, 366, 210, 32,
            StringTable2.Lookup(-2076887985), 72, 72, 72, 72,
            StringTable2.Lookup(-2076887633), 54, 54, 54, 54,
            StringTable2.Lookup(-2076890388), -1, 251, 251, 251,
            StringTable2.Lookup(-2076890869), 250, 333, 244, 244,
            StringTable2.Lookup(-2076887090), 144, 144, 144, 144,
            StringTable2.Lookup(-2076890693), 262, 240, 206, 201,
            StringTable2.Lookup(-2076890698), 263, 340, 207, 202,
            StringTable2.Lookup(-2076890507), -1, 241, 260, 260,
            StringTable2.Lookup(-2076890935), 310, 254, 250, 250,
            StringTable2.Lookup(-2076890550), -1, 326, 367, 367,
            StringTable2.Lookup(-2076887770), 44, 44, 44, 44,
            StringTable2.Lookup(-2076890919), 307, 372, -1, 33,
            StringTable2.Lookup(-2076890218), 365, 365, -1, 232,
            StringTable2.Lookup(-2076887098), 145, 145, 145, 145,
            StringTable2.Lookup(-2076889333), -1, 216, 351, 351,
            StringTable2.Lookup(-2076889338), -1, 220, 352, 352,
            StringTable2.Lookup(-2076889292), -1, 221, 353, 353,
            StringTable2.Lookup(-2076889308), -1, 217, 350, 350,
            StringTable2.Lookup(-2076888026), 70, 70, 70, 70,
            StringTable2.Lookup(-2076891045), 274, 311, 205, 203,
            StringTable2.Lookup(-2076890307), 320, 321, 227, 204,
            StringTable2.Lookup(-2076890744), 261, 320, 226, 205,
            StringTable2.Lookup(-2076887968), 75, 75, 75, 75,
            StringTable2.Lookup(-2076890415), -1, -1, 360, 360,
            StringTable2.Lookup(-2076887797), 41, 41, 41, 41,
            StringTable2.Lookup(-2076887382), 241, 301, 241, 241,
            StringTable2.Lookup(-2076887042), 146, 146, 146, 146,
            StringTable2.Lookup(-2076890726), 256, 336, -1, 223,
            StringTable2.Lookup(-2076888057), 65, 65, 65, 65,
            StringTable2.Lookup(-2076890735), 257, 337, -1, 224,
            StringTable2.Lookup(-2076887314), 246, 304, 203, 206,
            StringTable2.Lookup(-2076888054), 64, 64, 64, 64,
            StringTable2.Lookup(-2076887353), 244, 332, -1, 207,
            StringTable2.Lookup(-2076847122), 147, 147, 147, 147,
            StringTable2.Lookup(-2076890204), 373, 247, 337, 337,
            StringTable2.Lookup(-2077024330), 301, 140, 140, 140,
            StringTable2.Lookup(-2076887908), 76, 76, 76, 76,
            StringTable2.Lookup(-2076890785), 253, 307, 253, 253,
            StringTable2.Lookup(-2076891088), 273, 310, 273, 273,
            StringTable2.Lookup(-2076890813), 254, 334, 213, 210,
            StringTable2.Lookup(-2076890761), 255, 335, 233, 211,
            StringTable2.Lookup(-2076887050), 150, 150, 150, 150,
            StringTable2.Lookup(-2076890911), 315, 375, -1, 34,
            StringTable2.Lookup(-2076887589), 55, 55, 55, 55,
            StringTable2.Lookup(-2076873754), 151, 151, 151, 151,
            StringTable2.Lookup(-2076889257), -1, 222, 355, 355,
            StringTable2.Lookup(-2076889278), -1, 224, 356, 356,
            StringTable2.Lookup(-2076889232), -1, 225, 357, 357,
            StringTable2.Lookup(-2076889248), -1, 223, 354, 354,
            StringTable2.Lookup(-2076887058), 152, 152, 152, 152,
            StringTable2.Lookup(-2076887066), 153, 153, 153, 153,
            StringTable2.Lookup(-2076887522), 154, 154, 154, 154,
            StringTable2.Lookup(-2076887957), 74, 74, 74, 74,
            StringTable2.Lookup(-2076890119), -1, 302, 254, 254,
            StringTable2.Lookup(-2076890233), 370, -1, -1, 233,
            StringTable2.Lookup(-2076887530), 155, 155, 155, 155,
            StringTable2.Lookup(-2076890958), 305, 370, 257, 257,
            StringTable2.Lookup(-2076890459), -1, -1, -1, 212,
            StringTable2.Lookup(-2076890136), -1, 265, 265, 265,
            StringTable2.Lookup(-2076890417), -1, -1, 327, 327,
            StringTable2.Lookup(-2076887538), 156, 156, 156, 156,
            StringTable2.Lookup(-2076887982), 71, 71, 71, 71,
            StringTable2.Lookup(-2076889197), -1, 226, 361, 361,
            StringTable2.Lookup(-2076887753), 43, 43, 43, 43,
            StringTable2.Lookup(-2076887546), 157, 157, 157, 157,
            StringTable2.Lookup(-2076889202), -1, 227, 363, 363,
            StringTable2.Lookup(-2076889159), -1, 231, 364, 364,
            StringTable2.Lookup(-2076889169), -1, 232, 366, 366,
            StringTable2.Lookup(-2076890195), 372, 317, 234, 234,
            StringTable2.Lookup(-2076890346), 316, 376, -1, 35,
            StringTable2.Lookup(-2076889121), -1, 230, 362, 362,
            StringTable2.Lookup(-2076887574), 61, 61, 61, 61,
            StringTable2.Lookup(-2076890611), -1, -1, 275, 275,
            StringTable2.Lookup(-2076890533), -1, -1, 274, 274,
            StringTable2.Lookup(-2076890165), -1, -1, 271, 271,
            StringTable2.Lookup(-2076890329), 343, 273, 252, 252,
            StringTable2.Lookup(-2076890262), 353, 274, 272, 272,
            StringTable2.Lookup(-2076890190), 371, 277, 370, 370,
            StringTable2.Lookup(-2076889142), -1, 233, 365, 365,
            StringTable2.Lookup(-2076887490), 160, 160, 160, 160,
            StringTable2.Lookup(-2076890679), 266, 246, 266, 266,
            StringTable2.Lookup(-2076887710), 50, 50, 50, 50,
            StringTable2.Lookup(-2076887662), 51, 51, 51, 51,
            StringTable2.Lookup(-2076887727), 45, 45, 45, 45,
            StringTable2.Lookup(-2076887594), 56, 56, 56, 56,
            StringTable2.Lookup(-2076890714), 264, 341, 267, 267,
            StringTable2.Lookup(-2076891052), 275, 344, 211, 213,
            StringTable2.Lookup(-2076887630), 53, 53, 53, 53,
            StringTable2.Lookup(-2076890561), -1, 261, 261, 261,
            StringTable2.Lookup(-2076887498), 161, 161, 161, 161,
            StringTable2.Lookup(-2076887922), 77, 77, 77, 77,
            StringTable2.Lookup(-2076891014), 277, 300, 277, 277,
            StringTable2.Lookup(-2076887802), 42, 42, 42, 42,
            StringTable2.Lookup(-2076891105), 271, 343, 204, 214,
            StringTable2.Lookup(-2076890838), 252, 322, 223, 215,
            StringTable2.Lookup(-2076891124), 272, 323, 224, 216,
            StringTable2.Lookup(-2076887130), 140, 324, 221, 217,
            StringTable2.Lookup(-2076887693), 47, 325, 222, 220,
            StringTable2.Lookup(-2076890636), 270, 342, 202, 221,
            StringTable2.Lookup(-2076890876), 251, 47, 47, 47,
            StringTable2.Lookup(-2076887506), 162, 162, 162, 162,
            StringTable2.Lookup(-2076890442), -1, 250, 256, 256,
            StringTable2.Lookup(-2076890886), 312, 373, -1, 36,
            StringTable2.Lookup(-2076887514), 163, 163, 163, 163,
            StringTable2.Lookup(-2076889147), -1, -1, 232, 235,
            StringTable2.Lookup(-2076890855), 247, 244, 247, 247,
            StringTable2.Lookup(-2076887941), 73, 73, 73, 73,
            StringTable2.Lookup(-2076888022), 67, 67, 67, 67,
            StringTable2.Lookup(-2076888004), 66, 66, 66, 66,
            StringTable2.Lookup(-2076887615), 57, 57, 57, 57,
            StringTable2.Lookup(-2076887777), 40, 40, 40, 40,
            StringTable2.Lookup(-2076887338), 243, 243, 243, 243,
            StringTable2.Lookup(-2076887458), 164, 164, 164, 164,
            StringTable2.Lookup(-2076890528), -1, -1, 376, 376,
            StringTable2.Lookup(-2076888034), 63, 63, 63, 63,
            StringTable2.Lookup(-2076890468), -1, -1, 276, 276,
            StringTable2.Lookup(-2076890376), -1, -1, 263, 263,
            StringTable2.Lookup(-2076891002), 304, 367, 230, 37,
            StringTable2.Lookup(-2076890137), -1, 252, 231, 222,
            StringTable2.Lookup(-2076887584), 62, 62, 62, 62,
            StringTable2.Lookup(-2076890496), -1, -1, 262, 262,
            StringTable2.Lookup(-2076887466), 165, 165, 165, 165,
            StringTable2.Lookup(-2076889104), -1, 234, 372, 372,
            StringTable2.Lookup(-2076889117), -1, 236, 373, 373,
            StringTable2.Lookup(-2076889583), -1, 237, 374, 374,
            StringTable2.Lookup(-2076889599), -1, 235, 371, 371,
            StringTable2.Lookup(-2076887113), 137, 137, 137, 137,
            StringTable2.Lookup(-2076887474), 166, 166, 166, 166,
            StringTable2.Lookup(-2076887482), 167, 167, 167, 167,
            StringTable2.Lookup(-2076896511), 170, 170, 170, 170,
            StringTable2.Lookup(-2076887426), 171, 171, 171, 171,
            StringTable2.Lookup(-2076889540), -1, -1, 375, 375,
            StringTable2.Lookup(-2076889553), -1, 330, 377, 377,
            StringTable2.Lookup(-2076887312), 245, 264, 245, 245,
            StringTable2.Lookup(-2076887434), 172, 172, 172, 172,
            StringTable2.Lookup(-2076889505), -1, -1, 236, 236,
            StringTable2.Lookup(-2076887555), 60, 60, 60, 60
        };
    }

    /// <summary>
    /// Flattened rows of five slots. Within this class it is read only by BuildColumn during static
    /// construction.
    /// </summary>
    private static readonly object[] table;
    /// <summary>
    /// Code-to-name inverse of columnOneCodes, holding no -1 key.
    /// </summary>
    private static readonly Dictionary<int, string> columnOneNames;
    /// <summary>
    /// Name-to-code map for column one, with -1 for names that have no code there.
    /// </summary>
    private static readonly Dictionary<string, int> columnOneCodes;
    /// <summary>
    /// Code-to-name inverse of columnTwoCodes, holding no -1 key.
    /// </summary>
    private static readonly Dictionary<int, string> columnTwoNames;
    /// <summary>
    /// Name-to-code map for column two, with -1 for missing codes.
    /// </summary>
    private static readonly Dictionary<string, int> columnTwoCodes;
    /// <summary>
    /// Code-to-name inverse of columnThreeCodes, holding no -1 key.
    /// </summary>
    private static readonly Dictionary<int, string> columnThreeNames;
    /// <summary>
    /// Name-to-code map for column three, with -1 for missing codes.
    /// </summary>
    private static readonly Dictionary<string, int> columnThreeCodes;
    /// <summary>
    /// Code-to-name inverse of columnFourCodes, holding no -1 key.
    /// </summary>
    private static readonly Dictionary<int, string> columnFourNames;
    /// <summary>
    /// Name-to-code map for column four, with -1 for missing codes.
    /// </summary>
    private static readonly Dictionary<string, int> columnFourCodes;
}
