using System.Collections.Generic;
using Rectangle = ZenviNor.Rectangle;

internal sealed class ScanlineAccumulator : ColorDeltaAccumulator
{
    private readonly int Width;
    private readonly int IndexesPixelSize;
    private readonly IList<int> Indexes;
    private readonly int[] Values;
    private readonly Rectangle ActiveRectangle;
    private int CurrentIndex;

    /// <summary>
    /// Initializes a new instance of the ScanlineAccumulator class.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="size">The size.</param>
    /// <param name="indexes">The indexes.</param>
    /// <param name="indexesPixelSize">Size of the indexes pixel.</param>
    public ScanlineAccumulator(int[] values, Rectangle size, IList<int> indexes, int indexesPixelSize)
    {
        Values = values;
        Indexes = indexes;
        IndexesPixelSize = indexesPixelSize;
        ActiveRectangle = size;

        CurrentIndex = 0;
        Width = size.Width;
    }

    /// <summary>
    /// Process next row.
    /// </summary>
    public void ProcessNextRow()
    {
        // Stops once the compared row would fall outside the height, so the last IndexesPixelSize
        // rows are never base rows.
        if (CurrentIndex + IndexesPixelSize >= ActiveRectangle.Height)
            return;

        // Indexes are row-major with the rectangle width as the row length.
        int startPosition = CurrentIndex * Width;

        for (int i = 0; i < ActiveRectangle.Width; i++)
        {
            int index = i + startPosition;
            // Compares each pixel with the one IndexesPixelSize rows below.
            ColorDeltaAccumulator.AccumulateDifference(Indexes[index], Indexes[index + IndexesPixelSize * Width], Values, i);
        }
        CurrentIndex++;
    }

    /// <summary>
    /// Adds the differences between two value groups.
    /// </summary>
    /// <param name="index1">The index value.</param>
    /// <param name="index2">The next index value.</param>
    /// <param name="destValues">The destination values.</param>
    public void AddRowDelta(int index1, int index2, ref int[] destValues)
    {
        for (int i = 0; i < 4; i++)
        {
            // Values holds four entries per index, so index 3 starts at element 12.
            int error = Values[i + (index2 << 2)] - Values[i + (index1 << 2)];
            if (error != 0)
            {
                destValues[i] += error;
            }
        }
    }
}
