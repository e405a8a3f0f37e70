/*
 * Writes the four values of a packed-bounds record to a stream, first to fourth, and reports
 * success.
 */
using System.IO;

/// <summary>
/// Writes packed bounds to a stream.
/// </summary>
internal sealed class RecordWriter8 : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        PackedBounds2 bounds = (PackedBounds2)record;
        // The writer is not disposed, so the stream stays open for the caller.
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(bounds.GetFirstValue());
        writer.Write(bounds.GetSecondValue());
        writer.Write(bounds.GetThirdValue());
        writer.Write(bounds.GetFourthValue());
        return true;
    }
}
