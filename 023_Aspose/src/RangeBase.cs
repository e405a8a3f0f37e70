/// <summary>
/// Rewrites matching values in place, then always hands the same array to the wrapped step; size
/// measuring only asks that step, giving 0 if it cannot measure.
/// </summary>
internal class RangeBase : CopyStepBase, IByteSizer
{
    protected readonly int replacement;
    protected readonly CopyStepBase inner;
    protected readonly int matchValue;

    internal RangeBase(int matchValue, int replacement, CopyStepBase inner)
    {
        this.matchValue = matchValue;
        this.replacement = replacement;
        this.inner = inner;
    }

    public void ReplaceMatches(IntRect rect, int[] values, PackedPoint start, PackedPoint step)
    {
        // When both are zero every write would leave values unchanged, so the loop is skipped.
        if (matchValue != 0 || replacement != 0)
        {
            for (int i = 0; i < values.Length; i++)
            {
                int value = values[i];
                // Zero is always replaced too: with matchValue 5 and replacement 9, [0, 5, 7]
                // becomes [9, 9, 7].
                if (value == matchValue || value == 0)
                {
                    values[i] = replacement;
                }
            }
        }
        inner.ReplaceMatches(rect, values, start, step);
    }

    public long MeasureInner(long size)
    {
        long total = 0L;
        IByteSizer sizer = inner as IByteSizer;
        if (sizer != null)
        {
            total += sizer.MeasureInner(size);
        }
        return total;
    }
}
