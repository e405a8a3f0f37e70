/// <summary>
/// Streams decoded image rows into per-component buffers, held in a ten-slot array and sized from
/// each component's layout values. Read decodes until a pass of RowsPerPass rows is full, then
/// hands the buffers to the writer. If the writer refuses them, offset steps back once, and the
/// next successful flush steps it forward again, leaving the net offset unchanged. Reset clears the
/// counters and reports a restart for any chunk mode but None, unless the layout is complete.
/// </summary>
internal sealed class TileStreamer {
    private ImageLayout layout;
    private int rowIndex;
    private int componentRow;
    private bool stalled;
    private byte[][][] buffers = new byte[10][][];
    public TileStreamer(ImageLayout layout) {
        this.layout = layout;
        for (int i = 0; i < layout.ComponentCount; i++) {
            ParagraphFormat4 component = layout.GetComponents()[i];
            buffers[i] = ContextBase5.AllocateRows(component.OutlineLevel() * component.listId, component.SpaceBefore() * component.blockHeight);
        }
    }
    public void Reset(ChunkMode mode) {
        if (layout.IsComplete) {
            return;
        }
        rowIndex = 0;
        componentRow = 0;
        stalled = false;
        if (mode != ChunkMode.None) {
            layout.ReportError(ErrorCode4.Restart);
        }
    }
    public void Read(byte[][] source, ref int offset, int length) {
        while (rowIndex < layout.RowCount) {
            if (componentRow < layout.RowsPerPass) {
                layout.Decoder.DecodeRows(source, ref offset, length, buffers, ref componentRow, layout.RowsPerPass);
            }
            if (componentRow != layout.RowsPerPass) {
                return;
            }
            if (!layout.Writer.TryFlush(buffers)) {
                if (!stalled) {
                    offset = offset - 1;
                    stalled = true;
                }
                return;
            }
            if (stalled) {
                offset = offset + 1;
                stalled = false;
            }
            componentRow = 0;
            rowIndex++;
        }
    }
}
