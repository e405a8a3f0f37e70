/*
 * Holds count + 1 offsets spaced by step from zero, with the last entry forced to total, and finds
 * the interval containing a value by binary search.
 */
using System.Runtime.CompilerServices;

internal sealed class OffsetTable {
    private readonly int[] offsets;
    /// <summary>
    /// For example, total 10, count 3 and step 4 give the table 0, 4, 8, 10.
    /// </summary>
    public OffsetTable(int total, int count, int step) {
        int[] values = new int[count + 1];
        for (int index = 0; index < values.Length - 1; index++) {
            values[index + 1] = values[index] + step;
            continue;
        }
        values[values.Length - 1] = total;
        offsets = values;
    }
    public int Count() {
        return offsets.Length;
    }
    [IndexerName("Offset")]
    public int this[int index] {
        get {
            return offsets[index];
        }
    }
    /// <summary>
    /// In that table, 9 gives index 2, values below 0 give 0 and values above 10 give the last
    /// index.
    /// </summary>
    public int FindNearestIndex(int value) {
        int length = offsets.Length;
        int startIndex = 0;
        while (length - startIndex > 1) {
            int middle = length + startIndex >> 1;
            if (value == offsets[middle]) {
                startIndex = middle;
                break;
            }
            if (value < offsets[middle]) {
                length = middle;
            } else {
                startIndex = middle;
            }
        }
        return startIndex;
    }
}
