using System.Collections.Generic;
using System;

internal sealed class FilteredIntRange : IIntListProvider
{
    /// <summary>
    /// Start index.
    /// </summary>
    public int RangeStart;

    /// <summary>
    /// End index.
    /// </summary>
    public int RangeEnd;

    /// <summary>
    /// Selection mode
    /// </summary>
    public loa Mode;

    /// <summary>
    /// Initializes a new instance of the <see cref="FilteredIntRange"/> class.
    /// </summary>
    /// <param name="startFrameIndex">Start index.</param>
    /// <param name="endFrameIndex">End index.</param>
    /// <param name="modeValue">
    /// Selection mode.
    /// </param>
    public FilteredIntRange(int startFrameIndex, int endFrameIndex, loa modeValue)
    {
        this.RangeStart = startFrameIndex;
        this.RangeEnd = endFrameIndex;
        this.Mode = modeValue;
    }

    /// <summary>
    /// Both bounds are inclusive, and the result is empty when RangeStart is greater than RangeEnd;
    /// for 2..7, Odd gives 3, 5, 7 and Even gives 2, 4, 6.
    /// </summary>
    internal List<int> SelectValues()
    {
        var selectedIndexes = new List<int>();
        for (int i = RangeStart; i <= RangeEnd; i++)
        {
            switch (Mode)
            {
                case loa.All:
                    selectedIndexes.Add(i);
                    break;
                case loa.Odd:
                    if (i % 2 == 1)
                    {
                        selectedIndexes.Add(i);
                    }

                    break;
                case loa.Even:
                    if (i % 2 == 0)
                    {
                        selectedIndexes.Add(i);
                    }

                    break;
                // The switch runs inside the loop, so an unsupported mode throws only when the
                // range is not empty.
                default:
                    throw new NotImplementedException("Mode value is not supported");
            }
        }

        return selectedIndexes;
    }

    /// <summary>
    /// Gets selected indexes.
    /// </summary>
    public List<int> GetIndices()
    {
        return SelectValues();
    }
}
