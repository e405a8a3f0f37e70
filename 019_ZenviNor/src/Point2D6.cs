/*
 * Holds an X, Y pair of doubles, read in that order from a BinaryReader.
 */
using System.IO;

internal struct Point2D6
{
    public double X;

    public double Y;

    public Point2D6 ReadFrom(BinaryReader r)
    {
        X = r.ReadDouble();
        Y = r.ReadDouble();
        return this;
    }
}
