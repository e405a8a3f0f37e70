/// <summary>
/// Turns each row of two number arrays into a list of ranges built from consecutive pairs. minMax
/// rows give ValueRange2 items and windowFactors rows give SliderRange items. A trailing unpaired
/// value is ignored, so the row {0, 10, 20, 30, 40} yields ranges (0, 10) and (20, 30). IsInRange
/// and Clamp walk the positive lists first and then the negative ones, row by row, and stop at the
/// first range that contains the value. Clamp returns that range's clamped result, or the input
/// unchanged when no range contains it, in which case IsInRange returns false.
/// </summary>
internal sealed class PiecewiseMapper : IRangeCheck, IDocumentItem
{
    private readonly TypedItemList[] positiveSegments;
    private readonly TypedItemList[] negativeSegments;
    public PiecewiseMapper(double[][] minMax, double[][] windowFactors)
    {
        this.positiveSegments = new TypedItemList[minMax.Length];
        for (int i = 0; i < minMax.Length; i++)
        {
            positiveSegments[i] = new TypedItemList();
            for (int j = 0; j < minMax[i].Length - 1; j += 2)
            {
                positiveSegments[i].Add(new ValueRange2(minMax[i][j], minMax[i][j + 1]));
            }
        }
        this.negativeSegments = new TypedItemList[windowFactors.Length];
        for (int i = 0; i < windowFactors.Length; i++)
        {
            negativeSegments[i] = new TypedItemList();
            for (int j = 0; j < windowFactors[i].Length - 1; j += 2)
            {
                negativeSegments[i].Add(new SliderRange(windowFactors[i][j], windowFactors[i][j + 1]));
            }
        }
    }
    public TypedItemList[] PositiveSegments()
    {
        return this.positiveSegments;
    }
    public TypedItemList[] NegativeSegments()
    {
        return this.negativeSegments;
    }
    public bool IsInRange(double width)
    {
        foreach (TypedItemList segment in positiveSegments)
        {
            foreach (ValueRange2 range in segment)
            {
                if (range.IsInRange(width))
                {
                    return true;
                }
            }
        }
        foreach (TypedItemList segment in negativeSegments)
        {
            foreach (ValueRange2 range in segment)
            {
                if (range.IsInRange(width))
                {
                    return true;
                }
            }
        }
        return false;
    }
    public double Clamp(double individualPercent)
    {
        foreach (TypedItemList segment in positiveSegments)
        {
            foreach (ValueRange2 range in segment)
            {
                if (range.IsInRange(individualPercent))
                {
                    return range.Clamp(individualPercent);
                }
            }
        }
        foreach (TypedItemList segment in negativeSegments)
        {
            foreach (ValueRange2 range in segment)
            {
                if (range.IsInRange(individualPercent))
                {
                    return range.Clamp(individualPercent);
                }
            }
        }
        return individualPercent;
    }
}
