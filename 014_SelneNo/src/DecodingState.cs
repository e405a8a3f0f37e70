/*
 * Holds the mutable per-tile state of a decoder: position, four raster buffers with their offsets,
 * raw data, frame mode, sizes and pass flags. Begin records the tile size and frame mode and runs
 * a setup for that mode. WriteRow later uses the same mode to choose how a row is written, so
 * Begin must come before WriteRow. Disposal releases whichever of the four buffers have been set.
 */
using System;

internal sealed partial class DecodingState : SelneNo.DisposableObject {
    private readonly MemoryTracker source;
    private bool isReady;
    private bool isFinished;
    private int currentRow;
    private int currentColumn;
    private RasterBuffer2<byte>[] buffers;
    private int[] offsets;
    private byte[] data;
    private FrameFlag mode;
    private int stride;
    private int blockCount;
    private int sampleCount;
    private bool isFirstPass;
    private bool isLastPass;

    public DecodingState(MemoryTracker pinfo) {
        this.source = pinfo;
        // There are four slots, each null at first; callers fill them through the array returned
        // by GetBuffers, because the setter is private.
        this.SetBuffers(new RasterBuffer2<byte>[4]);
        this.SetOffsets(new int[4]);
    }

    public int GetCurrentRow() {
        return this.currentRow;
    }

    public void SetCurrentRow(int value) {
        this.currentRow = value;
    }

    public int GetCurrentColumn() {
        return this.currentColumn;
    }

    public void SetCurrentColumn(int value) {
        this.currentColumn = value;
    }

    public RasterBuffer2<byte>[] GetBuffers() {
        return this.buffers;
    }

    private void SetBuffers(RasterBuffer2<byte>[] value) {
        this.buffers = value;
    }

    public int[] GetOffsets() {
        return this.offsets;
    }

    private void SetOffsets(int[] value) {
        this.offsets = value;
    }

    public byte[] GetData() {
        return this.data;
    }

    public void SetData(byte[] value) {
        this.data = value;
    }

    public FrameFlag GetMode() {
        return this.mode;
    }

    private void SetMode(FrameFlag value) {
        this.mode = value;
    }

    public int GetStride() {
        return this.stride;
    }

    public void SetStride(int value) {
        this.stride = value;
    }

    public int GetBlockCount() {
        return this.blockCount;
    }

    public void SetBlockCount(int value) {
        this.blockCount = value;
    }

    public int GetSampleCount() {
        return this.sampleCount;
    }

    public void SetSampleCount(int value) {
        this.sampleCount = value;
    }

    public bool GetIsFirstPass() {
        return this.isFirstPass;
    }

    public void SetIsFirstPass(bool value) {
        this.isFirstPass = value;
    }

    public bool GetIsLastPass() {
        return this.isLastPass;
    }

    public void SetIsLastPass(bool value) {
        this.isLastPass = value;
    }

    public MemoryTracker GetSource() {
        return this.source;
    }

    public void Begin(int tileHeight, int tileWidth, FrameFlag frameFlag) {
        // The width is stored as the current column and the height as the current row.
        this.SetCurrentColumn(tileWidth);
        this.SetCurrentRow(tileHeight);
        this.SetMode(frameFlag);
        // Rgb takes one setup path, and every other mode shares the other.
        switch (this.GetMode()) {
            case FrameFlag.Rgb:
                this.cqmu();
                break;
            default:
                this.cqmt();
                break;
        }
    }

    public int ComputeOffset(int x, int y) {
        // offsets[0] acts as the row pitch and each column spans four elements; with a pitch of
        // 400, x 3 and y 2 give 2·400 + 12 = 812.
        return y * this.GetOffsets()[0] + x * 4;
    }

    public void SetReady(bool value) {
        this.isReady = value;
    }

    public void WriteRow(RasterBuffer2<int> buffer) {
        switch (this.GetMode()) {
            case FrameFlag.Rgb:
                this.cqmw(buffer);
                break;
            default:
                this.cqmv(buffer);
                break;
        }
    }

    protected override void ReleaseManagedResources() {
        // Slots that were never filled are null and are skipped.
        foreach (IDisposable disposable in this.GetBuffers())
            disposable?.Dispose();
        base.ReleaseManagedResources();
    }
}
