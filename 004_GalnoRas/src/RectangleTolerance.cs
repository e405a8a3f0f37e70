/*
 * Keeps one shared set of tolerance settings and uses them to test how a span or a position lies
 * against a rectangle's edges. Every check reads the singleton's current values, so a setter call
 * changes later results for all callers, and ApplyDefaults restores the starting values.
 * Horizontal checks use the larger of MinHeight and width times MinWidth as their tolerance.
 * Vertical checks use height times Ratio.
 */
using System;
using GalnoRas.Parser.Data;

internal sealed class RectangleTolerance
{

    #region Declarations

    private int _levelCount;
    private double _leftTolerance;
    private double _topTolerance;
    private double _rightTolerance;
    private double _bottomTolerance;
    private double _minWidth;
    private double _minHeight;
    private double _ratio;

    #endregion

    #region Instance

    /// <summary>
    /// Runs ApplyDefaults, so Instance starts with the default values.
    /// </summary>
    private RectangleTolerance()
    {
        ApplyDefaults();
    }

    /// <summary>
    /// The current configuration singleton
    /// </summary>
    public static readonly RectangleTolerance Instance = new RectangleTolerance();

    #endregion

    #region Configuration Properties

    public int GetLevelCount() { return _levelCount; }
    public void SetLevelCount(int value) { _levelCount = value; }
        
    public double GetLeftTolerance() { return _leftTolerance; }
    public void SetLeftTolerance(double value) { _leftTolerance = value; }

    public double GetTopTolerance() { return _topTolerance; }
    public void SetTopTolerance(double value) { _topTolerance = value; }

    public double GetRightTolerance() { return _rightTolerance; }
    public void SetRightTolerance(double value) {_rightTolerance = value; }

    public double GetBottomTolerance() { return _bottomTolerance; }
    public void SetBottomTolerance(double value) { _bottomTolerance = value; }

    public double GetMinWidth() { return _minWidth; }
    public void SetMinWidth(double value) { _minWidth = value; }

    public double GetMinHeight() { return _minHeight; }
    public void SetMinHeight(double value) { _minHeight = value; }

    public double GetRatio() { return _ratio; }
    public void SetRatio(double value) { _ratio = value; }

    #endregion

    #region Checks

    public bool IsOutsideLeft(Rectangle area, double start, double end)
    {
        // With Left 0 and width 20, the tolerance is max(2, 6) = 6. A span from 3 to 10 returns
        // true, because it starts within 6 of Left and ends beyond Left + 6. Ending at 5 returns
        // false.
        double tolerance = GetHorizontalTolerance(area);
        double offset = start - area.Left;
        return !(area.Left - end >= -tolerance) && offset <= tolerance;
    }

    public bool IsOutsideRight(Rectangle area, double start, double end)
    {
        double tolerance = GetHorizontalTolerance(area);
        // The result is true only when start lies more than the tolerance left of Right and end
        // comes within the tolerance of Right or passes it.
        double startOffset = area.Right - start;
        double endOffset = area.Right - end;
        if (startOffset <= tolerance)
        {
            return false;
        }
        return endOffset <= tolerance;
    }

    public bool IsOutsideTop(Rectangle area, double start, double end)
    {
        // With a height of 10 and the default ratio, the tolerance is 3. Start must be at most Top
        // + 3 and end must be beyond Top + 3.
        double tolerance = area.Size.Height * GetRatio();
        double offset = start - area.Top;
        return !(area.Top - end >= -tolerance) && offset <= tolerance;
    }

    public bool IsOutsideBottom(Rectangle area, double start, double end)
    {
        double tolerance = area.Size.Height * GetRatio();
        // This mirrors IsOutsideRight on the vertical axis, using the height-based tolerance.
        double startOffset = area.Bottom - start;
        double endOffset = area.Bottom - end;
        if (startOffset <= tolerance)
        {
            return false;
        }
        return endOffset <= tolerance;
    }

    public bool IsNearLeftEdge(Rectangle area, double start, double end)
    {
        double startOffset = start - area.Left;
        double endOffset = area.Right - end;
        double tolerance = GetHorizontalTolerance(area);
        // The result is true only when the span starts within the tolerance of Left and ends
        // within the tolerance of Right, so it covers nearly the full width.
        if (!(startOffset <= tolerance))
        {
            return false;
        }
        return endOffset <= tolerance;
    }

    public bool IsInsideVertical(Rectangle area, double top, double bottom)
    {
        // The result is true when top is not greater than area.Top and bottom is not less than
        // area.Bottom, meaning the range encloses the rectangle's vertical extent.
        if (!(top <= area.Top))
        {
            return false;
        }
        return area.Bottom <= bottom;
    }

    public bool IsWithinHorizontalSpan(Rectangle area, double position)
    {
        if (area.Left < position && position < area.Right)
        {
            double tolerance = GetHorizontalTolerance(area);
            // With Left 0, Right 20 and a tolerance of 6, position 10 gives min(10, 10) = 10 > 6,
            // which is true. Position 4 gives false.
            return Math.Min(area.Right - position, position - area.Left) > tolerance;
        }
        return false;
    }

    public bool IsWideEnough(Rectangle area)
    {
        double width = area.Size.Width;
        // Width is compared against the integer level count, which defaults to 10.
        return width >= GetLevelCount();
    }

    #endregion

    public void ApplyDefaults()
    {
        SetLevelCount(10);
        SetLeftTolerance(10d);
        SetTopTolerance(1.5);
        SetRightTolerance(2d);
        SetBottomTolerance(0.3);
        SetMinWidth(0.3);
        SetRatio(0.3);
        SetMinHeight(2d);
    }

    private double GetHorizontalTolerance(Rectangle area)
    {
        // With the defaults this returns 2 until the width passes about 6.67, after which it
        // returns 0.3 times the width.
        return Math.Max(GetMinHeight(), area.Size.Width * GetMinWidth());
    }
}
