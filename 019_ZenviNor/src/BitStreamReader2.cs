/*
 * Reads a byte-oriented compressed stream one bit at a time. It pulls bytes from a StreamContainer
 * into a 40000-byte buffer and loads them, most significant bit first, into a 32-bit bit buffer.
 * Every read that runs short goes through FillBits. FillBits first tries a four-byte copy when no
 * 0xFF lies ahead; otherwise it compacts the buffer, reads more bytes from the container and loads
 * bytes one by one, dropping a stuffed bit after each 0xFF and stopping at a marker. The read
 * methods take bits from the top and Consume shifts them out. WriteBytesAt forwards to the writers
 * installed by SetChunks, so SetChunks must be called first.
 */
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class BitStreamReader2 : IByteSink
{
    readonly StreamContainer container;
    IBufferWriter3[] chunks;
    byte[] buffer;
    /// <summary>
    /// Index of the next buffer byte not yet loaded into bitBuffer.
    /// </summary>
    int position;
    int length;
    /// <summary>
    /// Holds bitCount pending bits left-aligned, so the next bit to read is bit 31.
    /// </summary>
    uint bitBuffer;
    int bitCount;
    /// <summary>
    /// Index of the first 0xFF at or after position (length if there is none), found by the last
    /// slow fill; TryFastFill copies only bytes before it. It starts at zero, so the first fill
    /// takes the slow path.
    /// </summary>
    int markerPosition;

    public BitStreamReader2(StreamContainer container)
    {
        this.container = container;
        this.buffer = new byte[40000];
        this.position = 0;
        this.length = 0;
    }

    public void SetChunks(IBufferWriter3[] qtsets)
    {
        this.chunks = qtsets;
    }

    public void WriteBytes(int compIndex, byte[] prev, int currentPos, int bitDepth, int huffmanIdx)
    {
    }

    public void WriteBytesAt(int compIndex, byte[] prev, int currentPos, int width, int stride)
    {
        this.chunks[compIndex].__n6eec107d9dd134e57713bede(prev, currentPos, width, stride);
    }

    public void Flush()
    {
        // A segment must end at a 0xFF byte. If the next byte isn't 0xFF, one more bit is consumed
        // (possibly loading more bytes) and the byte must then be 0xFF. Every bit still buffered
        // must be zero, or a FrameworkException is thrown.
        if (this.buffer[this.position] != 0xFF) {
            this.ReadBit();
            if (this.buffer[this.position] != 0xFF) {
                throw new FrameworkException(@"行结尾错误");
            }
        }

        if (this.bitBuffer != 0) {
            throw new FrameworkException(@"行结尾错误");
        }
    }

    public int GetRemaining()
    {
        // Counts bytes from the first byte whose bits are still held in bitBuffer up to the end of
        // valid data.
        return this.length - this.GetUnconsumedPosition();
    }

    // Returns cooked bits.
    public int ReadBits(int n)
    {
        // Refills only when short, and throws if the data ends before n bits are available. The
        // top n bits are returned: bitBuffer 0xB0000000 with n = 3 gives 0b101 = 5.
        if (this.bitCount < n) {
            this.FillBits();
            if (this.bitCount < n) {
                throw new FrameworkException(@"图像数据已结束");
            }
        }

        uint bits = this.bitBuffer >> (32 - n);
        this.Consume(n);
        return (int) bits;
    }

    public bool ReadBit()
    {
        if (this.bitCount <= 0) {
            this.FillBits();
        }

        bool bit = (this.bitBuffer & 0x80000000u) != 0;
        this.Consume(1);
        return bit;
    }

    public int PeekByte()
    {
        if (this.bitCount < 8) {
            this.FillBits();
        }

        return (int) (this.bitBuffer >> 24);
    }

    public int ReadLength()
    {
        // Reads a unary code, returning the number of zero bits before the first one bit and
        // consuming that one bit too; bits 0001… return 3 and consume 4 bits.
        int len = this.CountLeadingZeros();
        if (len >= 0) {
            this.Consume(len + 1);
            return len;
        }

        // All 16 inspected bits were zero, so 15 are dropped and the rest are read bit by bit; the
        // 16th zero raises len to 16 before the terminating one is found.
        this.Consume(15);
        len = 15;
        while (!this.ReadBit()) {
            len++;
        }

        return len;
    }

    public int ReadLongBits(int n)
    {
        // Splits requests above 24 bits into a high part and a 24-bit low part; n = 30 reads 6
        // bits, shifts them left by 24 and adds the next 24.
        if (n > 24) {
            return (this.ReadBits(n - 24) << 24) + this.ReadBits(24);
        }

        return this.ReadBits(n);
    }

    // Purges bits in the bit buffer.
    public void Consume(int n)
    {
        // There is no bounds check, so callers must already hold at least n bits.
        this.bitCount -= n;
        this.bitBuffer <<= n;
    }

    private void Refill()
    {
        // Compacts only when at most 64 unread bytes remain. Those bytes move to the front, length
        // and markerPosition are rebased, and the container fills the free tail, with its return
        // value added to length.
        int k = this.length - this.position;
        if (k > 64) {
            return;
        }

        for (int i = 0; i < k; i++) {
            this.buffer[i] = this.buffer[this.position + i];
        }

        this.length -= this.position;
        this.markerPosition -= this.position;
        this.position = 0;
        int n = this.container.Read(this.buffer, this.length, this.buffer.Length - k);
        this.length += n;
    }

    // Fills the bit buffer.
    private void FillBits()
    {
        if (this.TryFastFill()) {
            return;
        }

        this.Refill();
        while (true)
        {
            // When input runs out, bits already buffered are returned; with none buffered the data
            // has ended.
            if (this.position >= this.length) {
                if (this.bitCount > 0) {
                    return;
                }

                throw new FrameworkException(@"图像数据已结束");
            }

            uint t = this.buffer[this.position];

            if (t == 0xFF) // Marker
            {
                // A 0xFF followed by a byte whose top bit is set, or a 0xFF that is the last
                // buffered byte, is a marker and is not loaded.
                if (this.position == this.length - 1 || (this.buffer[this.position + 1] & 0x80) != 0) {
                    if (this.bitCount > 0) {
                        return;
                    }

                    throw new FrameworkException(@"图像数据已结束");
                }
            }

            // Each byte is ORed in just below the bits already held.
            this.bitBuffer |= t << (24 - this.bitCount);
            this.position++;
            this.bitCount += 8;
            if (t == 0xFF) // Byte Stuffing
            {
                // After 0xFF only 7 bits count, so the next byte lands one bit higher. Its top
                // bit, which the marker check showed is zero, overlaps the 0xFF's last bit and is
                // dropped.
                this.bitCount--;
            }

            // Stops at 24 bits or more, since another whole byte would not fit in 32.
            if (this.bitCount >= 24) {
                break;
            }
        }

        this.markerPosition = this.FindMarker();
    }

    // Detects marker.
    private int FindMarker()
    {
        int i = this.position;
        for (; i < this.length; i++) {
            if (this.buffer[i] == 0xFF) {
                break;
            }
        }

        return i;
    }

    // Counts the number of consecutive zero bits starting at the current bit-stream position.
    private int CountLeadingZeros()
    {
        // Ensures buffered bits.
        if (this.bitCount < 16) {
            this.FillBits();
        }

        uint data = this.bitBuffer;
        for (int len = 0; len < 16; len++) {
            if ((data & 0x80000000u) != 0) {
                // Found non-zero bit.
                return len;
            }

            data <<= 1;
        }

        return -1;
    }

    // Returns the buffer position of the first byte whose bits are still held in the bit buffer.
    private int GetUnconsumedPosition()
    {
        // Walks back from position, charging 7 bits for a 0xFF byte and 8 for any other byte,
        // until the buffered bits no longer cover a whole byte.
        int nBits = this.bitCount;
        int i = this.position;
        int length;
        while (i > 0) {
            //checking for markers (0xFF 0xNN)
            length = this.buffer[i - 1] == 0xFF ? 7 : 8;
            if (nBits < length) {
                break;
            }

            nBits -= length;
            i--;
        }

        return i;
    }

    private bool TryFastFill()
    {
        // The fast path needs four bytes before the next 0xFF, so none of them can be a stuffed
        // byte or a marker. It ORs in all 32 bits but advances only by whole bytes that fit:
        // bitCount 5 gives n = 3 and bitCount 29. The leftover bits of the fourth byte equal what
        // the next fill ORs in.
        if (this.position < this.markerPosition - 3) {
            this.bitBuffer |= this.ReadUInt32BigEndian(this.position) >> this.bitCount;
            int n = (32 - this.bitCount) >> 3;
            this.position += n;
            this.bitCount += n * 8;
            return true;
        }

        return false;
    }

    private uint ReadUInt32BigEndian(int index)
    {
        // Big-endian read, so index must have three more bytes after it in the buffer.
        return (uint) ((this.buffer[index] << 24) | (this.buffer[index + 1] << 16) |
                       (this.buffer[index + 2] << 8) | this.buffer[index + 3]);
    }
}
