/*
 * Range-codes bits into a growing byte buffer. EncodeBit splits the current range by an 8-bit
 * probability and EncodeDirectBit splits it in half; both renormalize through lookup tables once
 * the range drops below 127. Renormalized bits pile up in low, and ShiftOut moves whole bytes from
 * there into the buffer, holding back runs of 255 until a later carry settles them. The other
 * Encode methods turn match kinds, lengths, indexes and a probability table into sequences of
 * these two bit calls. ToArray returns only bytes already in the buffer, so Flush has to push out
 * what is still in low first.
 */
using System;
using System.Collections.Generic;

internal sealed class ArithmeticEncoder2
{
    public ArithmeticEncoder2()
    {
        this.buffer = new byte[1024];
        this.range = 254;
        this.low = 0;
        this.pendingCount = 0;
        // Counts the renormalized bits held in low beyond one byte. It starts at -8, which means
        // none yet, and ShiftOut runs as soon as it turns positive.
        this.bitCount = -8;
        this.position = 0L;
    }

    public void Encode(byte[] data)
    {
        this.Encode(data, 0, data.Length);
    }

    public void Encode(IList<byte> data, int offset, int count)
    {
        // Raw bytes are accepted only while bitCount is -8. That holds before any renormalizing
        // shift and right after Flush; at any other time the call silently does nothing.
        if (this.bitCount != -8)
        {
            return;
        }
        while (count-- > 0)
        {
            byte value = data[offset];
            ++offset;
            this.AppendByte(value);
        }
    }

    public void Flush()
    {
        // Writes enough zero bits to push the live part of low past a byte boundary; for example,
        // bitCount -3 gives 12 zero bits. Forcing bitCount to 0 then makes ShiftOut emit the final
        // top byte.
        this.EncodeDirectBits(0, 9 - this.bitCount);
        this.bitCount = 0;
        this.ShiftOut();
    }

    public byte[] ToArray()
    {
        byte[] array = new byte[this.position];
        Array.Copy(this.buffer, array, this.position);
        return array;
    }

    public long GetSizeInBits()
    {
        // A fresh encoder gives (0 + 0) * 8 + 8 - 8 = 0 bits. Pending 255 bytes and the bits still
        // held in low are counted as if they were already written.
        return (this.position + (long)this.pendingCount) * 8L + 8L + (long)this.bitCount;
    }

    public long GetByteCount()
    {
        return this.position;
    }

    public bool EncodeBit(bool bit, int probability)
    {
        // Example: range 254 with probability 128 gives split 127. A 0 bit leaves the range at
        // 127. A 1 bit adds 128 to low and leaves a range of 126, which then renormalizes.
        int split = this.range * probability >> 8;
        if (bit)
        {
            this.low += split + 1;
            this.range -= split + 1;
        }
        else
        {
            this.range = split;
        }
        if (this.range < 127)
        {
            // ccyc gives the shift count for this range and ccyd the enlarged range. low is
            // shifted by the same count, so the interval scales consistently.
            int shift = CodecTables.ccyc[this.range];
            this.range = CodecTables.ccyd[this.range];
            this.low <<= shift;
            this.bitCount += shift;
            if (this.bitCount > 0)
            {
                this.ShiftOut();
            }
        }
        return bit;
    }

    public void EncodeDirectBits(int value, int bits)
    {
        // Bits go out highest first; for example, value 5 with bits 3 codes 1, 0, 1.
        for (int mask = 1 << bits - 1; mask != 0; mask >>= 1)
        {
            this.EncodeDirectBit((value & mask) != 0);
        }
    }

    public bool EncodeDirectBit(bool bit)
    {
        // The range is halved whatever the data, so a renormalization always shifts exactly one
        // bit.
        int split = this.range >> 1;
        if (bit)
        {
            this.low += split + 1;
            this.range -= split + 1;
        }
        else
        {
            this.range = split;
        }
        if (this.range < 127)
        {
            this.range = CodecTables.ccyd[this.range];
            this.low <<= 1;
            this.bitCount++;
            if (this.bitCount > 0)
            {
                this.ShiftOut();
            }
        }
        return bit;
    }

    public void EncodeRepMatch(int value)
    {
        // Values 0 to 3 become two bits: 0 gives 0 0, 1 gives 1 1, 2 gives 0 1 and 3 gives 1 0.
        // The second bit's probability depends on the first.
        if (this.EncodeBit(value == 1 || value == 3, 156))
        {
            this.EncodeBit(value == 1, 128);
            return;
        }
        this.EncodeBit(value == 2, 163);
    }

    public int EncodeMatchKind(int kind, byte[] probabilities)
    {
        // A binary tree over kinds 0 to 8; for example, kind 4 codes 1, 1, 1, 0, 1, 0 with
        // probabilities[0..5]. Coding stops at the first bit that settles the kind.
        if (!this.EncodeBit(kind != 0, (int)probabilities[0]))
        {
            return kind;
        }
        if (this.EncodeBit(kind != 1, (int)probabilities[1]) && this.EncodeBit(kind != 2, (int)probabilities[2]))
        {
            if (!this.EncodeBit(kind >= 6, (int)probabilities[3]))
            {
                if (this.EncodeBit(kind != 3, (int)probabilities[4]))
                {
                    this.EncodeBit(kind != 4, (int)probabilities[5]);
                }
            }
            else if (this.EncodeBit(kind != 6, (int)probabilities[6]) && this.EncodeBit(kind != 7, (int)probabilities[7]))
            {
                this.EncodeBit(kind != 8, (int)probabilities[8]);
            }
        }
        return kind;
    }

    public void EncodeDistanceSlot(int slot, byte[] probabilities)
    {
        int index = (slot >= 2) ? 1 : 0;
        this.EncodeBit(slot >= 2, (int)probabilities[0]);
        // The second bit's probability comes from probabilities[1] or [2], chosen by the first
        // bit. For example, slot 3 codes 1 with [0] and then 1 with [2]; only the two lowest bits
        // of slot are kept.
        this.EncodeBit((slot & 1) != 0, (int)probabilities[index + 1]);
    }

    public void EncodeMatchLength(int value, int bits)
    {
        // A zero value costs one flag bit. Otherwise bits + 1 direct bits follow, holding the
        // magnitude shifted left with the sign in the low bit; for example, -3 with bits 2 codes 7
        // as 1, 1, 1, and 3 codes 6 as 1, 1, 0.
        if (!this.EncodeDirectBit(value != 0))
        {
            return;
        }
        if (value < 0)
        {
            this.EncodeDirectBits(-value << 1 | 1, bits + 1);
            return;
        }
        this.EncodeDirectBits(value << 1, bits + 1);
    }

    public void EncodeRepIndex(int index)
    {
        // Index 0 codes 0, index 2 codes 1 0, index 3 codes 1 1 0, and index 1 or any other value
        // codes 1 1 1.
        if (!this.EncodeBit(index != 0, 142))
        {
            return;
        }
        if (!this.EncodeBit(index != 2, 114))
        {
            return;
        }
        this.EncodeBit(index != 3, 183);
    }

    public void EncodeProbabilities(CodingContext context)
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                for (int k = 0; k < 3; k++)
                {
                    for (int l = 0; l < 11; l++)
                    {
                        byte value = context.GetByteTable()[i][j][k][l];
                        // Each of the 4 x 8 x 3 x 11 cells first codes whether it differs from
                        // Table08, using Table05's probability. Only a cell that differs also
                        // writes its byte as 8 direct bits.
                        if (this.EncodeBit(value != CodecTables.Table08[i][j][k][l], (int)CodecTables.Table05[i][j][k][l]))
                        {
                            this.EncodeDirectBits((int)value, 8);
                        }
                    }
                }
            }
        }
        // The mode byte is written only when the ready flag is coded as true.
        if (!this.EncodeDirectBit(context.IsReady()))
        {
            return;
        }
        this.EncodeDirectBits((int)context.GetMode(), 8);
    }

    private void ShiftOut()
    {
        // output takes the top byte of low, with bit 8 as a carry. That byte is then removed from
        // low.
        int shift = 8 + this.bitCount;
        int output = this.low >> shift;
        this.low -= output << shift;
        this.bitCount -= 8;
        if ((output & 255) != 255)
        {
            // A carry adds one to the last byte already written.
            if ((output & 256) != 0 && this.position > 0L)
            {
                byte[] array = this.buffer;
                long last = this.position - 1L;
                array[(int)last] += 1;
            }
            if (this.pendingCount > 0)
            {
                // Held-back 255 bytes become 0 when a carry arrived, and stay 255 otherwise,
                // before the new byte goes out.
                int fill = ((output & 256) == 0) ? 255 : 0;
                while (this.pendingCount > 0)
                {
                    this.AppendByte((byte)fill);
                    this.pendingCount--;
                }
            }
            this.AppendByte((byte)output);
            return;
        }
        // A 255 byte cannot be written yet, because a later carry would turn it into 0 and pass
        // the carry further back.
        this.pendingCount++;
    }

    private void AppendByte(byte value)
    {
        if (this.position >= (long)this.buffer.Length)
        {
            // The buffer grows by 1024 bytes at a time, so position may point past bytes that are
            // not in use.
            Array.Resize<byte>(ref this.buffer, this.buffer.Length + 1024);
        }
        byte[] array = this.buffer;
        long index;
        this.position = (index = this.position) + 1L;
        array[(int)index] = value;
    }

    private byte[] buffer;

    private int bitCount;

    private long position;

    private int range;

    private int pendingCount;

    private int low;
}
