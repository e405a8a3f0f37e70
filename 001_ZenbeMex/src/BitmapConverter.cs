/*
 * Translates a MessageData value into a CharCode through a fixed lookup table. Codes that are not
 * in the table come back as the zero value of CharCode.
 */
using System.Collections.Generic;

internal static class BitmapConverter
{
    /// <summary>
    /// The keys are distinct, but the values are not: keys 36 and 52 both map to 49. So the table
    /// cannot be inverted to recover a MessageData from a CharCode.
    /// </summary>
    private static readonly Dictionary<int, int> CodeMap = new Dictionary<int, int>
    {
        { 0, 83 }, { 58, 5 }, { 11, 84 }, { 42, 129 }, { 51, 53 }, { 33, 122 }, { 30, 123 }, { 8, 85 },
        { 43, 126 }, { 59, 3 }, { 2, 86 }, { 117, 55 }, { 125, 46 }, { 14, 87 }, { 119, 59 }, { 36, 49 },
        { 52, 49 }, { 53, 50 }, { 3, 88 }, { 122, 10 }, { 120, 11 }, { 99, 12 }, { 118, 13 }, { 96, 14 },
        { 97, 15 }, { 98, 16 }, { 100, 17 }, { 101, 18 }, { 109, 19 }, { 103, 20 }, { 111, 21 }, { 105, 22 },
        { 107, 23 }, { 113, 24 }, { 5, 89 }, { 4, 90 }, { 115, 58 }, { 34, 91 }, { 114, 54 }, { 38, 92 },
        { 40, 93 }, { 82, 67 }, { 83, 68 }, { 84, 69 }, { 85, 70 }, { 86, 71 }, { 87, 72 }, { 88, 73 },
        { 89, 74 }, { 91, 75 }, { 92, 76 }, { 69, 80 }, { 65, 81 }, { 75, 77 }, { 76, 82 }, { 67, 78 },
        { 78, 79 }, { 37, 94 }, { 123, 47 }, { 46, 95 }, { 110, 9 }, { 27, 120 }, { 45, 96 }, { 29, 109 },
        { 18, 110 }, { 19, 111 }, { 20, 112 }, { 21, 113 }, { 23, 114 }, { 22, 115 }, { 26, 116 }, { 28, 117 },
        { 25, 118 }, { 31, 97 }, { 35, 98 }, { 121, 57 }, { 116, 56 }, { 47, 127 }, { 24, 121 }, { 12, 99 },
        { 39, 125 }, { 15, 100 }, { 124, 48 }, { 1, 101 }, { 41, 124 }, { 56, 1 }, { 44, 128 }, { 49, 51 },
        { 17, 102 }, { 48, 52 }, { 50, 119 }, { 32, 103 }, { 126, 45 }, { 9, 104 }, { 13, 105 }, { 55, 7 },
        { 7, 106 }, { 16, 107 }, { 6, 108 },
    };

    public static CharCode TranslateCode(MessageData d)
    {
        int code;
        // The enum is looked up by its underlying integer. Any value without an entry, including
        // one outside the enum's named members, falls through to the default below.
        if (CodeMap.TryGetValue((int)d, out code))
        {
            return (CharCode)code;
        }
        // default(CharCode) is the enum's zero value. Callers cannot tell an unmapped input from a
        // code that really maps to 0.
        return default(CharCode);
    }
}
