internal static partial class ArrayFill
{
    /// <summary>
    /// Passes index again as the fourth argument of the four-argument overload.
    /// </summary>
    public static void FillArray(int[] array, int index, int length)
    {
        ArrayFill.FillArray(array, index, length, index);
    }

    /// <summary>
    /// Passes index again as the fourth argument.
    /// </summary>
    public static void FillArrayByValue(int[] array, int index, int length)
    {
        ArrayFill.FillArrayByValue(array, index, length, index);
    }
}
