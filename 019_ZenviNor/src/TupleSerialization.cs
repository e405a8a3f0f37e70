/*
 * Reads and writes a ShapeState4 record as a fixed sequence of floats, ints and two points.
 * WriteRecord emits fields in the same order ReadRecord consumes them, so any change must be made
 * to both.
 */
using System.IO;

internal static class TupleSerialization
{
    public static ShapeState4 ReadRecord(BinaryReader reader)
    {
        ShapeState4 shape = new ShapeState4();
        shape.SetLeft(reader.ReadSingle());
        shape.SetTop(reader.ReadSingle());
        shape.SetWidth(reader.ReadSingle());
        // Any positive integer reads as visible, while zero or negative reads as hidden.
        // WriteRecord writes only 1 or 0.
        shape.SetVisible((reader.ReadInt32() > 0));
        // The caps and fill are stored as raw ints and cast to their enums without range checks.
        shape.SetStartCap((Paint)reader.ReadInt32());
        shape.SetEndCap((Paint)reader.ReadInt32());
        shape.SetFill((Format)reader.ReadInt32());
        shape.SetRotation(reader.ReadSingle());
        shape.SetOpacity(reader.ReadSingle());
        shape.SetOrigin(PointFIO.ReadPointF(reader));
        shape.SetAnchor(PointFIO.ReadPointF(reader));
        return shape;
    }

    public static void WriteRecord(ShapeState4 shape, BinaryWriter writer)
    {
        writer.Write(shape.GetLeft());
        writer.Write(shape.GetTop());
        writer.Write(shape.GetWidth());
        writer.Write(shape.GetVisible() ? 1 : 0);
        writer.Write((int)shape.GetStartCap());
        writer.Write((int)shape.GetEndCap());
        writer.Write((int)shape.GetFill());
        writer.Write(shape.GetRotation());
        writer.Write(shape.GetOpacity());
        PointFIO.WritePointF(shape.GetOrigin(), writer);
        PointFIO.WritePointF(shape.GetAnchor(), writer);
    }
}
