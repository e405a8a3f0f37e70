/// <summary>
/// Converts arrays element by element. ToByteArray keeps each int's low byte, and ToIntArray widens
/// each inherited agjz element to an int from 0 to 255.
/// </summary>
internal sealed class ByteArrayConverter : ByteEncodingBase
{
    private static byte[] ToByteArray(int[] values)
    {
        byte[] array = new byte[values.Length];
        for (int i = 0; i != values.Length; i++)
        {
            array[i] = (byte)values[i];
        }
        return array;
    }
    public int[] ToIntArray()
    {
        int[] array = new int[agjz.Length];
        for (int i = 0; i != array.Length; i++)
        {
            array[i] = (int)agjz[i] & 255;
        }
        return array;
    }
}
