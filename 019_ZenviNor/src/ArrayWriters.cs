/*
 * Serializes three kinds of element arrays to a BinaryWriter, each through its own element
 * serializer, writing the elements back to back with no length prefix, so a reader must learn the
 * count some other way.
 */
using System.IO;

internal static class ArrayWriters
{
    internal static void WriteJsiArray(BinaryWriter writer, IntegerPoint[] points)
    {
        // A null array writes no bytes, the same as an empty one.
        if (points != null)
        {
            PairSerializer4 serializer = new PairSerializer4();
            foreach (IntegerPoint point in points)
                serializer.WriteTo(writer, point);
        }
    }

    internal static void WriteGgoArray(BinaryWriter writer, ShortPoint[] points)
    {
        if (points != null)
        {
            PairWriter2 serializer = new PairWriter2();
            foreach (ShortPoint point in points)
                serializer.WriteTo(writer, point);
        }
    }

    internal static void WriteUsfArray(BinaryWriter writer, GridBox[] boxes)
    {
        if (boxes != null)
        {
            BrushWriter2 serializer = new BrushWriter2();
            foreach (GridBox box in boxes)
                serializer.WriteTo(writer, box);
        }
    }
}
