/// <summary>
/// Read wraps the given table in a new BoundsHolder4, fills its bounds from a rectangle in the
/// stream and hands that wrapper back through the ref argument. Write casts the table back to
/// BoundsHolder4 and writes its bounds, so it expects a table built that way.
/// </summary>
internal sealed class ChunkSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 table, System.IO.BinaryReader streamReader, DecoderTables3 colorReader)
    {
        BoundsHolder4 grayTable = new BoundsHolder4(table);

        grayTable.SetBounds(RectangleIO.ReadRect(streamReader));

        table = grayTable;
        return true;
    }

    public override void Write(ImageWrapper2 table, System.IO.BinaryWriter streamWriter, ResourceHolder7 writer)
    {
        BoundsHolder4 grayTable = table as BoundsHolder4;
        RectangleIO.WriteRect(streamWriter, grayTable.GetBounds());
    }
}
