/// <summary>A segment descriptor.</summary>
internal sealed class SegmentBounds
{
    /// <summary>
    /// The start index.
    /// </summary>
    private int startIndex;

    /// <summary>
    /// The end index.
    /// </summary>
    private int endIndex;

    /// <summary>
    /// The merge value of the bounding items.
    /// </summary>
    private double midValue;

    /// <summary>
    /// The merge cost.
    /// </summary>
    private double extent;

    /// <summary>Initializes a new instance of the <see cref="SegmentBounds"/> class.</summary>
    /// <param name="items">The items.</param>
    /// <param name="s0">The start index.</param>
    /// <param name="e0">The end index.</param>
    /// <param name="series0">The histogram that evaluates the merge.</param>
    public SegmentBounds(HistogramSet2[] items, int s0, int e0, HistogramSet2 series0)
    {
        if (s0 > e0)
        {
            int swap = e0;
            e0 = s0;
            s0 = swap;
        }

        this.SetStartIndex(s0);
        this.SetEndIndex(e0);
        this.SetMidValue(series0.EvaluateMerge(items[s0], items[e0], 0d));
        this.SetExtent(series0.GetCost());
    }

    /// <summary>Gets the start index.</summary>
    /// <returns>The system.int32.</returns>
    public int GetStartIndex()
    {
        return this.startIndex;
    }

    /// <summary>Sets the start index.</summary>
    /// <param name="s0">The start index.</param>
    public void SetStartIndex(int s0)
    {
        this.startIndex = s0;
    }

    /// <summary>Gets the end index.</summary>
    /// <returns>The system.int32.</returns>
    public int GetEndIndex()
    {
        return this.endIndex;
    }

    /// <summary>Sets the end index.</summary>
    /// <param name="e0">The end index.</param>
    public void SetEndIndex(int e0)
    {
        this.endIndex = e0;
    }

    /// <summary>Gets the mid value.</summary>
    /// <returns>The system.double.</returns>
    public double GetMidValue()
    {
        return this.midValue;
    }

    /// <summary>Sets the mid value.</summary>
    /// <param name="value">The value.</param>
    public void SetMidValue(double value)
    {
        this.midValue = value;
    }

    /// <summary>Gets the extent.</summary>
    /// <returns>The system.double.</returns>
    public double GetExtent()
    {
        return this.extent;
    }

    /// <summary>Sets the extent.</summary>
    /// <param name="w0">The extent.</param>
    public void SetExtent(double w0)
    {
        this.extent = w0;
    }
}
