using System;

/// <summary>
/// Clips two-point segments against an axis-aligned box whose Top is less than Bottom.
/// </summary>
internal static class LineClipper
{

    /// <summary>
    /// Returns the index of the last written point (0 when rejected); the destination must hold up
    /// to four points.
    /// </summary>
    internal static int ClipPolyline(Vector22[] vertices, FloatRect2 clippingBox, ref Vector22[] destinationVertices)
    {
        Vector22[] sourceVertices;
        int j, k;

        // j is the lower-y end and k the higher-y end.
        if (vertices[0].Y < vertices[1].Y)
        {
            j = 0; k = 1;
        }
        else
        {
            j = 1; k = 0;
        }

        // check if the segment lies entirely above the box
        if (vertices[k].Y <= clippingBox.Top) return 0;
        if (vertices[j].Y >= clippingBox.Bottom) return 0; // check if it lies entirely below

        sourceVertices = new Vector22[2];
        // Works on a copy so the caller's vertices stay unchanged.
        System.Array.Copy(vertices, sourceVertices, 2);

        // shift the min-y point
        if (vertices[j].Y < clippingBox.Top)
            sourceVertices[j].Set(XAtY(vertices, clippingBox.Top), clippingBox.Top);

        // shift the max-y point
        if (sourceVertices[k].Y > clippingBox.Bottom)
            sourceVertices[k].Set(XAtY(vertices, clippingBox.Bottom), clippingBox.Bottom);

        ArraySlice<Vector22> clipped = null;
        int num = 1; // this will be the count - 1
        bool reversed;

        {
            // determine which end is left and which is right
            if (vertices[0].X < vertices[1].X)
            {
                j = 0;
                k = 1;
                reversed = false;
            }
            else
            {
                j = 1;
                k = 0;
                reversed = true;
            }

            // check if the segment lies to the left
            if (sourceVertices[k].X <= clippingBox.Left)
            {
                sourceVertices[0].X = sourceVertices[1].X = clippingBox.Left; // move the entire segment onto the left edge
                clipped = new ArraySlice<Vector22>(sourceVertices, 0, sourceVertices.Length);
                reversed = false;
            }
            else
            {
                // check if it lies to the right
                if (sourceVertices[j].X >= clippingBox.Right)
                {
                    sourceVertices[0].X = sourceVertices[1].X = clippingBox.Right; // move the entire segment onto the right edge
                    clipped = new ArraySlice<Vector22>(sourceVertices, 0, sourceVertices.Length);
                    reversed = false;
                }
                else
                {
                    // A segment crossing a side edge becomes up to four points: the edge at the
                    // original y, the crossing, and the same on the other side.
                    Vector22[] rectangleVertices;
                    rectangleVertices = new Vector22[4];
                    int rectVerticesCount = 0;
                    if (sourceVertices[j].X < clippingBox.Left)
                    {
                        rectangleVertices[rectVerticesCount].Set(clippingBox.Left, sourceVertices[j].Y);
                        rectVerticesCount++;
                        rectangleVertices[rectVerticesCount].Set(clippingBox.Left, YAtX(sourceVertices, clippingBox.Left));
                    }
                    else
                        rectangleVertices[rectVerticesCount] = sourceVertices[j];
                    rectVerticesCount++;
                    if (sourceVertices[k].X > clippingBox.Right)
                    {
                        rectangleVertices[rectVerticesCount].Set(clippingBox.Right, YAtX(sourceVertices, clippingBox.Right));
                        rectVerticesCount++;
                        rectangleVertices[rectVerticesCount].Set(clippingBox.Right, sourceVertices[k].Y);
                    }
                    else
                        rectangleVertices[rectVerticesCount] = sourceVertices[k];

                    // num becomes 1, 2 or 3, matching how many side edges were crossed.
                    num = rectVerticesCount;
                    clipped = new ArraySlice<Vector22>(rectangleVertices, 0, rectangleVertices.Length);
                }
            }
        }

        // Reversal writes points back in the caller's original end order.
        if (reversed)
        {
            for (k = 0; k <= num; k++)
                destinationVertices[num - k] = clipped[k];
        }
        else
        {
            System.Array.Copy(clipped.ToArray(), destinationVertices, num + 1);
        }
        return num;
    }

    /// <summary>
    /// Returns false when nothing of the segment is visible; otherwise writes two clipped
    /// endpoints.
    /// </summary>
    internal static bool TryClipSegment(Vector22[] sourceVertices, FloatRect2 clippingBox, Vector22[] destinationVertices)
    {
        Vector22[] tableVertices;
        FloatRect2 t2;
        int i, j;

        t2 = default(FloatRect2);
        // Bounds are taken from at most the first three points.
        var tmpArr = new Vector22[sourceVertices.Length < 3 ? sourceVertices.Length : 3];
        System.Array.Copy(sourceVertices, tmpArr, tmpArr.Length);

        t2.SetFromPoints(new System.Collections.Generic.List<Vector22>(tmpArr));

        // Fully inside needs no clipping, and copying is skipped when source and destination are
        // the same array.
        if (Contains(clippingBox, t2))
        {
            if (sourceVertices != destinationVertices)
                System.Array.Copy(sourceVertices, destinationVertices, 2);
            return true;
        }


        // Touching an edge only rejects when the segment has extent along that axis.
        if (
            IsBefore(t2.Right, clippingBox.Left, t2.Width()) ||
            IsBefore(clippingBox.Right, t2.Left, t2.Width()) ||
            IsBefore(t2.Bottom, clippingBox.Top, t2.Height()) ||
            IsBefore(clippingBox.Bottom, t2.Top, t2.Height())
            )
            return false; // trivial rejections

        // Find the end points so that (i) is the end point which has the smaller y-value and (j) is the larger y-end point.
        if (sourceVertices[0].Y < sourceVertices[1].Y)
        {
            i = 0;
            j = 1;
        }
        else
        {
            i = 1;
            j = 0;
        }

        tableVertices = new Vector22[2];
        System.Array.Copy(sourceVertices, tableVertices, 2);

        if (tableVertices[i].Y < clippingBox.Top)
            tableVertices[i].Set(XAtY(sourceVertices, clippingBox.Top), clippingBox.Top); // correct the y min coordinate
        if (tableVertices[j].Y > clippingBox.Bottom)
            tableVertices[j].Set(XAtY(sourceVertices, clippingBox.Bottom), clippingBox.Bottom); // correct the y max coordinate

        // Find the end points so that (i) is the end point which has the smaller x-value and (j) is the larger x-end point.
        if (tableVertices[0].X < tableVertices[1].X)
        {
            i = 0;
            j = 1;
        }
        else
        {
            i = 1;
            j = 0;
        }

        // A vertical segment on an edge is still kept; only a segment with x extent is rejected.
        if (tableVertices[j].X <= clippingBox.Left || tableVertices[i].X >= clippingBox.Right)
        {
            if (tableVertices[i].X < tableVertices[j].X)
                return false; // it need not be displayed
        }

        if (tableVertices[i].X < clippingBox.Left)
            tableVertices[i].Set(clippingBox.Left, YAtX(sourceVertices, clippingBox.Left));

        {
            if (tableVertices[j].X > clippingBox.Right)
                tableVertices[j].Set(clippingBox.Right, YAtX(sourceVertices, clippingBox.Right));

            System.Array.Copy(tableVertices, destinationVertices, tableVertices.Length);
            return true;
        }
    }

    /// <summary>
    /// Clamped to the segment's x range so rounding cannot push a point past the ends.
    /// </summary>
    static float XAtY(Vector22[] vertices, float yValue)
    {
        if (MathUtil2.IsZero(vertices[1].Y - vertices[0].Y))
            return MathUtil2.Average(vertices[0].X, vertices[1].X); // no slope; return the middle of the two x's
        System.Double x1 = vertices[0].X, y1 = vertices[0].Y, x2 = vertices[1].X, y2 = vertices[1].Y;
        return (float)Clamp(x1 + (yValue - y1) * (x2 - x1) / (y2 - y1), x1, x2);
    }

    static float YAtX(Vector22[] vertices, float xValue)
    {
        // no slope since the x values are the same; then average the two y's
        if (MathUtil2.IsZero(vertices[1].X - vertices[0].X))
            return MathUtil2.Average(vertices[0].Y, vertices[1].Y);

        System.Double x1 = vertices[0].X, y1 = vertices[0].Y, x2 = vertices[1].X, y2 = vertices[1].Y;
        return (float)(y1 + (xValue - x1) * (y2 - y1) / (x2 - x1));
    }

    /// <summary>
    /// Accepts bounds in either order.
    /// </summary>
    static double Clamp(double doubleVal, double minVal, double maxVal)
    {
        if (maxVal < minVal)
            MathUtil2.Swap(ref minVal, ref maxVal); // make sure ordering is ok

        if (doubleVal < minVal) doubleVal = minVal;
        else if (doubleVal > maxVal) doubleVal = maxVal; return doubleVal;
    }

    // check if target box is completely within container box
    static bool Contains(FloatRect2 container, FloatRect2 target)
    {
        return (container.Left <= target.Left &&
            container.Top <= target.Top &&
            container.Right >= target.Right &&
            container.Bottom >= target.Bottom);
    }

    /// <summary>
    /// True when end is before start, or equal to it while the span is non-empty.
    /// </summary>
    static bool IsBefore(float end, float start, float size)
    {
        return end < start || (end == start && size > 0f);
    }
} //End of class
