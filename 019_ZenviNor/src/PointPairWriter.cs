#pragma warning disable 1591

using System.IO;

/// <summary>
/// Pie record serialization class
/// </summary>
internal sealed class PointPairWriter : ValueSerializer3
{
    /// <summary>
    /// Serialization for the specified record.
    /// </summary>
    /// <param name="header">The record.</param>
    /// <param name="stream">output stream.</param>
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
        PieRecord pieRecord = (PieRecord) header;
        BinaryWriter writer = new BinaryWriter(stream);
        // Both angles are written as 32-bit floats in start, sweep order.
        writer.Write((float) pieRecord.GetStartAngle());
        writer.Write((float) pieRecord.GetSweepAngle());

        // The fill flag picks which serializer writes the brush; a reader must branch on the same
        // flag.
        if (pieRecord.GetFillFlag())
        {
            new UqsSerializer().WriteTo(pieRecord.GetBrush(), writer);
        }
        else
        {
            new Vector4Serializer().WriteTo(pieRecord.GetBrush(), writer);
        }
    }
}
