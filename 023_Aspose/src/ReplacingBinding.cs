/// <summary>
/// Swaps every entry equal to zero, or to base.c expanded by ColorPacking.ExpandTo16, for the
/// Defaults3 value of base.d. It then forwards the array to base.v when that is an IArrayFilter,
/// and to Dispatcher otherwise.
/// </summary>
internal sealed class ReplacingBinding : RangeBase, IArrayFilter, CopyStepBase
{
    public ReplacingBinding(int values, int dimension, CopyStepBase back)
        : base(values, dimension, back)
    {
    }

    public void ReplaceDefaults(IntRect rect, long[] array, PackedPoint location, PackedPoint inv)
    {
        long c64 = ColorPacking.ExpandTo16(base.c);
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == c64 || array[i] == 0L)
            {
                array[i] = Defaults3.d(base.d);
            }
        }

        if (base.v is IArrayFilter filter)
        {
            filter.ReplaceDefaults(rect, array, location, inv);
            return;
        }

        Dispatcher.d(this, rect, array, location, inv);
    }
}
