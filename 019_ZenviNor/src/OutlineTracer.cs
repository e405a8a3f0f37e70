/// <summary>
/// Turns the points held in a SegmentGrid into a ShapeGroup of closed paths, negating each point's
/// stride to get its Y. Points flagged tiled or dirty become plain points. Any other point becomes
/// a curve segment that ends on the following point if that one is tiled, or else on a midpoint
/// built halfway to it. The _start field is shared by BuildOutline and ReplaceStart. After a point
/// reporting IsPlanar, ReplaceStart returns the old start so the path goes back to it, and installs
/// the next point as the new start. The four short bounds and the grid are only stored and handed
/// out here.
/// </summary>
internal sealed class OutlineTracer
{
    private BitmapDimensions _start;
    private readonly SegmentGrid _grid;
    private short _left;
    private short _top;
    private short _right;
    private short _bottom;

    /// <summary>
    /// The grid scale is 1024 divided by size, so 512 gives 2; because this is float division, a
    /// size of 0 gives infinity rather than throwing.
    /// </summary>
    public OutlineTracer(int size)
    {
        _grid = new SegmentGrid(1024f / size);
    }

    public short GetLeft()
    {
        return _left;
    }

    public void SetLeft(short value)
    {
        _left = value;
    }

    public short GetTop()
    {
        return _top;
    }

    public void SetTop(short value)
    {
        _top = value;
    }

    public short GetRight()
    {
        return _right;
    }

    public void SetRight(short value)
    {
        _right = value;
    }

    public short GetBottom()
    {
        return _bottom;
    }

    public void SetBottom(short value)
    {
        _bottom = value;
    }

    public SegmentGrid GetGrid()
    {
        return _grid;
    }

    /// <summary>
    /// Returns an empty group when the grid has no first point; otherwise the first subpath opens
    /// with that point, marked dirty.
    /// </summary>
    public ShapeGroup BuildOutline()
    {
        BitmapDimensions current;
        int index;
        BitmapDimensions previous;
        PathGeometry3 path;
        BitmapDimensions next;
        ShapeGroup group = new ShapeGroup();
        path = new PathGeometry3();
        _start = _grid[0];
        if (_start == null)
        {
            return group;
        }

        _start.SetDirty(true);
        previous = _start;
        path.AddChild(new PointSequence3(new double[] { _start.GetDepth(), -_start.GetStride() }));

        for (index = 1; index <= _grid.GetCount(); index++)
        {
            // At the end of the grid, or after a planar point, ReplaceStart returns the subpath
            // start. That start was marked dirty, so the branch below emits it as a plain point
            // that leads the path back to where it began.
            current = index >= _grid.GetCount() || previous.IsPlanar() ? ReplaceStart(_grid[index]) : _grid[index];

            if (current.IsTiled() || current.IsDirty())
            {
                path.AddChild(new PointSequence3(new double[] { current.GetDepth(), -current.GetStride() }));
            }
            else
            {
                // Looks one point ahead using the same rule, so a curve can end on the following
                // point or on the subpath start.
                next = index + 1 >= _grid.GetCount() || current.IsPlanar() ? ReplaceStart(_grid[index + 1]) : _grid[index + 1];
                if (next.IsTiled())
                {
                    path.AddChild(new BezierSegment(
                        new Vector3D2(previous.GetDepth(), -previous.GetStride()),
                        new Vector3D2(current.GetDepth(), -current.GetStride()),
                        new Vector3D2(next.GetDepth(), -next.GetStride())));
                    previous = current;
                    current = next;
                    // The lookahead point was used as the curve end, so the loop skips over it.
                    index++;
                }
                else
                {
                    // Takes half the step, rounded to an int: current depth 10 and next depth 20
                    // give dx 5, so 15 is passed as the third constructor argument and the curve
                    // ends halfway.
                    int dx = BinaryUtil.RoundToInt((next.GetDepth() - current.GetDepth()) / 2f);
                    int dy = BinaryUtil.RoundToInt((next.GetStride() - current.GetStride()) / 2f);
                    var midpoint = new BitmapDimensions(dx, dy, current.GetDepth() + dx, current.GetStride() + dy, true, false);
                    path.AddChild(new BezierSegment(new Vector3D2(previous.GetDepth(), -previous.GetStride()), new Vector3D2(current.GetDepth(), -current.GetStride()),
                        new Vector3D2(midpoint.GetDepth(), -midpoint.GetStride())));
                    previous = current;
                    current = midpoint;
                }
            }

            if (previous.IsPlanar())
            {
                // Stores the finished subpath in the group, then rereads the grid at index so the
                // next step carries on from that point.
                path = ClosePath(path, group);
                if (index < _grid.GetCount())
                {
                    current = _grid[index];
                }
            }

            previous = current;
        }

        if (_start != null)
        {
            path.AddChild(new PointSequence3(new double[] { _start.GetDepth(), -_start.GetStride() }));
        }

        ClosePath(path, group);

        return group;
    }

    private static PathGeometry3 ClosePath(PathGeometry3 path, ShapeGroup group)
    {
        path.SetClosed(true);
        group.AddChild(path);
        return new PathGeometry3();
    }

    private BitmapDimensions ReplaceStart(BitmapDimensions point)
    {
        BitmapDimensions previousStart = _start;
        // A null point leaves the start unchanged and returns it again.
        if (point != null)
        {
            _start = point;
            _start.SetDirty(true);
            return previousStart;
        }

        return previousStart;
    }
}
