/*
 * Drives block-wise decoding for a band of rows from startRow to endRow. The constructor sets up a
 * FrameCoder over the encoder at startRow with a counter of (endRow − startRow) × width, so rows
 * 10 to 14 at width 100 give 400. It also zeroes a 256-entry code table and sets the bit count to
 * 20 for the first band and 0 for any other. Decode then loops over 32-byte blocks, passing the
 * code table and the current and previous codes to a PatternEncoder.
 */
using SelneNo.CoreExceptions;
using SelneNo.Multithreading;

internal sealed class LzwDecoder
{
    /// <summary>
    /// The block source.
    /// </summary>
    private readonly FrameCoder frameCoder;

    /// <summary>
    /// The bit count.
    /// </summary>
    private int bitCount;

    /// <summary>
    /// The previous code.
    /// </summary>
    private int previousCode;

    /// <summary>
    /// The code table.
    /// </summary>
    private int[] codeTable;

    /// <summary>
    /// The current code.
    /// </summary>
    private int currentCode;

    public LzwDecoder(BlockEncoder encoder, int startRow, int endRow)
    {
        this.SetCodeTable(new int[256]);
        this.frameCoder = new FrameCoder(encoder);
        this.frameCoder.StartRow(startRow);
        this.frameCoder.ResetCounter((endRow - startRow) * encoder.GetWidth());
        MathUtils.FillArray<int>(this.GetCodeTable(), 0);
        this.SetCurrentCode(0);
        this.SetPreviousCode(0);
        this.SetBitCount(startRow == 0 ? 20 : 0);
    }

    public int[] GetCodeTable()
    {
        return this.codeTable;
    }

    public void SetCodeTable(int[] value)
    {
        this.codeTable = value;
    }

    public int GetPreviousCode()
    {
        return this.previousCode;
    }

    public void SetPreviousCode(int value)
    {
        this.previousCode = value;
    }

    public int GetCurrentCode()
    {
        return this.currentCode;
    }

    public void SetCurrentCode(int value)
    {
        this.currentCode = value;
    }

    public int GetBitCount()
    {
        return this.bitCount;
    }

    public void SetBitCount(int value)
    {
        this.bitCount = value;
    }

    public bool Decode()
    {
        bool bytesDecoded = true;

        if (!this.frameCoder.IsExhausted())
        {
            // The monitor is checked before each block, so a long decode can be stopped with
            // OperationInterruptedException.
            var interruptMonitor = InterruptMonitor.ThreadLocalInstance;
            byte[] buffer = new byte[32];
            var decompBuff = new PatternEncoder(this.frameCoder);
            do
            {
                if (interruptMonitor != null && interruptMonitor.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringTable.GetString(1523010674));
                }

                this.frameCoder.ReadBlock(buffer);
                // The code fields are passed by ref directly, so their updates carry across blocks
                // and into later Decode calls.
                decompBuff.EncodeBlock(this.GetCodeTable(), ref this.currentCode, ref this.previousCode);

                var result = this.frameCoder.ComputeLevel(this.GetBitCount());
                // Only the last block's result decides the return value; a coder that is already
                // exhausted makes Decode return true.
                bytesDecoded = result != 0;
            } while (this.frameCoder.AdvanceBlock());
        }

        return bytesDecoded;
    }
}
