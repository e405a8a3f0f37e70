/// <summary>
/// Holds two constant tables and hands them out through two getters. Both are flat arrays read in
/// groups of three, so group k sits at indices 3k, 3k+1 and 3k+2, and each length is a multiple of
/// three. The class only stores and returns the values and does not interpret them. Each getter
/// returns the static array itself. The readonly fields only fix which array is referenced, and the
/// elements stay writable.
/// </summary>
internal static class LookupTables2
{
    /// <summary>
    /// Holds 765 ints forming 255 triples. The second value rises by exactly one from triple to
    /// triple, from 1 in the first to 255 in the last. So the triple with second value v starts at
    /// index 3 × (v − 1): for v = 4 that is index 9, which holds 0x2, 4, 0xFE. The third value is
    /// 0xFE in every triple, and the first value stays between 0 and 0xd. Equal first values are
    /// not always next to each other: 0x7 appears for second values 18 to 24 and again at 56 and
    /// 57. A search by first value therefore cannot stop at the first mismatch.
    /// </summary>
    private static readonly int[] WhiteRunLengthTable =
    {
        0,  1,  0xFE, // 00000000
        0x2, 2, 0xFE, // 00000010
        0x3, 3, 0xFE, // 00000011
        0x2, 4, 0xFE, // 00000010
        0x3, 5, 0xFE, // 00000011
        0x3, 6, 0xFE, // 00000011
        0x4, 7, 0xFE, // 00000100
        0x4, 8, 0xFE, // 00000100
        0x5, 9, 0xFE, // 00000101
        0x5, 10, 0xFE, // 00000101
        0x6, 11, 0xFE, // 00000110
        0x6, 12, 0xFE, // 00000110
        0x6, 13, 0xFE, // 00000110
        0x6, 14, 0xFE, // 00000110
        0x6, 15, 0xFE, // 00000110
        0x6, 16, 0xFE, // 00000110
        0x6, 17, 0xFE, // 00000110
        0x7, 18, 0xFE, // 00000111
        0x7, 19, 0xFE, // 00000111
        0x7, 20, 0xFE, // 00000111
        0x7, 21, 0xFE, // 00000111
        0x7, 22, 0xFE, // 00000111
        0x7, 23, 0xFE, // 00000111
        0x7, 24, 0xFE, // 00000111
        0x8, 25, 0xFE, // 00001000
        0x8, 26, 0xFE, // 00001000
        0x8, 27, 0xFE, // 00001000
        0x8, 28, 0xFE, // 00001000
        0x8, 29, 0xFE, // 00001000
        0x8, 30, 0xFE, // 00001000
        0x8, 31, 0xFE, // 00001000
        0xb, 32, 0xFE, // 00001011
        0xb, 33, 0xFE, // 00001011
        0xb, 34, 0xFE, // 00001011
        0xb, 35, 0xFE, // 00001011
        0xb, 36, 0xFE, // 00001011
        0xb, 37, 0xFE, // 00001011
        0xb, 38, 0xFE, // 00001011
        0xb, 39, 0xFE, // 00001011
        0xb, 40, 0xFE, // 00001011
        0xb, 41, 0xFE, // 00001011
        0xb, 42, 0xFE, // 00001011
        0xb, 43, 0xFE, // 00001011
        0xc, 44, 0xFE, // 00001100
        0xc, 45, 0xFE, // 00001100
        0xc, 46, 0xFE, // 00001100
        0xc, 47, 0xFE, // 00001100
        0xb, 48, 0xFE, // 00001011
        0xb, 49, 0xFE, // 00001011
        0xc, 50, 0xFE, // 00001100
        0xc, 51, 0xFE, // 00001100
        0xc, 52, 0xFE, // 00001100
        0xc, 53, 0xFE, // 00001100
        0xa, 54, 0xFE, // 00001010
        0xa, 55, 0xFE, // 00001010
        0x7, 56, 0xFE, // 00000111
        0x7, 57, 0xFE, // 00000111
        0xc, 58, 0xFE, // 00001100
        0xc, 59, 0xFE, // 00001100
        0xc, 60, 0xFE, // 00001100
        0xc, 61, 0xFE, // 00001100
        0xa, 62, 0xFE, // 00001010
        0xa, 63, 0xFE, // 00001010
        0xa, 64, 0xFE, // 00001010
        0xa, 65, 0xFE, // 00001010
        0xa, 66, 0xFE, // 00001010
        0xa, 67, 0xFE, // 00001010
        0xa, 68, 0xFE, // 00001010
        0xa, 69, 0xFE, // 00001010
        0xb, 70, 0xFE, // 00001011
        0xb, 71, 0xFE, // 00001011
        0xc, 72, 0xFE, // 00001100
        0xc, 73, 0xFE, // 00001100
        0xc, 74, 0xFE, // 00001100
        0xc, 75, 0xFE, // 00001100
        0xc, 76, 0xFE, // 00001100
        0xc, 77, 0xFE, // 00001100
        0xc, 78, 0xFE, // 00001100
        0xc, 79, 0xFE, // 00001100
        0xc, 80, 0xFE, // 00001100
        0xc, 81, 0xFE, // 00001100
        0xc, 82, 0xFE, // 00001100
        0xc, 83, 0xFE, // 00001100
        0xc, 84, 0xFE, // 00001100
        0xc, 85, 0xFE, // 00001100
        0x8, 86, 0xFE, // 00001000
        0x8, 87, 0xFE, // 00001000
        0x8, 88, 0xFE, // 00001000
        0x8, 89, 0xFE, // 00001000
        0x8, 90, 0xFE, // 00001000
        0x8, 91, 0xFE, // 00001000
        0x8, 92, 0xFE, // 00001000
        0x8, 93, 0xFE, // 00001000
        0x8, 94, 0xFE, // 00001000
        0x8, 95, 0xFE, // 00001000
        0xb, 96, 0xFE, // 00001011
        0xa, 97, 0xFE, // 00001010
        0x8, 98, 0xFE, // 00001000
        0x9, 99, 0xFE, // 00001001
        0x7, 100, 0xFE, // 00000111
        0xb, 101, 0xFE, // 00001011
        0xc, 102, 0xFE, // 00001100
        0xc, 103, 0xFE, // 00001100
        0xc, 104, 0xFE, // 00001100
        0xc, 105, 0xFE, // 00001100
        0xc, 106, 0xFE, // 00001100
        0xc, 107, 0xFE, // 00001100
        0xc, 108, 0xFE, // 00001100
        0xc, 109, 0xFE, // 00001100
        0xc, 110, 0xFE, // 00001100
        0xc, 111, 0xFE, // 00001100
        0xd, 112, 0xFE, // 00001101
        0xd, 113, 0xFE, // 00001101
        0xd, 114, 0xFE, // 00001101
        0xd, 115, 0xFE, // 00001101
        0xd, 116, 0xFE, // 00001101
        0xd, 117, 0xFE, // 00001101
        0xd, 118, 0xFE, // 00001101
        0xd, 119, 0xFE, // 00001101
        0xa, 120, 0xFE, // 00001010
        0xa, 121, 0xFE, // 00001010
        0xa, 122, 0xFE, // 00001010
        0xa, 123, 0xFE, // 00001010
        0xb, 124, 0xFE, // 00001011
        0xb, 125, 0xFE, // 00001011
        0xc, 126, 0xFE, // 00001100
        0xc, 127, 0xFE, // 00001100
        0x8, 128, 0xFE, // 00001000
        0x9, 129, 0xFE, // 00001001
        0x8, 130, 0xFE, // 00001000
        0x9, 131, 0xFE, // 00001001
        0x8, 132, 0xFE, // 00001000
        0x9, 133, 0xFE, // 00001001
        0x8, 134, 0xFE, // 00001000
        0x9, 135, 0xFE, // 00001001
        0xb, 136, 0xFE, // 00001011
        0xb, 137, 0xFE, // 00001011
        0xa, 138, 0xFE, // 00001010
        0xa, 139, 0xFE, // 00001010
        0xa, 140, 0xFE, // 00001010
        0xa, 141, 0xFE, // 00001010
        0xb, 142, 0xFE, // 00001011
        0xb, 143, 0xFE, // 00001011
        0xa, 144, 0xFE, // 00001010
        0xa, 145, 0xFE, // 00001010
        0xa, 146, 0xFE, // 00001010
        0xa, 147, 0xFE, // 00001010
        0xa, 148, 0xFE, // 00001010
        0xa, 149, 0xFE, // 00001010
        0xa, 150, 0xFE, // 00001010
        0xa, 151, 0xFE, // 00001010
        0x6, 152, 0xFE, // 00000110
        0x6, 153, 0xFE, // 00000110
        0x6, 154, 0xFE, // 00000110
        0x6, 155, 0xFE, // 00000110
        0x7, 156, 0xFE, // 00000111
        0x7, 157, 0xFE, // 00000111
        0x7, 158, 0xFE, // 00000111
        0x7, 159, 0xFE, // 00000111
        0x7, 160, 0xFE, // 00000111
        0x7, 161, 0xFE, // 00000111
        0x7, 162, 0xFE, // 00000111
        0x7, 163, 0xFE, // 00000111
        0x4, 164, 0xFE, // 00000100
        0x4, 165, 0xFE, // 00000100
        0x7, 166, 0xFE, // 00000111
        0x7, 167, 0xFE, // 00000111
        0x8, 168, 0xFE, // 00001000
        0x9, 169, 0xFE, // 00001001
        0x8, 170, 0xFE, // 00001000
        0x9, 171, 0xFE, // 00001001
        0x8, 172, 0xFE, // 00001000
        0x9, 173, 0xFE, // 00001001
        0x8, 174, 0xFE, // 00001000
        0x9, 175, 0xFE, // 00001001
        0xb, 176, 0xFE, // 00001011
        0xb, 177, 0xFE, // 00001011
        0x8, 178, 0xFE, // 00001000
        0x8, 179, 0xFE, // 00001000
        0xc, 180, 0xFE, // 00001100
        0xc, 181, 0xFE, // 00001100
        0xc, 182, 0xFE, // 00001100
        0xc, 183, 0xFE, // 00001100
        0x9, 184, 0xFE, // 00001001
        0x9, 185, 0xFE, // 00001001
        0x9, 186, 0xFE, // 00001001
        0x9, 187, 0xFE, // 00001001
        0xa, 188, 0xFE, // 00001010
        0xa, 189, 0xFE, // 00001010
        0xc, 190, 0xFE, // 00001100
        0xc, 191, 0xFE, // 00001100
        0xc, 192, 0xFE, // 00001100
        0xc, 193, 0xFE, // 00001100
        0xc, 194, 0xFE, // 00001100
        0xc, 195, 0xFE, // 00001100
        0xc, 196, 0xFE, // 00001100
        0xc, 197, 0xFE, // 00001100
        0xc, 198, 0xFE, // 00001100
        0xc, 199, 0xFE, // 00001100
        0xc, 200, 0xFE, // 00001100
        0xc, 201, 0xFE, // 00001100
        0xc, 202, 0xFE, // 00001100
        0xc, 203, 0xFE, // 00001100
        0xc, 204, 0xFE, // 00001100
        0xc, 205, 0xFE, // 00001100
        0x8, 206, 0xFE, // 00001000
        0x8, 207, 0xFE, // 00001000
        0x8, 208, 0xFE, // 00001000
        0x8, 209, 0xFE, // 00001000
        0x8, 210, 0xFE, // 00001000
        0x8, 211, 0xFE, // 00001000
        0x8, 212, 0xFE, // 00001000
        0x8, 213, 0xFE, // 00001000
        0x8, 214, 0xFE, // 00001000
        0x8, 215, 0xFE, // 00001000
        0x8, 216, 0xFE, // 00001000
        0x8, 217, 0xFE, // 00001000
        0x8, 218, 0xFE, // 00001000
        0x8, 219, 0xFE, // 00001000
        0x8, 220, 0xFE, // 00001000
        0x8, 221, 0xFE, // 00001000
        0x8, 222, 0xFE, // 00001000
        0x8, 223, 0xFE, // 00001000
        0x8, 224, 0xFE, // 00001000
        0x8, 225, 0xFE, // 00001000
        0x8, 226, 0xFE, // 00001000
        0x8, 227, 0xFE, // 00001000
        0x8, 228, 0xFE, // 00001000
        0x8, 229, 0xFE, // 00001000
        0x8, 230, 0xFE, // 00001000
        0x8, 231, 0xFE, // 00001000
        0x9, 232, 0xFE, // 00001001
        0x9, 233, 0xFE, // 00001001
        0x9, 234, 0xFE, // 00001001
        0x9, 235, 0xFE, // 00001001
        0x6, 236, 0xFE, // 00000110
        0x6, 237, 0xFE, // 00000110
        0x6, 238, 0xFE, // 00000110
        0x6, 239, 0xFE, // 00000110
        0x9, 240, 0xFE, // 00001001
        0x9, 241, 0xFE, // 00001001
        0x9, 242, 0xFE, // 00001001
        0x9, 243, 0xFE, // 00001001
        0x6, 244, 0xFE, // 00000110
        0x6, 245, 0xFE, // 00000110
        0x6, 246, 0xFE, // 00000110
        0x6, 247, 0xFE, // 00000110
        0x6, 248, 0xFE, // 00000110
        0x6, 249, 0xFE, // 00000110
        0x6, 250, 0xFE, // 00000110
        0x6, 251, 0xFE, // 00000110
        0x6, 252, 0xFE, // 00000110
        0x6, 253, 0xFE, // 00000110
        0x6, 254, 0xFE, // 00000110
        0x6, 255, 0xFE, // 00000110
    };

    /// <summary>
    /// Holds 78 bytes forming 26 triples, and the blank lines in the initializer are layout only.
    /// The middle byte is zero in every triple, and the third byte never decreases, running from 0
    /// to 13. Third values 0 to 6 and 11 have one triple each, 7, 12 and 13 have two each, and 8, 9
    /// and 10 have four each. So the position of a triple cannot be computed from its third value.
    /// Third value 8 first appears at triple 9, index 27, which holds 0x6, 0, 8. The first byte
    /// stays between 0x3 and 0xb.
    /// </summary>
    private static readonly byte[] TwoDimensionalModeTable =
    {
        0x9,  0x0, 0,
        0xb,  0x0, 1,
        0x8,  0x0, 2,
        0x8,  0x0, 3,
        0x8,  0x0, 4,
        0x8,  0x0, 5,
        0x8,  0x0, 6,

        0x7,  0x0, 7,
        0x7,  0x0, 7,

        0x6,  0x0, 8,
        0x6,  0x0, 8,
        0x6,  0x0, 8,
        0x6,  0x0, 8,

        0x6,  0x0, 9,
        0x6,  0x0, 9,
        0x6,  0x0, 9,
        0x6,  0x0, 9,

        0x6,  0x0, 10,
        0x6,  0x0, 10,
        0x6,  0x0, 10,
        0x6,  0x0, 10,

        0xa,  0x0, 11,
        0x7,  0x0, 12,
        0x7,  0x0, 12,
        0x3,  0x0, 13,
        0x3,  0x0, 13,
    };

    /// <summary>
    /// Returns the 765-element int table by reference, not a copy, laid out in triples. Element 3k
    /// + 1 equals k + 1 for k from 0 to 254, so element 10 is 4. A write through this result
    /// changes the table for every later caller in the process. A caller that needs altered values
    /// should copy the array first.
    /// </summary>
    public static int[] GetIndexTable()
    {
        return WhiteRunLengthTable;
    }

    /// <summary>
    /// Returns the 78-byte table by reference, in the same triple layout. Stepping through it by
    /// three gives 26 groups, and the last starts at index 75 with 0x3, 0, 13. As with the int
    /// table, a write to the returned elements alters what every later call returns.
    /// </summary>
    public static byte[] GetByteTable()
    {
        return TwoDimensionalModeTable;
    }
}
