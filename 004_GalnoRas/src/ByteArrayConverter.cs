/// <summary>
/// Copies the inherited data into a new int array, masking each element to 0–255.
/// </summary>
internal sealed class ByteArrayConverter : BinaryRecordBase
{
    public int[] ToIntArray()
    {
        int[] array = new int[data.Length];
        for (int i = 0; i != array.Length; i++)
        {
            array[i] = (int)(data[i] & 255);
        }
        return array;
    }
}
