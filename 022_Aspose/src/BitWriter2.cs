/// <summary>
/// Packs variable-length codes into a fixed-size byte buffer, filling each byte from its high bit
/// down, and passes finished bytes to an IPageFlusher. The inherited byteCount marks the current
/// byte and bitsFree counts the bits still open in it. Call AdvanceByte before Flush, or a partly
/// filled last byte stays in the buffer unwritten.
/// </summary>
sealed class BitWriter2 : BitReaderBase
{
    #region fields

    #region fi1

    #region flusher
    private readonly IPageFlusher flusher = default(IPageFlusher);
    #endregion
    #endregion

    #region custom

    #region buffer
    private readonly ChunkedByteArray buffer = default(ChunkedByteArray);
    #endregion

    #region capacity
    private readonly long capacity = default(long);
    #endregion

    #region bitsFree
    private int bitsFree = 8;
    #endregion
    #endregion

    #endregion

    #region ctor

    #region ctor1
    public BitWriter2(IPageFlusher a, int b)
    {
        flusher = a;
        buffer = amd.nas(fni.Standard)
            .owm(b);
        capacity = buffer
            .GetLength();
    }
    #endregion

    #endregion

    #region methods

    #region me1
    public void AdvanceByte()
    {
        if (bitsFree != 8)
        {
            byteCount++;
            bitsFree = 8;
        }
    }
    #endregion

    #region me2
    public void Flush()
    {
        FlushBuffer();
        flusher.Flush();
    }
    #endregion

    #region me3
    public void WriteBits(CodeTableEntry a)
    {
        int bitCount = a.GetKind();
        int code = a.GetSize();

        // A code wider than the free bits is split: with bitsFree 3 and a 5-bit code, code >> 2
        // fills the last 3 bits, bitCount drops to 2 and a fresh byte starts. The OR only works
        // because the bytes ahead are zero.
        while (bitCount > bitsFree)
        {
            buffer[byteCount] |= (byte)(code >> (bitCount - bitsFree));
            bitCount -= bitsFree;
            byteCount++;

            bitsFree = 8;
        }
        buffer[byteCount] |= (byte)((code & PhotometricMapper.apsp()[bitCount]) << (bitsFree - bitCount));
        bitsFree -= (byte)bitCount;
        if (bitsFree == 0)
        {
            byteCount++;
            bitsFree = 8;
        }

        // Checked after each write, so the next call always starts with indices byteCount to
        // byteCount + 2 inside the buffer.
        if (byteCount + 3 > capacity)
        {
            FlushBuffer();
        }
    }
    #endregion

    #region me4
    private void FlushBuffer()
    {
        if (byteCount > 0)
        {
            flusher.WriteAt(buffer, byteCount);

            // Bytes after byteCount must be zero for WriteBits' OR, so the buffer is cleared. A
            // half-filled byte is first moved to index 0 so the next code continues it.
            if (bitsFree == 8)
            {
                buffer.ClearRange(0, buffer.GetLength());
            }
            else
            {
                buffer[0] = buffer[byteCount];
                buffer.ClearRange(1, buffer.GetLength() - 1);
            }

            byteCount = 0;
        }
    }
    #endregion

    #endregion
}
