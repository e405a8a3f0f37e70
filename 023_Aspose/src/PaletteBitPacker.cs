/*
 * Sends a pixel rectangle to the ImageWriter row by row, taking the rows from PackedRowEnumerator
 * and pairing each with a one-pixel-high rectangle at its line. The constructor sets maxLevel from
 * the bit count header.jss(), and maxIndex from header.jsx() for indexed colour or 255 otherwise.
 * It sizes the BitBuffer from header.jth() times header.jss(). ScaleIndex maps indexes onto
 * levels, WriteBits packs values most significant bit first into the buffer, and PadBits completes
 * a partial byte.
 */
using System;
using System.Collections.Generic;

internal sealed partial class PaletteBitPacker : ByteSink
{
    private readonly int maxIndex;

    private readonly double maxLevel;

    private readonly ImageWriter writer;

    private readonly ImageHeader header;

    private readonly BitBuffer bitBuffer;

    public PaletteBitPacker(ImageHeader header, ImageWriter writer)
    {
        maxIndex = 255;
        this.header = header;
        this.writer = writer;
        // If jss() returns 4, this is (1 << 4) - 1 = 15.
        maxLevel = (1 << header.jss()) - 1;
        if (this.header.jst() == ColorType.IndexedColor)
        {
            maxIndex = this.header.jsx().R0iFd() - 1;
        }
        else
        {
            maxIndex = 255;
        }
        bitBuffer = new BitBuffer(BitMath.d((int)header.jth() * header.jss()));
    }

    public void WriteRows(IntRect rect, byte[] data, PackedPoint sourcePoint, PackedPoint destinationPoint)
    {
        int top = rect.GetTop();
        foreach (byte[] row in EnumeratePackedRows(rect, data))
        {
            // top advances once per yielded row, so the nth row goes to line rect top + n, one
            // rect width wide.
            IntRect rowRect = new IntRect(rect.GetLeft(), top++, rect.GetWidth(), 1);
            writer.jeiFd(rowRect, row, rowRect.GetLocation(), rowRect.GetBottomRight());
        }
    }

    public void WriteRowsWithOptions(IntRect rect, byte[] data, PackedPoint sourcePoint, PackedPoint destinationPoint, DecodeOptions3 options)
    {
        WriteRows(rect, data, sourcePoint, destinationPoint);
    }

    private IEnumerable<byte[]> EnumeratePackedRows(IntRect rect, byte[] data)
    {
        return new PackedRowEnumerator(-2) { t = this, B = rect, m = data };
    }

    private int ScaleIndex(int index)
    {
        // Adds 0.5 before truncating, which rounds to nearest: maxIndex 255, maxLevel 15 and index
        // 128 give 7.53 + 0.5, so 8.
        return (int)(index * maxLevel / maxIndex + 0.5);
    }

    private static void WriteBits(int value, int bitCount, BitBuffer buffer)
    {
        // A zero width is rejected before any buffer state changes.
        if (bitCount == 0)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596831898));
        }
        int bits = value;
        int pending = buffer.GetBitCount();
        // The value is cut to its low bitCount bits and placed with its top just below the bits
        // already pending, counting down from bit 23; the shift needs pending + bitCount to stay
        // within 24.
        bits &= (1 << bitCount) - 1;
        pending += bitCount;
        bits <<= 24 - pending;
        bits |= buffer.GetPendingBits();
        // Whole bytes come from bits 23..16. Starting empty, writing 3 then 5 as 4 bits each gives
        // 0x300000, then 0x350000 with 8 pending, so byte 0x35 is appended and nothing stays
        // pending.
        while (pending >= 8)
        {
            int nextByte = (bits >> 16) & 0xFF;
            buffer.AppendByte((byte)nextByte);
            bits <<= 8;
            pending -= 8;
        }
        buffer.SetPendingBits(bits);
        buffer.SetBitCount(pending);
    }

    private static void PadBits(BitBuffer buffer)
    {
        // With 1 to 7 bits pending, this completes that byte with zeros and emits it. For example
        // 3 pending gives 10, so one byte goes out and 2 zero bits stay pending. With 0 pending
        // nothing is emitted and 7 zero bits stay pending.
        WriteBits(0, 7, buffer);
    }

    /// <summary>
    /// A fixed-size output array with a write position and the pending-bit state WriteBits uses.
    /// AppendByte does not grow it, so writing past the size given to the constructor throws. Reset
    /// clears the position and the pending bits so the buffer can be reused.
    /// </summary>
    private sealed class BitBuffer
    {
        private int position;

        private readonly byte[] buffer;

        private int pendingBits;

        private int bitCount;

        public BitBuffer(int size)
        {
            buffer = new byte[size];
        }

        public byte[] GetBuffer()
        {
            return buffer;
        }

        public int GetPendingBits()
        {
            return pendingBits;
        }

        public void SetPendingBits(int value)
        {
            pendingBits = value;
        }

        public int GetBitCount()
        {
            return bitCount;
        }

        public void SetBitCount(int value)
        {
            bitCount = value;
        }

        public void AppendByte(byte value)
        {
            GetBuffer()[position++] = value;
        }

        public void Reset()
        {
            SetPendingBits(0);
            SetBitCount(0);
            position = 0;
        }
    }
}
