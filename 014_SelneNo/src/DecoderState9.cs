/// <summary>
/// Holds the state values of a decoder.
/// </summary>
internal sealed class DecoderState9
{
    /// <summary>
    /// Each Get/Set pair reads or writes one field with no validation and no side effects.
    /// GetTransform is the only accessor with extra logic.
    /// </summary>
    private bool active;
    private bool locked;
    /// <summary>
    /// Numeric fields without an initializer start at 0 or false.
    /// </summary>
    private long offset;
    private int flags;
    private AffineMatrix3 transform;
    private int count;
    private long firstTick;
    private long lastTick;
    private int width;
    private int height;
    private int depth;
    /// <summary>
    /// The six index fields start at -1.
    /// </summary>
    private int firstIndex = -1;
    private int secondIndex = -1;
    private int thirdIndex = -1;
    private int fourthIndex = -1;
    private int fifthIndex = -1;
    private int sixthIndex = -1;
    /// <summary>
    /// Default time window is -100 to 50.
    /// </summary>
    private long minimumTime = -100L;
    private long maximumTime = 50L;
    private int level = 2;
    private int limit = -1;
    /// <summary>
    /// bounds, weights and selection start as the shared objects in DefaultValues, not copies made
    /// for each instance. A change made through the returned reference is therefore seen by every
    /// instance still holding that default.
    /// </summary>
    private BoundsBox bounds = DefaultValues.DefaultRect;
    private double[] weights = DefaultValues.EmptyDoubles;
    /// <summary>
    /// These four long fields start at long.MinValue.
    /// </summary>
    private long lowestValue = long.MinValue;
    private long highestValue = long.MinValue;
    private long earliestStamp = long.MinValue;
    private long latestStamp = long.MinValue;
    private int anchor = -1;
    private int[] selection = DefaultValues.EmptySelection;
    private int cursor = -1;
    private int pivot = -1;
    private int stride = -1;
    private int span = -1;
    /// <summary>
    /// Capacity starts at 8720. Most other int fields start at -1, and floor and ceiling start at
    /// int.MinValue.
    /// </summary>
    private int capacity = 8720;
    private int bias = -1;
    private int floor = int.MinValue;
    private int ceiling = int.MinValue;
    private int shift = -1;

    /// <summary>
    /// The constructor is empty. All initial state comes from the field initializers.
    /// </summary>
    internal DecoderState9()
    {
    }

    internal bool IsActive()
    {
        return active;
    }

    internal void SetActive(bool value)
    {
        active = value;
    }

    public int GetFirstIndex()
    {
        return firstIndex;
    }

    public void SetFirstIndex(int value)
    {
        firstIndex = value;
    }

    public int GetSecondIndex()
    {
        return secondIndex;
    }

    public void SetSecondIndex(int value)
    {
        secondIndex = value;
    }

    public int GetThirdIndex()
    {
        return thirdIndex;
    }

    public void SetThirdIndex(int value)
    {
        thirdIndex = value;
    }

    public int GetFourthIndex()
    {
        return fourthIndex;
    }

    public void SetFourthIndex(int value)
    {
        fourthIndex = value;
    }

    public int GetFifthIndex()
    {
        return fifthIndex;
    }

    public void SetFifthIndex(int value)
    {
        fifthIndex = value;
    }

    public int GetSixthIndex()
    {
        return sixthIndex;
    }

    public void SetSixthIndex(int value)
    {
        sixthIndex = value;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public long GetOffset()
    {
        return offset;
    }

    public void SetOffset(long value)
    {
        offset = value;
    }

    public long GetMinimumTime()
    {
        return minimumTime;
    }

    public void SetMinimumTime(long value)
    {
        minimumTime = value;
    }

    public long GetMaximumTime()
    {
        return maximumTime;
    }

    public void SetMaximumTime(long value)
    {
        maximumTime = value;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public AffineMatrix3 GetTransform()
    {
        // A null transform, either the initial state or after SetTransform(null), makes this
        // return the shared DefaultValues.DefaultMatrix, so this getter never returns null.
        if (transform == null)
        {
            return DefaultValues.DefaultMatrix;
        }

        return transform;
    }

    public void SetTransform(AffineMatrix3 value)
    {
        // The reference is stored as given. Passing null brings back the default that GetTransform
        // returns.
        transform = value;
    }

    /// <summary>
    /// Returns null when no transform is set, letting callers tell an unset transform from one that
    /// merely equals the default.
    /// </summary>
    internal AffineMatrix3 GetRawTransform()
    {
        return transform;
    }

    public int GetLimit()
    {
        return limit;
    }

    public void SetLimit(int value)
    {
        limit = value;
    }

    public BoundsBox GetBounds()
    {
        return bounds;
    }

    public void SetBounds(BoundsBox value)
    {
        bounds = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public double[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(double[] value)
    {
        // The array reference is stored as given, not copied.
        weights = value;
    }

    internal long GetFirstTick()
    {
        return firstTick;
    }

    internal void SetFirstTick(long value)
    {
        firstTick = value;
    }

    internal long GetLastTick()
    {
        return lastTick;
    }

    internal void SetLastTick(long value)
    {
        lastTick = value;
    }

    internal long GetLowestValue()
    {
        return lowestValue;
    }

    internal void SetLowestValue(long value)
    {
        lowestValue = value;
    }

    internal long GetHighestValue()
    {
        return highestValue;
    }

    internal void SetHighestValue(long value)
    {
        highestValue = value;
    }

    internal long GetEarliestStamp()
    {
        return earliestStamp;
    }

    internal void SetEarliestStamp(long value)
    {
        earliestStamp = value;
    }

    internal long GetLatestStamp()
    {
        return latestStamp;
    }

    internal void SetLatestStamp(long value)
    {
        latestStamp = value;
    }

    public int GetAnchor()
    {
        return anchor;
    }

    public void SetAnchor(int value)
    {
        anchor = value;
    }

    public int[] GetSelection()
    {
        return selection;
    }

    public void SetSelection(int[] value)
    {
        // The array reference is stored as given, not copied.
        selection = value;
    }

    public int GetCursor()
    {
        return cursor;
    }

    public void SetCursor(int value)
    {
        cursor = value;
    }

    public int GetPivot()
    {
        return pivot;
    }

    public void SetPivot(int value)
    {
        pivot = value;
    }

    public int GetStride()
    {
        return stride;
    }

    public void SetStride(int value)
    {
        stride = value;
    }

    public int GetSpan()
    {
        return span;
    }

    public void SetSpan(int value)
    {
        span = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetCapacity()
    {
        return capacity;
    }

    public void SetCapacity(int value)
    {
        capacity = value;
    }

    public int GetBias()
    {
        return bias;
    }

    public void SetBias(int value)
    {
        bias = value;
    }

    internal int GetFloor()
    {
        return floor;
    }

    internal void SetFloor(int value)
    {
        floor = value;
    }

    internal int GetCeiling()
    {
        return ceiling;
    }

    internal void SetCeiling(int value)
    {
        ceiling = value;
    }

    public int GetShift()
    {
        return shift;
    }

    public void SetShift(int value)
    {
        shift = value;
    }
}
