using System;

#pragma warning disable 1591

/// <summary>
/// Thresholds must be positive and strictly increasing, and each count must be non-negative;
/// AddSegment rejects anything else.
/// </summary>
internal sealed class StepTable
{
    // simulate an array of floats by having a fixed len array;
    // you call AddSegment and it will keep track of the array size.
    internal float BaseValue;
    internal int Count;
    /// <summary>
    /// Starts at 1 and grows by 1 plus the count of each added segment, so segments with counts 0
    /// and 2 give 1 + 1 + 3 = 5.
    /// </summary>
    internal int TotalLength = 1;
    internal float[] Thresholds = new float[10];
    internal int[] Counts = new int[10];

    public StepTable(float width)
    {
        // A zero or negative width is rejected, so the base value is always positive.
        if (width <= 0) throw new ArgumentException(StringTable2.Lookup(-2076520917));
        BaseValue = width;
    }

    public float GetBaseValue()
    {
        return (BaseValue);
    } // GetBaseValue()

    public int GetTotalLength()
    {
        return (TotalLength);
    } // GetTotalLength()

    public int GetSlotCount()
    {
        // There is one slot beyond the added segments, and that slot uses the base value.
        return (Count + 1);
    } // GetSlotCount()

    /// <summary>Accessor method</summary>
    public float GetValueAt(int index)
    {
        // Any index at or past Count falls back to the base value instead of reading unused array
        // cells.
        if (index < Count) return (Thresholds[index]);
        return BaseValue;
    } // GetValueAt()

    ///<summary>Accessor method</summary>
    public int GetCountAt(int index)
    {
        // Any index at or past Count reports a count of 0.
        if (index < Count) return (Counts[index]);
        return 0;
    } // GetCountAt()

    /// <summary>Adds a threshold and its count to their respective arrays.</summary>
    public void AddSegment(float vertexCoord, int bezierFlag)
    {
        if (vertexCoord <= 0) throw new ArgumentException(StringTable2.Lookup(-2076520836));
        if (bezierFlag < 0) throw new ArgumentException(StringTable2.Lookup(-2076520810));
        // A threshold equal to or below the previous one is rejected, keeping the thresholds
        // strictly ascending.
        if (Count > 0 && Thresholds[Count - 1] >= vertexCoord) throw new ArgumentException(StringTable2.Lookup(-2076520741));

        // When full, both arrays grow by 5 together, so 10 slots become 15 and thresholds stay
        // aligned with counts.
        if (Thresholds.Length == Count)
        {
            // make new array; to grow by 5.
            float[] temp = Thresholds;
            int[] tempint = Counts;
            Thresholds = new float[Thresholds.Length + 5];
            Counts = new int[Counts.Length + 5];
            Array.Copy(temp, 0, Thresholds, 0, Count);
            Array.Copy(tempint, 0, Counts, 0, Count);
        } // if 
        Thresholds[Count] = vertexCoord;
        Counts[Count] = bezierFlag;
        ++Count;
        TotalLength += (1 + bezierFlag);
    } // AddSegment()
}
