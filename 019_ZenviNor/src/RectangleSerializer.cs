/// <summary>
///     Reads and writes a bounding rectangle record
/// </summary>
internal sealed class RectangleSerializer : ChunkWriterBase
{
    /// <summary>
    ///     Reads the rectangle and stores it as the bounds of the target
    /// </summary>
    /// <param name="wmfRecord">
    ///     Object that receives the rectangle
    /// </param>
    /// <param name="reader">
    ///     Reader object used to read record data
    /// </param>
    /// <param name="graphics">
    ///     record to read
    /// </param>
    public override void WriteChunk(Element5 wmfRecord, BinaryStreamReader2 reader,
        PositionedRecord graphics)
    {
        var wmfImage = wmfRecord as BoundsHolder;
        // Any target other than a BoundsHolder is rejected with an exception naming both types.
        if (!(wmfRecord is BoundsHolder))
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + wmfRecord.GetType().Name);

        // Fields are stored in the order bottom, right, top, left, each a signed 16-bit value.
        var bottom = reader.ReadInt16();
        var right = reader.ReadInt16();
        var top = reader.ReadInt16();
        var left = reader.ReadInt16();
        // Width and height are derived from the edges: left 10, right 110 gives width 100; top 20,
        // bottom 70 gives height 50.
        var width = right - left;
        var height = bottom - top;
        wmfImage.SetBounds(new ZenviNor.Rectangle(left, top, width, height));
    }

    /// <summary>
    ///     Writes record
    /// </summary>
    /// <param name="record">
    ///     Object whose bounds are written
    /// </param>
    /// <param name="writer">
    ///     Writer object used to write the rectangle
    /// </param>
    public override void WriteHeader(Element5 record, BinaryRecordWriter7 writer)
    {
        var wmfImage = record as BoundsHolder;
        if (wmfImage == null)
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + record.GetType().Name);

        // Bounds are written in reversed field order, matching the order read above.
        writer.WriteRectangleReversed(wmfImage.GetBounds());
    }
}
