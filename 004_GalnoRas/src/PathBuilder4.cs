/*
 * Accumulates path segments in twips from point coordinates multiplied by the scale, tracking the
 * current pen position and the smallest coordinates stored. MoveAll then shifts every stored
 * segment so that this minimum lands at a target offset.
 */
using System;
using System.Collections.Generic;

internal sealed class PathBuilder4
{
    private int currentX;
    private int currentY;
    private readonly IList<TextCursor> segments;
    private readonly float scale;
    private int minX = int.MaxValue;
    private int minY = int.MaxValue;

    public PathBuilder4(float scale)
    {
        segments = new List<TextCursor>();
        this.scale = scale;
    }

    public TextCursor this[int index] => index < 0 || index >= segments.Count ? null : segments[index];

    public void AddSegment(int x, int y, bool trk, bool tri, bool rel)
    {
        int scrX, scrY;
        if (rel)
        {
            // A relative point is used directly as the delta; an absolute point becomes a delta by
            // subtracting the current position.
            scrX = UnitConverter5.PointsToTwips(x * scale);
            scrY = UnitConverter5.PointsToTwips(y * scale);
        }
        else
        {
            scrX = UnitConverter5.PointsToTwips(x * scale) - currentX;
            scrY = UnitConverter5.PointsToTwips(y * scale) - currentY;
        }
        currentX = currentX + scrX;
        currentY = currentY + scrY;
        TextCursor str = new TextCursor(scrX, scrY, currentX, currentY, trk, tri);
        // A segment is not stored when it and the previous segment are both visible, yet the
        // current position has already advanced by its delta.
        if (GetLastSegment() != null && GetLastSegment().IsVisible() && str.IsVisible())
            return;
        minX = Math.Min(currentX, minX);
        minY = Math.Min(currentY, minY);
        segments.Add(str);
    }

    public void MoveAll(int dx, int dy)
    {
        // The shift is the target in twips minus the stored minimum; for example, a converted
        // target of 100 and a minX of 40 move every segment by 60.
        int num = UnitConverter5.PointsToTwips(dx * scale) - minX;
        int num2 = UnitConverter5.PointsToTwips(dy * scale) - minY;
        if (num == 0 && num2 == 0)
        {
            return;
        }
        foreach (TextCursor cp in segments)
        {
            cp.Shift(num, num2);
        }
    }

    public int GetSegmentCount() => segments.Count;

    private TextCursor GetLastSegment()
    {
        // With no segments the index is -1, and the indexer returns null.
        return this[segments.Count - 1];
    }
}
