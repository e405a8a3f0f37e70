/*
 * Computes SHA-1 digests. HashCore may be called repeatedly: it first completes any partly filled
 * 64-byte buffer, then processes whole blocks straight from the input, and keeps the remainder
 * buffered. HashFinal pads the buffered tail with a 0x80 byte, zeros and the big-endian bit
 * length, then writes the five state words into 20 bytes. ComputeHash runs both steps on one array
 * and calls Initialize afterwards, so the same instance can hash another message; calling
 * HashFinal directly leaves the state unreset.
 */
using System;
internal class Sha1Hasher
{
    private uint[] state;
    private long processedBytes;
    private byte[] buffer;
    private int bufferLength;
    private uint[] schedule;
    private byte[] hashValue;
    public Sha1Hasher()
    {
        this.state = new uint[5];
        this.buffer = new byte[64];
        this.schedule = new uint[80];
        this.Initialize();
    }
    public byte[] ComputeHash(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.d(2013397876));
        }
        this.HashCore(data, 0, data.Length);
        this.hashValue = this.HashFinal();
        this.Initialize();
        return this.hashValue;
    }
    public void HashCore(byte[] data, int offset, int count)
    {
        if (this.bufferLength != 0)
        {
            // Input too short to complete the partial block is only appended; for example, 20
            // bytes buffered plus 30 new bytes stay buffered as 50.
            if (count < 64 - this.bufferLength)
            {
                Array.Copy(data, offset, this.buffer, this.bufferLength, count);
                this.bufferLength += count;
                return;
            }
            int fill = 64 - this.bufferLength;
            Array.Copy(data, offset, this.buffer, this.bufferLength, fill);
            this.ProcessBlock(this.buffer, 0);
            this.bufferLength = 0;
            offset += fill;
            count -= fill;
        }
        // Only whole blocks are processed here; count 150 processes blocks at offsets 0 and 64 and
        // leaves 22 bytes for the buffer.
        for (int i = 0; i < count - count % 64; i += 64)
        {
            this.ProcessBlock(data, offset + i);
        }
        if (count % 64 != 0)
        {
            // The copy starts at offset plus the whole-block part of count, which is the first
            // byte not yet processed.
            Array.Copy(data, count - count % 64 + offset, this.buffer, 0, count % 64);
            this.bufferLength = count % 64;
        }
    }
    protected byte[] HashFinal()
    {
        // The 160-bit hash (20 bytes)
        byte[] hash = new byte[20];
        this.ProcessFinalBlock(this.buffer, 0, this.bufferLength);
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // Each state word is emitted most significant byte first, so j 0 takes bits 24 to
                // 31.
                hash[i * 4 + j] = (byte)(this.state[i] >> 8 * (3 - j));
            }
        }

        return hash;
    }
    protected void Initialize()
    {
        this.processedBytes = 0L;
        this.bufferLength = 0;
        // These are the standard SHA-1 initial hash values.
        this.state[0] = 1732584193u;
        this.state[1] = 4023233417u;
        this.state[2] = 2562383102u;
        this.state[3] = 271733878u;
        this.state[4] = 3285377520u;
    }
    private void ProcessBlock(byte[] data, int offset)
    {
        // Counting 64 per block lets the final padding derive the total message length.
        this.processedBytes += 64L;
        // Copy the block into the message schedule.
        for (int i = 0; i < 16; i++)
        {
            int index = offset + 4 * i;
            this.schedule[i] = ((uint)((uint)data[index] << 24 | (uint)data[index + 1] << 16 | (uint)data[index + 2] << 8 | data[index + 3]));
        }
        // Expands the 16 input words to 80, each the XOR of four earlier words rotated left by 1.
        for (int i = 16; i < 80; i++)
        {
            uint mixed = this.schedule[i - 3] ^ this.schedule[i - 8] ^ this.schedule[i - 14] ^ this.schedule[i - 16];
            uint shiftedLeft = mixed << 1;
            uint shiftedRight = mixed >> 31;
            this.schedule[i] = (shiftedLeft | shiftedRight);
        }

        // Copy the state to working vars
        uint a = this.state[0];
        uint b = this.state[1];
        uint c = this.state[2];
        uint d = this.state[3];
        uint e = this.state[4];
        for (int i = 0; i < 80; i++)
        {
            uint f;
            uint k;
            if (i < 20)
            {
                // This is the choice function, equal to (b & c) | (~b & d); the later rounds use
                // parity and majority.
                f = (c ^ d) & b ^ d;
                k = 1518500249u;
            }
            else if (i < 40)
            {
                f = b ^ c ^ d;
                k = 1859775393u;
            }
            else if (i < 60)
            {
                f = b & c | b & d | c & d;
                k = 2400959708u;
            }
            else
            {
                f = b ^ c ^ d;
                k = 3395469782u;
            }
            // Relies on uint addition wrapping modulo 2^32; a is rotated left by 5.
            uint temp = (a << 5 | a >> 27) + f + k + this.schedule[i] + e;
            e = d;
            d = c;
            // b rotated left by 30.
            c = (b << 30 | b >> 2);
            b = a;
            a = temp;
        }
        // Adds this block's result onto the running state rather than replacing it.
        this.state[0] += a;
        this.state[1] += b;
        this.state[2] += c;
        this.state[3] += d;
        this.state[4] += e;
    }
    private void ProcessFinalBlock(byte[] data, int offset, int count)
    {
        long totalLength = this.processedBytes + count;
        // Padding leaves room for the 0x80 byte and 8 length bytes so the padded size is a
        // multiple of 64. For example, total length 100 leaves a tail of 36 and gives padding 20,
        // so one 64-byte block.
        int padding = 56 - (int)(totalLength % 64L);
        if (padding < 1)
        {
            padding += 64;
        }
        byte[] block = new byte[count + padding + 8];
        for (int i = 0; i < count; i++)
        {
            block[i] = data[i + offset];
        }
        block[count] = 128;
        for (int i = count + 1; i < count + padding; i++)
        {
            block[i] = 0;
        }
        // Converts the byte count to a length in bits.
        long bitLength = totalLength << 3;
        this.WriteBigEndianLength(bitLength, block, count + padding);
        this.ProcessBlock(block, 0);
        // A tail of 56 bytes or more needs two blocks; for example, a tail of 60 gives padding 60
        // and 128 bytes.
        if (count + padding + 8 == 128)
        {
            this.ProcessBlock(block, 64);
        }
    }
    internal void WriteBigEndianLength(long value, byte[] target, int index)
    {
        target[index++] = (byte)(value >> 56);
        target[index++] = (byte)(value >> 48);
        target[index++] = (byte)(value >> 40);
        target[index++] = (byte)(value >> 32);
        target[index++] = (byte)(value >> 24);
        target[index++] = (byte)(value >> 16);
        target[index++] = (byte)(value >> 8);
        target[index] = (byte)value;
    }
}
