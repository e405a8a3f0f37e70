/*
 * Reads and writes a view-state record with a fixed field layout. Read and Write must handle the
 * same fields in the same order: frame, origin, content size, canvas, clip origin, cache, flags,
 * style, four block offsets, and clip size. The trailing block is placed using offsets counted
 * from the record start, 8 bytes before the first field.
 */
using System.IO;

internal sealed class ChunkSerializer2 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 wrapper, BinaryReader reader, DecoderTables3 tables)
    {
        int strileOffset,
            byteCount;
        // The record start is taken as 8 bytes before the current position, so the caller must
        // already have read the 8-byte record header.
        var originOffset = reader.BaseStream.Position - 8L;
        var viewState = new ViewState4(wrapper);

        viewState.SetFrame(RectangleIO.ReadRect(reader));
        viewState.SetOriginX(reader.ReadInt32());
        viewState.SetOriginY(reader.ReadInt32());
        viewState.SetContentWidth(reader.ReadInt32());
        viewState.SetContentHeight(reader.ReadInt32());
        viewState.SetCanvas((ColorIndex)reader.ReadInt32());
        viewState.SetClipX(reader.ReadInt32());
        viewState.SetClipY(reader.ReadInt32());
        viewState.SetCache(ZgeIO.ReadZge(reader));
        viewState.SetFlags(ColorIo.ReadArgbColor(reader));
        viewState.SetStyle((Brush2)reader.ReadInt32());

        // The four ints that follow locate the block's tile offsets, tile byte counts, strile data
        // and byte count, all relative to originOffset.
        var tileOffsetsOffset = reader.ReadInt32();

        {
            var tileByteCountOffset = reader.ReadInt32();

            strileOffset = reader.ReadInt32();
            byteCount = reader.ReadInt32();

            viewState.SetClipWidth(reader.ReadInt32());
            viewState.SetClipHeight(reader.ReadInt32());

            // The style value is reused as the block's ChunkFlags, so the style must be read
            // before the block is built.
            var block = new BlockRecord2(originOffset, viewState.GetCount(), tileOffsetsOffset, tileByteCountOffset, strileOffset, byteCount, (ChunkFlags)viewState.GetStyle());

            viewState.SetBrush(block.ReadBlock(reader));
        }

        wrapper = viewState;
        
        // Read always reports success, and any stream failure comes out as an exception from the
        // reader.
        return true;
    }

    public override void Write(ImageWrapper2 wrapper, BinaryWriter writer, ResourceHolder7 resources)
    {
        ViewState4 viewState = wrapper as ViewState4;

        RectangleIO.WriteRect(writer, viewState.GetFrame());
        writer.Write(viewState.GetOriginX());

        writer.Write(viewState.GetOriginY());

        writer.Write(viewState.GetContentWidth());
        writer.Write(viewState.GetContentHeight());

        writer.Write((int)viewState.GetCanvas());
        writer.Write(viewState.GetClipX());
        
        writer.Write(viewState.GetClipY());

        ZgeIO.WriteZge(writer, viewState.GetCache());
        ColorIo.WriteRgbColor(writer, viewState.GetFlags());
        writer.Write((int)viewState.GetStyle());

        int tileOffsetsOffset,
            tileByteCountOffset,
            strileOffset,
            byteCount;
        // The 24 accounts for the six ints still to be written before the block: four offsets plus
        // clip width and height. The 8 matches the header that Read subtracts, so the layout
        // offsets agree between writing and reading.
        BlockRecord2.ComputeLayout(8 + (int)writer.BaseStream.Position + 24, viewState.GetBrush(), out tileOffsetsOffset, out tileByteCountOffset, out strileOffset, out byteCount);

        writer.Write(tileOffsetsOffset);
        writer.Write(tileByteCountOffset);
        writer.Write(strileOffset);
        writer.Write(byteCount);

        writer.Write(viewState.GetClipWidth());
        writer.Write(viewState.GetClipHeight());

        // The block is written last, right after clip height, which is where the computed offsets
        // point.
        BlockRecord2.WriteBlock(writer, viewState.GetBrush(), tileOffsetsOffset, strileOffset);
    }
}
