/// <summary>
/// Copies a rectangular block of int pixels into the image in parallel, one task per area row. Rows
/// are flipped, so area row 0 goes to the line counted from the image's bottom. The pixels stay
/// pinned for the whole Parallel.For, which returns only when every row is done. Rows go into
/// GetPixelList() when it is present, otherwise into GetStream() at four bytes per pixel.
/// </summary>
internal sealed class ParallelStreamWriter : PixelProcessorBase {
    public override unsafe void Process(SelneNo.Rectangle area, int[] pixels, SelneNo.Point start, SelneNo.Point end) {
        ParallelStreamWriter.RowWriteState state = new ParallelStreamWriter.RowWriteState();
        state.Owner = this;
        SelneNo.Size size = GetImageSize();
        state.ImageHeight = size.Height;
        size = GetImageSize();
        state.ImageWidth = size.Width;
        state.AreaWidth = area.Width;
        int rowCount = area.Height;
        state.AreaTop = area.Top;
        state.AreaLeft = area.Left;
        state.Target = GetPixelList();
        // Disposing the pin ends pointer use; the blocking Parallel.For calls keep every access
        // inside this block, including on the early return.
        using (PinnedArray<int> pinned = new PinnedArray<int>(pixels)) {
            state.Pixels = pinned.GetPointer();
            if (state.Target != null) {
                System.Threading.Tasks.Parallel.For(0, rowCount, new System.Action<int>(state.WriteRowFast));
                return;
            }
            System.Threading.Tasks.Parallel.For(0, rowCount, new System.Action<int>(state.WriteRowLocked));
        }
    }
    private sealed class RowWriteState {
        public int AreaWidth;
        public int AreaLeft;
        public int ImageHeight;
        public int AreaTop;
        public int ImageWidth;
        public System.Collections.Generic.IList<int> Target;
        public ParallelStreamWriter Owner;
        public unsafe int* Pixels;
        internal unsafe void WriteRowFast(int row) {
            int sourceOffset = row * AreaWidth;
            int i = 0;
            while (i < AreaWidth) {
                int column = i + AreaLeft;
                int lineOffset = (ImageHeight - (row + AreaTop) - 1) * ImageWidth;
                Target[column + lineOffset] = Pixels[sourceOffset + i];
                i++;
            }
        }
        internal unsafe void WriteRowLocked(int row) {
            int sourceOffset = row * AreaWidth;
            for (int i = 0; i < AreaWidth; i++) {
                int column = i + AreaLeft;
                int lineOffset = (ImageHeight - (row + AreaTop) - 1) * ImageWidth;
                int position = (column + lineOffset) * 4;
                // Seek and Write share one stream position, so both run under the lock; this keeps
                // parallel rows from writing at each other's offsets.
                lock (Owner.GetStream()) {
                    Owner.GetStream().Seek(position, SelneNo.SeekOrigin.Begin);
                    Owner.GetStream().Write(System.BitConverter.GetBytes(Pixels[sourceOffset + i]), 0, 4);
                }
            }
        }
    }
}
