/// <summary>
/// Reads and writes an image-tiling record. The layout is: a rectangle, a source code as an int, X
/// and Y scale as floats, an int tile count, and then one tag per tile. Both directions measure the
/// tag codec base from 8 bytes before the current stream position.
/// </summary>
internal sealed class RecordSerializer13 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 inp, System.IO.BinaryReader reader, DecoderTables3 context)
    {
        var recordStart = reader.BaseStream.Position - 8;
        var tiling = new ImageTiling(inp);
        tiling.SetBounds(RectangleIO.ReadRect(reader));
        tiling.SetSource((Pen2)reader.ReadInt32());
        tiling.SetScaleX(reader.ReadSingle());
        tiling.SetScaleY(reader.ReadSingle());
        var tileCount = reader.ReadInt32();
        // Rejects negative counts. On seekable streams, it also rejects counts larger than the
        // bytes left: with 100 bytes left, a count of 200 throws InvalidDataException before the
        // array is allocated.
        if (tileCount < 0 || (reader.BaseStream.CanSeek && tileCount > reader.BaseStream.Length - reader.BaseStream.Position)) { throw new System.IO.InvalidDataException(); }
        var tiles = new ShapeState3[tileCount];
        for (var i = 0; i < tiles.Length; i++) { tiles[i] = new TiffTagCodec(recordStart, 1).ReadTag(reader); }

        tiling.SetTiles(tiles);
        // The passed-in wrapper is replaced by the new tiling object, so callers see the decoded
        // type through the ref.
        inp = tiling;
        return true;
    }

    public override void Write(ImageWrapper2 inp, System.IO.BinaryWriter writer, ResourceHolder7 context)
    {
        ImageTiling header = inp as ImageTiling;

        // More than one tile writes nothing and instead marks the context's ImageResource as
        // Unsupported. So only zero or one tile ever reaches the stream.
        if (header.GetTiles().Length > 1) { context.ImageResource = CodecKind.Unsupported; return; }

        var recordStart = writer.BaseStream.Position - 8;
        RectangleIO.WriteRect(writer, header.GetBounds());
        writer.Write((int)header.GetSource());
        writer.Write(header.GetScaleX());
        writer.Write(header.GetScaleY());
        writer.Write(header.GetTiles().Length);
        var codec = new TiffTagCodec(recordStart, 1);
        for (var i = 0; i < header.GetTiles().Length; i++) { codec.WriteTag(writer, header.GetTiles()[i]); }
    }
}
