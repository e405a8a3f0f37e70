internal static partial class ArrayHelpers2
{
    /// <summary>
    /// Both helpers forward to four-argument overloads and pass first again as the fourth argument.
    /// </summary>
    public static void FillRange(int[] array, int first, int last)
    {
        ArrayHelpers2.FillRange(array, first, last, first);
    }

    public static void ClearRange(int[] array, int first, int last)
    {
        ArrayHelpers2.ClearRange(array, first, last, first);
    }
}
