/*
 * Gathers short pixel regions into a row buffer of bufferHeight rows and passes them to
 * EncodeBlock. Regions at least that tall are encoded directly. When the buffer fills or the last
 * region arrives, the buffered rows go out as one block and half the buffer is kept as overlap for
 * the next.
 */
using System;

internal abstract partial class PixelRowBuffer : RowEncoderBase
{
    protected int bufferHeight;
    private int[] rowBuffer;
    private int bufferedRows;
    private bool finalBlock;

    public bool GetFinalBlock()
    {
        return this.finalBlock;
    }

    public void SetFinalBlock(bool value)
    {
        this.finalBlock = value;
    }

    internal virtual ClipRegion5 EncodeRegion(
      ZenviNor.Rectangle region,
      int[] pixels,
      bool isLast)
    {
        ClipRegion5 result = null;
        // Tall regions bypass the buffer entirely, and any rows already buffered stay where they
        // are.
        if (region.Height >= this.bufferHeight)
        {
            result = this.EncodeBlock(region, pixels, region, 0, 0);
            return result;
        }
        if (this.rowBuffer == null)
        {
            // The height is made even so the kept half is a whole number of rows. For example, 5
            // becomes 6, and 3 rows are kept.
            if (this.bufferHeight % 2 != 0)
                ++this.bufferHeight;
            this.rowBuffer = new int[region.Width * this.bufferHeight];
            this.bufferedRows = 0;
        }
        // The buffer grows when a region brings more rows than fit, for instance a 3-row region
        // arriving when 5 of 6 rows are already buffered.
        int neededLength = (this.bufferedRows + region.Height) * region.Width;
        if (neededLength > this.rowBuffer.Length)
            Array.Resize(ref this.rowBuffer, neededLength);
        Array.Copy(pixels, 0, this.rowBuffer, this.bufferedRows * region.Width, region.Height * region.Width);
        this.bufferedRows += region.Height;
        // Returns null while rows are still being collected and this is not the last region.
        if (!isLast && this.bufferedRows < this.bufferHeight)
            return result;
        // region.Y is taken as the block's last row. With Y = 9 and 6 buffered rows the block
        // covers rows 4 to 9.
        ZenviNor.Rectangle block = new ZenviNor.Rectangle(region.X, region.Y - this.bufferedRows + 1, region.Width, this.bufferedRows);
        int overlapRows = 0;
        // A block that starts at row 0 has no earlier rows, so the overlap count is passed only
        // for later blocks.
        if (region.Y - this.bufferedRows + 1 != 0)
            overlapRows = this.bufferHeight / 2;
        result = this.EncodeBlock(block, this.rowBuffer, block, 0, overlapRows);
        // The last half buffer of rows is kept as overlap for the next block. The copy assumes
        // that half fits within the buffer.
        int keptStart = (Math.Max(this.bufferedRows, this.bufferHeight) - this.bufferHeight / 2) * region.Width;
        this.bufferedRows = this.bufferHeight / 2;
        int keptLength = this.bufferedRows * region.Width;
        Array.Copy(this.rowBuffer, keptStart, this.rowBuffer, 0, keptLength);
        // Everything after the kept rows is zeroed, so stale pixels do not reach the next block.
        Array.Clear(this.rowBuffer, keptLength, this.rowBuffer.Length - keptLength);
        return result;
    }
}
