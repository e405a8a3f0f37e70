/*
 * Stores a point's coordinates and a snap flag, and rounds the coordinates to whole numbers on
 * request.
 */
using System;
internal sealed class SnapPoint
{
    private bool snapEnabled;
    private double x;
    private double y;
    public SnapPoint(bool snapEnabled, double x, double y)
    {
        this.SetSnapEnabled(snapEnabled);
        this.SetX(x);
        this.SetY(y);
    }
    public void SnapToGrid()
    {
        // Math.Round rounds halves to even; the tiny offset sends halves upward, so 2.5 becomes 3
        // and -2.5 becomes -2.
        this.SetX(Math.Round(this.GetX() + 1E-06));
        this.SetY(Math.Round(this.GetY() + 1E-06));
    }
    public bool IsSnapEnabled()
    {
        return this.snapEnabled;
    }
    public void SetSnapEnabled(bool snapEnabled)
    {
        this.snapEnabled = snapEnabled;
    }
    public double GetX()
    {
        return this.x;
    }
    /// <summary>
    /// Only the constructor and SnapToGrid change coordinates.
    /// </summary>
    private void SetX(double x)
    {
        this.x = x;
    }
    public double GetY()
    {
        return this.y;
    }
    private void SetY(double y)
    {
        this.y = y;
    }
}
