/// <summary>
/// Fills an index range of a byte, float or char array with one value, and compares two float
/// arrays element by element.
/// </summary>
internal sealed class ArrayHelpers3
{
    public static void Fill(byte[] array, int start, int count, byte value)
    {
        // Stops at the array end: start 8, count 5 on a ten-element array writes only indices 8
        // and 9.
        for (int i = start; i < start + count && i < array.Length; i++)
            array[i] = value;
    }

    public static void Fill(float[] array, int start, int count, float value)
    {
        for (int i = start; i < start + count && i < array.Length; i++)
            array[i] = value;
    }

    public static void Fill(char[] array, int start, int count, char value)
    {
        for (int i = start; i < start + count && i < array.Length; i++)
            array[i] = value;
    }

    public static bool ArrayEquals(float[] first, float[] second)
    {
        if (first == second)
            return true;
        if (first == null || second == null)
            return false;
        if (first.Length != second.Length)
            return false;
        for (int i = 0; i < first.Length; i++) {
            // NaN never equals NaN, so distinct arrays holding NaN at the same position compare
            // unequal.
            if (first[i] != second[i])
                return false;
        }

        return true;
    }
}
