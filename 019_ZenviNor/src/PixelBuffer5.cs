/// <summary>
/// Drives block encoding over a range of image lines, with the constructor sizing an encoder
/// context for those lines. Decode reads 32-byte chunks, encodes macroblocks that update the
/// 256-entry table and the position and offset fields, and advances the context until its data runs
/// out. The table, position and offset persist across Decode calls.
/// </summary>
internal sealed class PixelBuffer5 {
    private readonly EncoderContext context;
    private int position;
    private int offset;
    private int[] table;
    private int bitWidth;
    public PixelBuffer5(ImageData image, int startLine, int endLine) {
        int[] values = new int[256];
        SetTable(values);
        context = new EncoderContext(image);
        context.SetStartLine(startLine);
        context.SetDataLength((endLine - startLine) * image.GetBytesPerLine());
        MathUtil3.FillArray<int>(Table(), 0);
        SetPosition(0);
        SetOffset(0);
        SetBitWidth((startLine == 0) ? 20 : 0);
    }
    public int[] Table() {
        return table;
    }
    public void SetTable(int[] value) {
        table = value;
    }
    public int GetPosition() {
        return position;
    }
    public void SetPosition(int value) {
        position = value;
    }
    public int GetOffset() {
        return offset;
    }
    public void SetOffset(int value) {
        offset = value;
    }
    public int GetBitWidth() {
        return bitWidth;
    }
    public void SetBitWidth(int value) {
        bitWidth = value;
    }
    public bool Decode() {
        bool result = true;
        if (context.IsComplete()) {
            return result;
        }
        IToggleable monitor = AmbientContextHolder.GetCurrent();
        byte[] buffer = new byte[32];
        BlockEncoder3 encoder = new BlockEncoder3(context);
        // Runs at least once after the completeness check. The result is whether the last Advance
        // returned non-zero. An interrupt request from the ambient monitor aborts the loop with an
        // exception.
        do {
            if (monitor != null && monitor.IsInterruptRequested()) {
                throw new ZenviNor.CadExceptions.OperationInterruptedException(ResourceStrings2.GetString(-923560348));
            }
            context.ReadChunk(buffer);
            encoder.EncodeMacroblock(Table(), ref position, ref offset);
            result = context.Advance(GetBitWidth()) != 0;
        } while (context.HasMoreData());
        return result;
    }
}
