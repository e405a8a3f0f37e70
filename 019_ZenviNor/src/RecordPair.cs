/*
 * Reads two Point2D6 values in order, First then Second, each from a fresh default.
 */
using System.IO;

internal struct RecordPair
{
    public Point2D6 First;
    public Point2D6 Second;

    public RecordPair Read(BinaryReader reader)
    {
        var point = default(Point2D6);
        First = point.ReadFrom(reader);
        point = default(Point2D6);
        Second = point.ReadFrom(reader);
        return this;
    }
}
