internal static partial class IntArrayOps
{
    /// <summary>
    /// Delegates to the four-argument overload and passes start again as its last argument.
    /// </summary>
    public static void FillRange(int[] array, int start, int count)
    {
        IntArrayOps.FillRange(array, start, count, start);
    }
    /// <summary>
    /// Like FillRange, this passes start a second time as the overload's final argument.
    /// </summary>
    public static void ClearRange(int[] array, int start, int count)
    {
        IntArrayOps.ClearRange(array, start, count, start);
    }
}
