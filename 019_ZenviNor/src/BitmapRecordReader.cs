/// <summary>
/// Reads a bitmap drawing record body from a stream into a LayerState2 built from the incoming
/// record, and replaces the caller's record with it. Fields are read in a fixed order. An unknown
/// raster-operation code makes it return false before the rest is read, leaving the record
/// unchanged. The style and four colour values feed a DibImageBlock, which reads the trailing
/// payload and supplies the bounds.
/// </summary>
internal sealed class BitmapRecordReader : FrameReader {
    internal override bool TryReadFrame(ref FileCacheKey record, System.IO.Stream stream) {
        // The stream is expected to sit just past an 8-byte record header, so start is the
        // record's first byte; it is handed to DibImageBlock.
        long start = stream.Position - 8L;
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        LayerState2 state = new LayerState2(record);
        state.SetLayerTable((GridBox)new QuadIntReader().ReadEntity(reader));
        state.SetRowCount(reader.ReadInt32());
        state.SetColumnCount(reader.ReadInt32());
        state.SetStartIndex(reader.ReadInt32());
        state.SetEndIndex(reader.ReadInt32());
        uint code = reader.ReadUInt32();
        RasterOperation operation = RasterOperation.BLACKNESS;
        if (RasterOpCodes.TryGetOperation(ref operation, code)) {
            state.SetBrush(operation);
        } else {
            return false;
        }
        state.SetFlags(reader.ReadInt32());
        state.SetDepth(reader.ReadInt32());
        state.SetPalette((AffineMatrix2)new Vector4Reader().ReadEntry(reader));
        state.SetTransform((PackedColor5)new RecordReader4().ReadEntity(reader));
        state.SetStyle((DibColorUsage)reader.ReadUInt32());
        state.SetColorA(reader.ReadUInt32());
        state.SetColorB(reader.ReadUInt32());
        state.SetColorC(reader.ReadUInt32());
        state.SetColorD(reader.ReadUInt32());
        // The style is narrowed through uint to ushort, so ParameterMode sees only its low 16
        // bits.
        DibImageBlock block = new DibImageBlock(start, state.GetRevision(), state.GetColorA(), state.GetColorB(), state.GetColorC(), state.GetColorD(), (ParameterMode)(ushort)(uint)state.GetStyle());
        state.SetBounds(block.ReadPayload(reader));
        record = state;
        return true;
    }
}
