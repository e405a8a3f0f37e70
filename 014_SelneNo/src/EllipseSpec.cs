/*
 * Drawing object holding an x and y offset that are fixed at construction and read back through
 * two getters.
 */
using SelneNo;

internal sealed class EllipseSpec : DrawingObject {
    private double offsetX;
    private double offsetY;

    public EllipseSpec(double x, double y)
    {
        offsetX = x;
        offsetY = y;
    }

    public double GetOffsetX()
    {
        return offsetX;
    }

    public double GetOffsetY()
    {
        return offsetY;
    }
}
