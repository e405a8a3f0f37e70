/// <summary>
/// Takes one contour of an AccumulationBuffer, whose ContourEnds holds each contour's last point
/// index. It reports the turn direction at that contour's point with the smallest X, using the
/// cross product with its two neighbours.
/// </summary>
internal sealed class HullVertexWalker
{
    private AccumulationBuffer buffer;
    private int contourIndex;
    public int startIndex;
    public int endIndex;
    public HullVertexWalker(
      AccumulationBuffer pointsContainer,
      int neighborIndex)
    {
        this.buffer = pointsContainer;
        this.contourIndex = neighborIndex;
        this.InitializeRange();
    }

    public bool IsLeftTurn()
    {
        int index = this.FindMinXIndex(this.startIndex, this.endIndex);
        // Neighbours wrap around the contour: the point before startIndex is endIndex, and the
        // point after endIndex is startIndex. Only a strictly positive cross product gives true,
        // so collinear neighbours give false.
        int num1 = index != this.startIndex ? index - 1 : this.endIndex;
        int num2 = index != this.endIndex ? index + 1 : this.startIndex;
        return this.CrossProduct(this.buffer.XCoords[index], this.buffer.YCoords[index], this.buffer.XCoords[num1], this.buffer.YCoords[num1], this.buffer.XCoords[num2], this.buffer.YCoords[num2]) > 0.0;
    }

    private int FindMinXIndex(int start, int count)
    {
        double minX = this.buffer.XCoords[start];
        int num = start;
        // count acts as an inclusive end index. When X values tie, the first point wins because
        // the comparison is strict.
        for (int index = start + 1; index < count + 1; ++index)
        {
            if (minX > this.buffer.XCoords[index])
            {
                minX = this.buffer.XCoords[index];
                num = index;
            }
        }
        return num;
    }

    private double CrossProduct(
      double x1,
      double y1,
      double x2,
      double y2,
      double x3,
      double y3)
    {
        return (x2 - x1) * (y3 - y1) - (y2 - y1) * (x3 - x1);
    }

    private void InitializeRange()
    {
        this.endIndex = this.buffer.ContourEnds[this.contourIndex];
        if (this.contourIndex != 0)
        {
            // For example, ContourEnds[0] = 3 and ContourEnds[1] = 7 give contour 1 the range 4 to
            // 7.
            this.startIndex = this.buffer.ContourEnds[this.contourIndex - 1] + 1;
        }
        else
        {
            this.startIndex = 0;
        }
    }
}
