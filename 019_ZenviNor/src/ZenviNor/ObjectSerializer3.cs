/*
 * Reads and writes a bounds shape as a rectangle, a 32-bit point count and then that many points;
 * Write emits the same order Read expects.
 */
using System.IO;

namespace ZenviNor
{
    internal sealed class ObjectSerializer3 : RecordSerializer4
    {
        public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
        {
            BoundsShape shape = new BoundsShape(value);
            shape.SetBounds(RectangleIO.ReadRect(reader));
            int count = reader.ReadInt32();
            shape.SetPoints(PointIO.ReadPoints(count, reader));
            // The caller's value is replaced by a new BoundsShape built from it, and true is
            // returned whenever no read throws.
            value = shape;
            return true;
        }

        public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
        {
            BoundsShape shape = value as BoundsShape;
            RectangleIO.WriteRect(writer, shape.GetBounds());
            writer.Write(shape.GetPoints().Length);
            PointIO.WritePoints(writer, shape.GetPoints());
        }
    }
}
