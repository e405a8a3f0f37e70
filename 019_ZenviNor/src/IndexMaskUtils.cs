/// <summary>
/// Replaces each array element in place with its bitwise AND with its own index. For example, 12 at
/// index 5 becomes 4, and the element at index 0 always becomes 0.
/// </summary>
internal sealed class IndexMaskUtils
{
    public static void MaskInts(int[] values)
    {
        for (int i = 0; i < values.Length; i += 1)
        {
            int value = values[i];
            value &= i;
            values[i] = value;
        }
    }

    public static void MaskBytes(byte[] values)
    {
        for (int i = 0; i < values.Length; i += 1)
        {
            int value = values[i];
            value &= i;
            values[i] = (byte)value;
        }
    }
}
