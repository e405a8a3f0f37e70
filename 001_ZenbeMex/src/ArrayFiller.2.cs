/// <summary>
/// Sets every element of an int or byte array to one value. Arrays shorter than 8 are filled one
/// element at a time. Longer arrays get their first four elements set, and then the filled prefix
/// is copied onto itself, doubling while the index is at most half the length. A last copy covers
/// the tail; for length 20, 4, 8 and 16 elements are filled and then the last 4 are copied.
/// </summary>
internal sealed class ArrayFiller
{
    public static void Fill(int[] array, int value)
    {
        int length = array.Length;
        int index;
        if (length < 8) {
            index = length - 1;
            for (; index >= 0; index--)
                array[index] = value;
            return;
        }
        int half = length >> 1;
        index = 0;
        for (; index < 4; index++)
            array[index] = value;
        for (; index <= half; index <<= 1)
            System.Array.Copy(array, 0, array, index, index);
        if (index < length)
            System.Array.Copy(array, 0, array, index, length - index);
    }

    public static void Fill(byte[] array, byte value) {
        int length = array.Length;
        int index;
        if (length < 8) {
            index = length - 1;
            for (; index >= 0; index--)
                array[index] = value;
            return;
        }
        int half = length >> 1;
        index = 0;
        for (; index < 4; index++)
            array[index] = value;
        for (; index <= half; index <<= 1)
            System.Array.Copy(array, 0, array, index, index);
        if (index < length)
            System.Array.Copy(array, 0, array, index, length - index);
    }
}
