using System.IO;

/// <summary>
/// Reads and writes records holding bounds and point data.
/// </summary>
internal sealed class RecordFormatHandler : HeaderCodec
{
    #region Public Methods
    /// <summary>
    /// Reads the record.
    /// </summary>
    /// <param name="record">The record; replaced with the loaded record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="tables">The decoder tables.</param>
    /// <returns>True if the record was read.</returns>
    public override bool Read(ref CadEntityFlags record, BinaryReader reader, DecoderTables3 tables)
    {
        var st = new RecordData2(record);
        st.SetSize(reader.ReadInt32());
        st.SetKind((RecordKind4)reader.ReadInt32());
        st.SetBounds(RectangleFSerializer.ReadRectangleF(reader));
        // The point count comes before the points, and each reader takes the count itself.
        var size = reader.ReadInt32();
        // The point encoding is chosen by the record's flags, and Write makes the same choice, so
        // both sides must stay in step.
        if (st.IsCompressed())
        {
            st.SetPoints(PointCodec.ReadPoints(size, reader));
        }
        else if (st.IsExtended())
        {
            st.SetPoints(PointFStreams.ReadPoints(size, reader));
        }
        else
        {
            st.SetPoints(PointFIO.ReadPointFArray(size, reader));
        }

        record = st;
        return true;
    }
    /// <summary>
    /// Writes the record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="resources">The resources.</param>
    public override void Write(CadEntityFlags record, BinaryWriter writer, ResourceHolder7 resources)
    {
        // Any record that is not a RecordData2 becomes null and fails on the next line.
        RecordData2 st = record as RecordData2;
        writer.Write(st.GetSize());
        writer.Write((int)st.GetKind());
        RectangleFSerializer.WriteRectangleF(st.GetBounds(), writer);
        // Writes the count of the point array, not any stored size, so that count and points
        // always agree.
        writer.Write(st.GetPoints().Length);
        if (st.IsCompressed())
        {
            PointCodec.WritePoints(st.GetPoints(), writer);
        }
        else if (st.IsExtended())
        {
            PointFStreams.WritePoints(st.GetPoints(), writer);
        }
        else
        {
            PointFIO.WritePointFArray(st.GetPoints(), writer);
        }
    }
    #endregion
}
