/*
 * Reads a stream as raw bytes, as 1-, 2-, 3-, 4- or 8-byte integers, or bit by bit. Bit reads keep
 * the last byte fetched in bitBuffer and count its used bits in bitIndex. Byte and integer reads
 * go straight to the stream and neither use nor clear that buffer, so a later bit read still
 * starts with any bits left there unless ClearBitBuffer is called. PeekBits saves the buffer, the
 * index and the stream position so a bit read can be undone.
 */
using System.Collections;
using System.IO;

sealed class BitStreamReader4
{
    public Stream GetBaseStream()
    {
        return this.baseStream;
    }
    /// <summary>
    /// Last byte fetched by ReadBits, with bit 0 as its least significant bit; null when no bits
    /// are pending.
    /// </summary>
    BitArray bitBuffer;
    /// <summary>
    /// Bits of bitBuffer already used, from 0 to 8.
    /// </summary>
    int bitIndex = 0;
    Stream baseStream;
    public BitStreamReader4(Stream stream)
    {
        this.SetBaseStream(stream);
    }
    void SetBaseStream(Stream stream)
    {
        this.baseStream = stream;
    }
    /// <summary>
    /// Reads until the array is full or the stream ends; past the end the tail stays zero.
    /// </summary>
    public byte[] ReadBytes(int count)
    {
        byte[] arr = new byte[count];
        int offset = 0;
        int read;
        while (offset < count && (read = this.GetBaseStream().Read(arr, offset, count - offset)) > 0)
        {
            offset += read;
        }
        return arr;
    }
    public int ReadByteAsInt()
    {
        return EndianBitConverter.ReadByte(this.ReadBytes(1));
    }
    public int ReadInt16(bool bigEndian)
    {
        byte[] arr = this.ReadBytes(2);
        if (bigEndian == false)
            return EndianBitConverter.ReadUInt16LittleEndian(arr);
        return EndianBitConverter.ReadInt16BigEndian(arr);
    }
    /// <summary>
    /// The overloads without a flag read little-endian.
    /// </summary>
    public int ReadInt16()
    {
        return this.ReadInt16(false);
    }
    public int ReadInt24(bool bigEndian)
    {
        byte[] arr = this.ReadBytes(3);
        if (bigEndian == false)
            return EndianBitConverter.ReadInt24LittleEndian(arr);
        return EndianBitConverter.ReadInt24BigEndian(arr);
    }
    public int ReadInt24()
    {
        return this.ReadInt24(false);
    }
    public int ReadInt32(bool bigEndian)
    {
        byte[] arr = this.ReadBytes(4);
        if (bigEndian == false)
            return EndianBitConverter.ReadInt32LittleEndian(arr);
        return EndianBitConverter.ReadInt32BigEndian(arr);
    }
    public int ReadInt32()
    {
        return this.ReadInt32(false);
    }
    public long ReadInt64(bool bigEndian)
    {
        byte[] arr = this.ReadBytes(8);
        if (bigEndian == false)
            return EndianBitConverter.ReadInt64LittleEndian(arr);
        return EndianBitConverter.ReadInt64BigEndian(arr);
    }
    public long ReadInt64()
    {
        return this.ReadInt64(false);
    }
    public int ReadDefaultInt32()
    {
        return this.ReadInt32();
    }
    public BitArray ReadBits(int count)
    {
        BitArray bita = new BitArray(count);
        int len = 0;
        if (this.bitBuffer != null)
        {
            BitArray head = this.TakeBufferedBits(count);
            len = head.Count;
            this.CopyBits(head, bita, 0, len);
        }
        int rem = count - len;
        if (rem > 0)
        {
            int size = MathUtil3.CeilDivide(rem, 8);
            // Past the end of the stream ReadBytes leaves zeros, so missing bits come back false.
            byte[] arr = this.ReadBytes(size);
            // Only the last byte read can have unused bits, so it alone is kept.
            this.bitBuffer = new BitArray(new byte[] { arr[size - 1] });
            this.bitIndex = 0;
            BitArray b2 = new BitArray(arr);
            this.CopyBits(b2, bita, 0, rem, len);
            // This is the number of bits used in that last byte. Reading 5 bits from one fresh
            // byte gives 8-(8-5)=5. A following 6-bit read then takes bits 5 to 7 from the buffer
            // and 3 bits from one new byte, ending at 3.
            this.bitIndex = 8 - (size * 8 - rem);
        }
        return bita;
    }
    public BitArray PeekBits(int count, bool restore)
    {
        // Restoring the reference is enough because reads replace bitBuffer rather than change it
        // in place.
        BitArray savedBuffer = this.bitBuffer;
        int v = this.bitIndex;
        // Position is read even when restore is false, so the stream must support it.
        long c = this.GetBaseStream().Position;
        BitArray r = this.ReadBits(count);
        if (restore == true)
        {
            this.bitBuffer = savedBuffer;
            this.bitIndex = v;
            this.GetBaseStream().Position = c;
        }
        return r;
    }
    public bool ReadBool(bool restore)
    {
        return this.PeekBits(1, restore)[0];
    }
    public bool ReadBool()
    {
        return this.ReadBool(false);
    }
    public int ReadBitsAsInt(int count, bool restore)
    {
        return EndianBitConverter.ReadBits(this.PeekBits(count, restore), 0, count);
    }
    public int ReadBitsAsInt(int count)
    {
        return EndianBitConverter.ReadBits(this.PeekBits(count, false), 0, count);
    }
    public void ClearBitBuffer()
    {
        this.bitBuffer = null;
        this.bitIndex = 0;
    }
    BitArray TakeBufferedBits(int count)
    {
        // Only the pending byte's unread bits are served, so the result can be shorter than count;
        // once the index reaches 8 the buffer is dropped.
        int bn = 8 - this.bitIndex;
        int size = count > bn ? bn : count;
        BitArray bita = new BitArray(size);
        this.CopyBits(this.bitBuffer, bita, this.bitIndex, size);
        this.bitIndex += size;
        if (this.bitIndex == 8)
            this.bitBuffer = null;
        return bita;
    }
    void CopyBits(BitArray source, BitArray target, int sourceIndex, int count, int targetIndex)
    {
        for (int i = sourceIndex, j = targetIndex; i < sourceIndex + count; i++, j++)
        {
            target[j] = source[i];
        }
    }
    void CopyBits(BitArray source, BitArray target, int sourceIndex, int count)
    {
        CopyBits(source, target, sourceIndex, count, 0);
    }
}
