internal sealed partial class PathRecordHandler : TileDecoderBase {
    /// <summary>
    /// DecodeTiles casts its context to TiffImageInfo, so the context it receives must be one
    /// created here.
    /// </summary>
    public override CodestreamDecodingContext CreateCodec() {
        TiffImageInfo info;
        info = new TiffImageInfo();
        InitializeContext(info);
        return info;
    }
    /// <summary>
    /// Runs the base decoding first; only uncompressed data is then validated, tagged with a color
    /// kind, mapped, given its palette and handed its buffer. Returns false on a null tile, a base
    /// failure or a failed validation.
    /// </summary>
    public override bool DecodeTiles(CodestreamDecodingContext context, BufferedStreamReader reader, ref Jpeg2000Tile tile, BufferPool2 pool) {
        TiffImageInfo info;
        if (tile == null) return false;
        info = (TiffImageInfo)context;
        if (!base.DecodeTiles(info,reader,ref tile,pool)) return false;
        if (!info.GetIsCompressed()) {
            if (!ValidateStreamState(tile,info.GetHeader())) return false;
            // Any byte count not listed, zero included, sets Unknown.
            if (info.GetByteCount() == 16u) tile.SetDecodeState(ColorDepthKind.Srgb); else if (info.GetByteCount() == 17u) tile.SetDecodeState(ColorDepthKind.Grayscale); else if (info.GetByteCount() == 18u) tile.SetDecodeState(ColorDepthKind.Sycc); else if (info.GetByteCount() == 24u) tile.SetDecodeState(ColorDepthKind.ESycc); else tile.SetDecodeState(ColorDepthKind.Unknown);
            if (info.GetHeader() != null && info.GetHeader().GetHeader() != null) ApplyComponentMappings(tile,info.GetHeader());
            // The else binds to the inner if: a block list whose first block has no data is
            // dropped rather than applied as a palette.
            if (info.GetHeader() != null && info.GetHeader().GetBlocks() != null && info.GetHeader().GetBlocks().Length != 0) if (info.GetHeader().GetBlocks()[0].GetData() != null) ApplyPalette(tile,info.GetHeader()); else info.GetHeader().SetBlocks(null);
            // Moves the buffer to the tile, with the header position as its length, and clears the
            // state's reference so the state no longer refers to it.
            if (info.GetHeader().GetBuffer() != null) {
                tile.SetRawData(info.GetHeader().GetBuffer());
                tile.SetDataLength(((uint)(info.GetHeader().GetPosition())));
                info.GetHeader().SetBuffer(null);
            }
        }
        return true;
    }
    public override bool PrepareDecoding(CodestreamDecodingContext context, BufferedStreamReader reader) {
        return ReadHeader(context,reader);
    }
    public override bool TryDecodeImage(BufferedStreamReader reader, CodestreamDecodingContext context, ref Jpeg2000Tile tile) {
        // ReadHeader's result is ignored; success rests on TryLoadImage alone.
        ReadHeader(context,reader);
        return TryLoadImage(reader,context,ref tile);
    }
    public override bool TryReadNextTile(CodestreamDecodingContext context, ref uint tileIndex, ref uint tileLength, ref int x0, ref int y0, ref int x1, ref int y1, ref uint componentCount, ref bool hasMoreData, BufferedStreamReader reader, BufferPool2 pool) {
        return base.TryReadNextTile(context,ref tileIndex,ref tileLength,ref x0,ref y0,ref x1,ref y1,ref componentCount,ref hasMoreData,reader,pool);
    }
    /// <summary>
    /// Each mapping holds a component index, a code and a palette column. Column 0 or 65535 sets
    /// the code on that component directly. Any other column names target component column − 1. If
    /// the target differs from the source, the two components swap, this mapping's column becomes
    /// source + 1 and the mapping at index target gets its first value + 1; then the code is set.
    /// Example: (0, 5, 3) swaps components 0 and 2, sets this column to 1 and gives component 0
    /// code 5.
    /// </summary>
    private void ApplyComponentMappings(Jpeg2000Tile tile, StreamState state) {
        ushort index;
        ThreeShortValues[] mappings = state.GetHeader().GetComponentMappings();
        ImageRecord2[] components;
        ushort source, target, paletteColumn;
        short count = state.GetHeader().GetComponentMappingCount();
        components = tile.GetComponents();
        for (index = 0; index < count; index++) {
            paletteColumn = ((ushort)(mappings[(int)(index)].GetThirdValue()));
            // The column is stored as a short, so 65535 is -1 read as unsigned; 0 and -1 both take
            // the direct path.
            if (paletteColumn == 0 || paletteColumn == 65535) {
                source = ((ushort)(mappings[(int)(index)].GetFirstValue()));
                // An out-of-range source is skipped here; the swap branch instead relies on
                // ValidateStreamState having checked its indices.
                if (source < tile.GetComponentCount()) components[(int)(source)].SetCode(((ushort)(mappings[(int)(index)].GetSecondValue())));
            } else {
                source = ((ushort)(mappings[(int)(index)].GetFirstValue()));
                target = ((ushort)(paletteColumn - 1));
                if (source != target) {
                    ImageRecord2 swap = ((ImageRecord2)(components[(int)(source)].GetValue()));
                    components[(int)(source)] = ((ImageRecord2)(components[(int)(target)].GetValue()));
                    components[(int)(target)] = swap;
                    mappings[(int)(index)].SetThirdValue(((short)(source + 1)));
                    mappings[(int)(target)].SetThirdValue(((short)(mappings[(int)(target)].GetFirstValue() + 1)));
                }
                components[(int)(source)].SetCode(((ushort)(mappings[(int)(index)].GetSecondValue())));
            }
        }
        // Clearing the header keeps a later call from applying the mappings twice.
        state.SetHeader(null);
    }
    /// <summary>
    /// Each first value, read as unsigned, must index an existing component. A third value other
    /// than 0 or 65535, minus 1, must do so too, matching the pass-through in
    /// ApplyComponentMappings.
    /// </summary>
    private bool ValidateStreamState(Jpeg2000Tile tile, StreamState state) {
        if (state.GetHeader() != null) {
            ThreeShortValues[] mappings = state.GetHeader().GetComponentMappings();
            // The count is a short; a zero or negative count skips the loop.
            for (short count = state.GetHeader().GetComponentMappingCount(), index = 0; index < count; index++) {
                if (((ushort)(mappings[(int)(index)].GetFirstValue())) >= tile.GetComponentCount()) return false;
                ushort paletteColumn = ((ushort)(mappings[(int)(index)].GetThirdValue()));
                // The subtraction is done in int, so column 1 checks index 0 without unsigned
                // wrap.
                if (paletteColumn != 0 && paletteColumn != 65535 && (paletteColumn - 1) >= tile.GetComponentCount()) return false;
            }
        }
        // Uses the same condition DecodeTiles applies before ApplyPalette: blocks present and the
        // first one holding data.
        if (state.GetBlocks() != null && state.GetBlocks().Length != 0 && state.GetBlocks()[0].GetData() != null && !ValidatePalette(tile,state)) return false;
        return true;
    }
    /// <summary>
    /// Reads a 4-byte length into the first value and a 4-byte type into the second. bytesRead
    /// reports the bytes consumed, on failure too. A length of 1 means an 8-byte extended length
    /// follows, giving a 16-byte header.
    /// </summary>
    private bool ReadBoxHeader(ScanLineMetrics box, ref uint bytesRead, BufferedStreamReader reader) {
        uint offset;
        byte[] buffer;
        buffer = new byte[8];
        offset = 0u;
        bytesRead = BinaryReadHelpers.ReadStreamBytes(reader,buffer,ref offset,8u);
        if (bytesRead != 8u) return false;
        uint value;
        value = 0u;
        offset = 0u;
        BinaryReadHelpers.ReadUInt32(buffer,offset,ref value,4u);
        offset += 4u;
        box.SetFirstValue(((int)(value)));
        value = ((uint)(box.GetSecondValue()));
        BinaryReadHelpers.ReadUInt32(buffer,offset,ref value,4u);
        box.SetSecondValue(((int)(value)));
        uint extraRead;
        // A length of 0 means the box runs to the end of the stream, so the remaining length plus
        // the header already read is used.
        if (box.GetFirstValue() == 0) {
            long available = BinaryReadHelpers.GetAvailableLength(reader);
            box.SetFirstValue(((int)(available + bytesRead)));
            return true;
        } else if (box.GetFirstValue() == 1) {
            uint highPart;
            highPart = 0u;
            offset = 0u;
            extraRead = BinaryReadHelpers.ReadStreamBytes(reader,buffer,ref offset,8u);
            if (extraRead != 8u) {
                // Partial extended bytes are added so bytesRead still counts everything consumed.
                if (extraRead > 0u) bytesRead = bytesRead + extraRead;
                return false;
            }
            bytesRead = 16u;
            offset = 0u;
            BinaryReadHelpers.ReadUInt32(buffer,offset,ref highPart,4u);
            // The first four extended bytes must be zero; only the last four become the length.
            if (highPart != 0u) return false;
            value = ((uint)(box.GetFirstValue()));
            offset += 4u;
            BinaryReadHelpers.ReadUInt32(buffer,offset,ref value,4u);
            box.SetFirstValue(((int)(value)));
        }
        return true;
    }
}
