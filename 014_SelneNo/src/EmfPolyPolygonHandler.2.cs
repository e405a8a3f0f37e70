using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPolyPolygonHandler : EmfRecordHandler2
{
    #region Public Methods and Operators

    /// <summary>
    /// Reads the record.
    /// </summary>
    /// <param name="state">
    /// The state.
    /// </param>
    /// <param name="reader">
    /// The reader.
    /// </param>
    /// <param name="context">
    /// The context.
    /// </param>
    /// <returns>
    /// The bool.
    /// </returns>
    public override bool ReadRecord(ref EmfRecord state, BinaryReader reader, EmfPlusObjectState context)
    {
        // The new record is built from the incoming base record and replaces state only after
        // everything has been read.
        var newState = new EmfPolyPolygon(state);

        newState.Bounds = RectangleSerializer.ReadRectangle(reader);
        var numberOfPolygons = reader.ReadInt32();
        // The total point count is read only to advance the stream. The per-polygon counts decide
        // how many points are read.
        var numberOfPoint = reader.ReadInt32();
        // A negative count, or more 4-byte counts than the seekable stream has left, is treated as
        // truncation. Non-seekable streams skip the upper bound.
        if (numberOfPolygons < 0
            || (reader.BaseStream.CanSeek
                && numberOfPolygons > (reader.BaseStream.Length - reader.BaseStream.Position) / sizeof(int)))
        {
            throw new EndOfStreamException();
        }

        // Each polygon's point count comes first, followed by the jagged point data.
        var countPoint = BinaryHelpers.ReadIntArray(numberOfPolygons, reader);
        // A negative per-polygon count, or more points than the seekable stream has bytes left, is
        // treated as truncation.
        long totalPoints = 0;
        foreach (var count in countPoint)
        {
            if (count < 0)
            {
                throw new EndOfStreamException();
            }

            totalPoints += count;
        }

        if (reader.BaseStream.CanSeek
            && totalPoints > reader.BaseStream.Length - reader.BaseStream.Position)
        {
            throw new EndOfStreamException();
        }

        newState.APoints = PointIO.ReadPointJagged(countPoint, reader);

        state = newState;

        return true;
    }

    /// <summary>
    /// The write data.
    /// </summary>
    /// <param name="state">
    /// The state.
    /// </param>
    /// <param name="writer">
    /// The writer.
    /// </param>
    /// <param name="context">
    /// The context.
    /// </param>
    public override void WriteRecord(EmfRecord state, BinaryWriter writer, RecordWriteContext context)
    {
        var actualData = state as EmfPolyPolygon;

        RectangleSerializer.WriteRectangle(writer, actualData.Bounds);
        // The write order mirrors the read order: bounds, polygon count, total points, per-polygon
        // counts, then points.
        writer.Write(actualData.APoints.Length);
        writer.Write(BinaryHelpers.CountPoints(actualData.APoints));
        BinaryHelpers.WritePointCounts(writer, actualData.APoints);

        PointIO.WritePointJagged(writer, actualData.APoints);
    }

    #endregion
}
