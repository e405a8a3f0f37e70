/*
 * Holds a version number and an array of points; the setters store the given array as is.
 */
using ZenviNor;

internal sealed class PointRecord : Element5
{
    private short version;
    private Point[] points;
    public short GetVersion() { return version; }
    public void SetVersion(short value) { version = value; }
    public Point[] GetPoints() { return points; }
    public void SetPoints(Point[] value) { points = value; }
}
