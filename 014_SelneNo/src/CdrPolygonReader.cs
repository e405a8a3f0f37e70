using System;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
using CdrObject = SelneNo.FileFormats.Cdr.Objects.CdrObject;
using CdrPolygon = SelneNo.FileFormats.Cdr.Objects.CdrPolygon;

/// <inheritdoc />
/// <summary>
/// Reads polygon points and point types.
/// </summary>
internal sealed class CdrPolygonReader : CdrObjectReader
{
    /// <summary>
    /// Reads the polygon data.
    /// </summary>
    /// <param name="reader">ReadStream</param>
    /// <param name="header">Header</param>
    /// <param name="obj">Object</param>
    /// <param name="chunkSize">size</param>
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader header,
        CdrObject obj, int chunkSize)
    {
        // Objects other than CdrPolygon are left untouched.
        var cParent = obj as CdrPolygon;

        if (cParent == null)
        {
            return;
        }

        // Get count
        var count = reader.ReadInt16();

        // Check to size
        var nPoints = 2 * (header.Precision == 16 ? 2 : 4) + 1;

        // Each point takes two scaled lengths plus one type byte. That is 2*2+1 = 5 bytes at
        // precision 16 and 2*4+1 = 9 bytes otherwise. The count is clamped to what the remaining
        // bytes can hold; for example, 100 bytes at precision 16 allow at most 20 points.
        if (count < 0 || count > reader.GetRemainingBytes()/nPoints)
        {
            count = (short) (reader.GetRemainingBytes()/nPoints);
        }

        // Skip flags
        reader.GetStream().Seek(2, System.IO.SeekOrigin.Current);

        // read points
        var points = new PointD[count];
        // All coordinates come first in the stream, followed by all type bytes, so the two loops
        // cannot be merged.
        var tags = new byte[count];
        for (var i = 0; i < count; i++)
        {
            points[i] = new PointD(reader.ReadScaledLength(header.Precision),
                // read X
                reader.ReadScaledLength(header.Precision)); // read Y
        }
        // read tags
        for (var i = 0; i < count; i++)
        {
            tags[i] = reader.ReadByteValue();
        }
        
        // Set in polygon
        cParent.Points = points;
        cParent.PointTypes = tags;
    }
}
