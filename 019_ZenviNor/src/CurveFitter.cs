/// <summary>
/// Steps a quadratic curve in fixed point.
/// </summary>
internal sealed class CurveFitter : LinkedPoint
{
    /// <summary>
    /// X1/Y1 hold the current point, X2/Y2 the current step, DX2/DY2 the amount added to that step
    /// per segment, and X4/Y4 the end point; Fit sets them and Refine advances them.
    /// </summary>
    private int x1;
    private int y1;
    private int x2;
    private int y2;
    private int dx2;
    private int dy2;
    private int x4;
    private int y4;

    public int GetX1()
    {
        return this.x1;
    }

    public void SetX1(int value)
    {
        this.x1 = value;
    }

    public int GetY1()
    {
        return this.y1;
    }

    public void SetY1(int value)
    {
        this.y1 = value;
    }

    public int GetX2()
    {
        return this.x2;
    }

    public void SetX2(int value)
    {
        this.x2 = value;
    }

    public int GetY2()
    {
        return this.y2;
    }

    public void SetY2(int value)
    {
        this.y2 = value;
    }

    public int GetDX2()
    {
        return this.dx2;
    }

    public void SetDX2(int value)
    {
        this.dx2 = value;
    }

    public int GetDY2()
    {
        return this.dy2;
    }

    public void SetDY2(int value)
    {
        this.dy2 = value;
    }

    public int GetX4()
    {
        return this.x4;
    }

    public void SetX4(int value)
    {
        this.x4 = value;
    }

    public int GetY4()
    {
        return this.y4;
    }

    public void SetY4(int value)
    {
        this.y4 = value;
    }

    public bool Fit(ArraySlice<Vector22> points, int level)
    {
        // Level 0 gives a scale of 64 and level 2 gives 256; the int casts truncate toward zero.
        float scale = 1 << (level + 6);
        int startX = (int)(points[0].X * scale);
        int startY = (int)(points[0].Y * scale);
        int controlX = (int)(points[1].X * scale);
        int controlY = (int)(points[1].Y * scale);
        int endX = (int)(points[2].X * scale);
        int endY = (int)(points[2].Y * scale);
        int mode = 1;
        // Points are ordered so Y grows from start to end, with mode -1 marking a swap; the
        // control point stays put, since a reversed quadratic keeps the same control point.
        if (startY > endY)
        {
            MathUtil2.Swap<int>(ref startX, ref endX);
            MathUtil2.Swap<int>(ref startY, ref endY);
            mode = -1;
        }

        int startRow = MathUtil2.RoundToRow(startY);
        int endRow = MathUtil2.RoundToRow(endY);
        // A curve that starts and ends in the same row returns false with no state changed.
        if (startRow == endRow)
        {
            return false;
        }

        // (2c - s - e) / 4 is the offset of the curve's midpoint from the chord's midpoint; e.g. s
        // = 0, c = 0, e = 8 gives (0 - 0 - 8) >> 2 = -2.
        int deviationX = ((controlX << 1) - startX - endX) >> 2;
        int deviationY = ((controlY << 1) - startY - endY) >> 2;
        level = ComputeLevel(deviationX, deviationY);
        // The level is clamped to 1..6, so Direction, 1 << level, splits the curve into 2 to 64
        // segments, and Phase, level - 1, is the shift Refine applies to each step.
        if (level == 0)
        {
            level = 1;
        }
        else if (level > 6)
        {
            level = 6;
        }

        this.SetMode((sbyte)mode);
        this.SetDirection((sbyte)(1 << level));
        this.SetPhase((byte)(level - 1));

        // Forward differencing: X2 is the first step and DX2 a constant added to it each segment,
        // so Refine walks the curve with only shifts and additions.
        int second = ScaleUp(startX - controlX - controlX + endX);
        int first = MathUtil2.Downscale(controlX - startX);
        this.SetX1(MathUtil2.Downscale(startX));
        this.SetX2(first + (second >> level));
        this.SetDX2(second >> (level - 1));

        second = ScaleUp(startY - controlY - controlY + endY);
        first = MathUtil2.Downscale(controlY - startY);
        this.SetY1(MathUtil2.Downscale(startY));
        this.SetY2(first + (second >> level));
        this.SetDY2(second >> (level - 1));

        this.SetX4(MathUtil2.Downscale(endX));
        this.SetY4(MathUtil2.Downscale(endY));
        return this.Refine();
    }

    public bool Refine()
    {
        int steps = this.GetDirection();
        int x = this.GetX1();
        int y = this.GetY1();
        int stepX = this.GetX2();
        int stepY = this.GetY2();
        int shift = this.GetPhase();
        int nextX;
        int nextY;
        bool done;
        do
        {
            // The last segment goes to the stored end point rather than the accumulated step, so
            // rounding drift cannot move the final point.
            if ((steps = steps - 1) > 0)
            {
                nextX = x + (stepX >> shift);
                stepX += this.GetDX2();
                nextY = y + (stepY >> shift);
                stepY += this.GetDY2();
            }
            else
            {
                nextX = this.GetX4();
                nextY = this.GetY4();
            }

            done = this.TryInitialize(x, y, nextX, nextY);
            x = nextX;
            y = nextY;
        }
        while (steps > 0 && !done);

        // State is written back so the next Refine call continues from the point reached, with
        // Direction holding the segments left; a true result from TryInitialize ends the walk
        // early.
        this.SetX1(nextX);
        this.SetY1(nextY);
        this.SetX2(stepX);
        this.SetY2(stepY);
        this.SetDirection((sbyte)steps);
        return done;
    }

    /// <summary>
    /// Multiplies by 512; for example 3 becomes 1536.
    /// </summary>
    private static int ScaleUp(int value)
    {
        return value << 9;
    }
}
