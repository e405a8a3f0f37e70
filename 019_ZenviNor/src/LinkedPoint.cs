/*
 * Builds fixed-point edge entries from pairs of points and orders them into a doubly linked
 * sequence. InitializeFromPoints or TryInitialize converts two endpoints to integers, and both
 * record a starting x, a per-level step and the first and last level the edge covers. CompareTo
 * sorts entries by level, then start x, mode and span. LinkSequence then chains a sorted list
 * through the previous and next links.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal class LinkedPoint : IComparable<LinkedPoint>
{
    private int startX;
    private int span;
    private int level;
    private int maxLevel;
    private sbyte direction;
    private byte phase;
    private byte flag;
    private sbyte mode;
    private LinkedPoint previous;
    private LinkedPoint next;

    public int GetStartX()
    {
        return startX;
    }

    public void SetStartX(int value)
    {
        startX = value;
    }

    public int GetSpan()
    {
        return span;
    }

    public void SetSpan(int value)
    {
        span = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public int GetMaxLevel()
    {
        return maxLevel;
    }

    public void SetMaxLevel(int value)
    {
        maxLevel = value;
    }

    public sbyte GetDirection()
    {
        return direction;
    }

    public void SetDirection(sbyte value)
    {
        direction = value;
    }

    public byte GetPhase()
    {
        return phase;
    }

    public void SetPhase(byte value)
    {
        phase = value;
    }

    public byte GetFlag()
    {
        return flag;
    }

    public void SetFlag(byte value)
    {
        flag = value;
    }

    public sbyte GetMode()
    {
        return mode;
    }

    public void SetMode(sbyte value)
    {
        mode = value;
    }

    public LinkedPoint GetPrevious()
    {
        return previous;
    }

    public void SetPrevious(LinkedPoint value)
    {
        previous = value;
    }

    public LinkedPoint GetNext()
    {
        return next;
    }

    public void SetNext(LinkedPoint value)
    {
        next = value;
    }

    /// <summary>
    /// Needs at least one entry, since index 0 throws on an empty list; a single entry ends up with
    /// both links null.
    /// </summary>
    public static void LinkSequence(List<LinkedPoint> shapeEntries)
    {
        shapeEntries[0].SetPrevious(null);
        shapeEntries[shapeEntries.Count - 1].SetNext(null);
        for (int i = 1; i < shapeEntries.Count; i++)
        {
            shapeEntries[i - 1].SetNext(shapeEntries[i]);
            shapeEntries[i].SetPrevious(shapeEntries[i - 1]);
        }
    }

    /// <summary>
    /// Compares entries for sorting.
    /// </summary>
    public int CompareTo( LinkedPoint other)
    {
        // Each later key is compared only when all earlier keys tie; mode is compared as a signed
        // value, so a -1 entry sorts before a 1 entry at the same level and x.
        int value1 = this.GetLevel();
        int value2 = other.GetLevel();

        if (value1 == value2)
        {
            value1 = this.GetStartX();
            value2 = other.GetStartX();
            if (value1 == value2)
            {
                value1 = this.GetMode();
                value2 = other.GetMode();

                if (value1 == value2)
                {
                    value1 = this.GetSpan();
                    value2 = other.GetSpan();
                }
            }
        }

        if (value1 < value2)
        {
            return -1;
        }
        else if (value1 > value2)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Initializes the entry from two points.
    /// </summary>
    /// <param name="point0">First point.</param>
    /// <param name="point1">Second point.</param>
    /// <param name="shift">Bit shift amount.</param>
    public bool InitializeFromPoints(Vector22 point0, Vector22 point1, int shift)
    {
        int x0;
        int y0;
        int x1;
        int y1;

        // The + binds before <<, so the scale is 1 << (shift + 6). Example: shift 0 gives 64, so
        // the point (1.5, 2.25) becomes x0 96 and y0 144.
        float scale = 1 << shift + 6;
        x0 = (int)(point0.X * scale);
        y0 = (int)(point0.Y * scale);
        x1 = (int)(point1.X * scale);
        y1 = (int)(point1.Y * scale);

        int downFlag;
        // Endpoints are swapped so y0 holds the smaller value, and mode keeps the original
        // direction as -1 or 1.
        if (y0 > y1)
        {
            MathUtil2.Swap(ref x0, ref x1);
            MathUtil2.Swap(ref y0, ref y1);
            downFlag = -1;
        }
        else
        {
            downFlag = 1;
        }

        int y0i = MathUtil2.Ceil(y0);
        int y1i = MathUtil2.Ceil(y1);
        // An edge whose endpoints map to the same level covers no level and is rejected; since
        // equal y values always give equal levels, this also keeps y1 - y0 nonzero for the Divide
        // below.
        if (y0i == y1i)
        {
            return false;
        }

        int tick = MathUtil2.Divide(x1 - x0, y1 - y0);
        // x is the distance from y0 up to (y0i << 6) + 32, and the start x is x0 advanced by the
        // slope over that distance.
        int x = (y0i << 6) + 32 - y0;

        SetStartX(MathUtil2.ToFixed(x0 + MathUtil2.Multiply(tick, x)));
        SetSpan(tick);
        SetLevel(y0i);
        // The last level is one below y1i, so the edge covers levels y0i through y1i - 1.
        SetMaxLevel(y1i - 1);
        SetPhase(0);
        SetDirection(0);
        SetMode((sbyte)downFlag);
        return true;
    }

    protected static int ComputeLevel(int dx, int dy)
    {
        int norm = ApproximateLength(dx, dy);
        // Adding 16 before shifting right by 5 rounds to the nearest multiple of 32; on the next
        // line subtraction binds before >>, giving (32 - CountLeadingZeros(norm)) >> 1.
        norm = (norm + 16) >> 5;
        return 32 - MathUtil2.CountLeadingZeros(norm) >> 1;
    }

    /// <summary>
    /// Inputs are shifted right by 10 before the same computation as InitializeFromPoints; unlike
    /// it, the endpoints are not swapped and phase, direction and mode are left unchanged.
    /// </summary>
    protected bool TryInitialize(int x0, int y0, int x1, int y1)
    {
        y0 >>= 10;
        y1 >>= 10;
        int y0i = MathUtil2.Ceil(y0);
        int y1i = MathUtil2.Ceil(y1);
        if (y0i == y1i)
        {
            return false;
        }
        x0 >>= 10;
        x1 >>= 10;
        int tick = MathUtil2.Divide(x1 - x0, y1 - y0);
        int x = (y0i << 6) + 32 - y0;
        SetStartX(MathUtil2.ToFixed(x0 + MathUtil2.Multiply(tick, x)));
        SetSpan(tick);
        SetLevel(y0i);
        SetMaxLevel(y1i - 1);
        return true;
    }

    private static int ApproximateLength(int delx, int dely)
    {
        // Approximates the length as the larger absolute component plus half the smaller. Example:
        // (3, -4) gives 4 + 1 = 5, and (10, 4) gives 10 + 2 = 12.
        delx = System.Math.Abs(delx);
        dely = System.Math.Abs(dely);
        if (delx > dely)
        {
            delx += dely >> 1;
        }
        else
        {
            delx = dely + (delx >> 1);
        }
        return delx;
    }
}
