/*
 * Writes a FontObject's settings to a BinaryWriter in one fixed field order, so a reader must
 * consume them in the same sequence and widths.
 */
using System.IO;

internal sealed class StateSerializer : SerializerBase
{
    public StateSerializer()
    {
    }

    internal override void WriteState(BinaryWriter writer, Record4 req)
    {
        // Casting through object only unboxes or reference-converts, so any req that is not a
        // FontObject throws InvalidCastException here.
        FontObject filter = (FontObject)(object)req;
        writer.Write(filter.Mode());
        writer.Write(filter.Offset());
        writer.Write(filter.Threshold());
        writer.Write(filter.InvertThreshold());
        writer.Write(filter.Spacing());
        writer.Write(filter.Scale());
        writer.Write(filter.Angle());
        writer.Write(filter.Weight());
        // These four values are each written as a single byte.
        writer.Write((byte)filter.DirectionX());
        writer.Write((byte)filter.DirectionY());
        writer.Write((byte)filter.PatternSize());
        writer.Write((byte)filter.PlotCorners());
        writer.Write(filter.DilationCenterThreshold());
        writer.Write(filter.Stroke());
    }
}
