/*
 * Accumulates scaled relative moves into FrameInfo points. Each point records its offset and the
 * resulting absolute position. MoveTo sets the running position without adding a point, and
 * AddSegment then offsets from it. Points are enumerated in the order they were added.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class PathBuilder : IEnumerable<FrameInfo>
{
    private readonly List<FrameInfo> points;
    private readonly float scale;
    private int currentX;
    private int currentY;
    public PathBuilder() : this(1f) { }
    public PathBuilder(float coef)
    {
        this.points = new List<FrameInfo>();
        this.scale = coef;
    }

    public FrameInfo this[int index]
    {
        get
        {
            // Out-of-range indexes return null instead of throwing, and Last relies on this for an
            // empty list.
            if (index < 0 || index >= this.points.Count)
            {
                return null;
            }
            return this.points[index];
        }
    }

    public void AddSegment(int x, int y, bool isOpen, bool isSmooth)
    {
        // Scales each offset before RoundedTwips; with scale 2, x = 3 passes 6f.
        int deltaX = UnitConverter.RoundedTwips(x * this.scale);
        int deltaY = UnitConverter.RoundedTwips(y * this.scale);

        currentX += deltaX;
        this.currentY += deltaY;

        FrameInfo point = new FrameInfo(deltaX, deltaY, currentX, this.currentY, isOpen, isSmooth);
        // A point is dropped when both it and the previous point report WrapsY. The running
        // position has already advanced, so later absolute coordinates still include the dropped
        // offset.
        if ((this.Last() != null) && ((this.Last().WrapsY()) && (point.WrapsY())))
        {
            return;
        }
        this.points.Add(point);
    }
    public int Count()
    {
        return this.points.Count;
    }
    private FrameInfo Last()
    {
        return this[this.points.Count - 1];
    }
    public void MoveTo(int x, int y)
    {
        this.currentX = x;
        this.currentY = y;
    }
    public IEnumerator<FrameInfo> GetEnumerator()
    {
        return this.points.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
