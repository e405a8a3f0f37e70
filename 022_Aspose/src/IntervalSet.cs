/// <summary>
/// Holds two groups of segments built from flat bound arrays. Each inner array is read in pairs
/// (start, end): pairs become Interval objects in the primary group and SliderTrack objects in the
/// secondary group, and an odd trailing value is ignored, e.g. {0, 1, 2} yields only (0, 1).
/// Contains and Evaluate scan the primary lists first, then the secondary ones, in array and list
/// order, and stop at the first segment that contains x, so with overlapping segments the earliest
/// one wins. When no segment contains x, Contains returns false and Evaluate returns x unchanged.
/// The getters hand out the internal arrays themselves.
/// </summary>
internal sealed class IntervalSet : RangeBase, IRange2
{
    private TypedItemList[] primarySegments;
    private TypedItemList[] secondarySegments;

    public IntervalSet(double[][] primaryBounds, double[][] secondaryBounds)
    {
        primarySegments = new TypedItemList[primaryBounds.Length];
        secondarySegments = new TypedItemList[secondaryBounds.Length];

        for (int i = 0; i < primaryBounds.Length; i++)
        {
            primarySegments[i] = new TypedItemList();
            for (int j = 0; j < primaryBounds[i].Length - 1; j += 2)
            {
                primarySegments[i].Add(new Interval(primaryBounds[i][j], primaryBounds[i][j + 1]));
            }
        }
        for (int i = 0; i < secondaryBounds.Length; i++)
        {
            secondarySegments[i] = new TypedItemList();
            for (int j = 0; j < secondaryBounds[i].Length - 1; j += 2)
            {
                secondarySegments[i].Add(new SliderTrack(secondaryBounds[i][j], secondaryBounds[i][j + 1]));
            }
        }
    }

    public TypedItemList[] GetPrimarySegments()
    {
        return primarySegments;
    }

    public TypedItemList[] GetSecondarySegments()
    {
        return secondarySegments;
    }

    public bool Contains(double x)
    {
        foreach (TypedItemList segments in primarySegments)
        {
            foreach (Interval interval in segments)
            {
                if (interval.Contains(x))
                    return true;
            }
        }
        foreach (TypedItemList segments in secondarySegments)
        {
            foreach (IRange2 track in segments)
            {
                if (track.Contains(x))
                    return true;
            }
        }
        return false;
    }

    public double Evaluate(double x)
    {
        foreach (TypedItemList segments in primarySegments)
        {
            foreach (Interval interval in segments)
            {
                if (interval.Contains(x))
                    return interval.Evaluate(x);
            }
        }
        foreach (TypedItemList segments in secondarySegments)
        {
            foreach (IRange2 track in segments)
            {
                if (track.Contains(x))
                    return track.Evaluate(x);
            }
        }
        return x;
    }
}
