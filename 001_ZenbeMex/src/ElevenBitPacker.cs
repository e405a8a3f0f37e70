/*
 * Converts between the 16-bit value array eqcg and a byte stream in which each value takes 11
 * bits, least significant bit first. Each group of eight values fills exactly 11 bytes. Pack runs
 * every value through BitRotator.eqci with the layout's table size before storing it. Unpack only
 * extracts the bits. The value count comes from the layout's GetInnerCount. Trailing groups of two
 * or four values are handled separately. The three combining overrides give base-class routines
 * fresh packers on the same layout.
 */
using System;

internal class ElevenBitPacker : BitRotator
{
    internal ElevenBitPacker(BlockLayoutInfo layout)
      : base(layout)
    {
    }

    /// <summary>
    /// size is the length of the returned array. For example, InnerCount 10 puts the first eight
    /// values in bytes 0–10 and a two-value tail in bytes 11–13, so size must be at least 14.
    /// </summary>
    public override byte[] Pack(int size)
    {
        byte[] packed = new byte[size];
        short[] values = new short[8];
        int block;
        for (block = 0; block < this.eqch.GetInnerCount() / 8; ++block)
        {
            for (int index = 0; index < 8; ++index)
                values[index] = (short)BitRotator.eqci((uint)((int)this.eqcg[8 * block + index] & (int)ushort.MaxValue), (uint)this.eqch.GetTableSize());
            packed[11 * block] = (byte)values[0];
            // Byte 1 gets the top 3 bits of values[0] in its low bits and the low 5 bits of
            // values[1] above them. The same carry-over continues through byte 10.
            packed[11 * block + 1] = (byte)((uint)values[0] >> 8 | (uint)values[1] << 3);
            packed[11 * block + 2] = (byte)((uint)values[1] >> 5 | (uint)values[2] << 6);
            packed[11 * block + 3] = (byte)(values[2] >> 2);
            packed[11 * block + 4] = (byte)(values[2] >> 10 | (values[3] & 127) << 1);
            packed[11 * block + 5] = (byte)(values[3] >> 7 | (values[4] & 15) << 4);
            packed[11 * block + 6] = (byte)(values[4] >> 4 | (values[5] & 1) << 7);
            packed[11 * block + 7] = (byte)(values[5] >> 1);
            packed[11 * block + 8] = (byte)(values[5] >> 9 | (values[6] & 63) << 2);
            packed[11 * block + 9] = (byte)(values[6] >> 6 | (values[7] & 7) << 5);
            packed[11 * block + 10] = (byte)(values[7] >> 3);
        }
        // block now holds the number of full groups. The leftover values are loaded and the rest
        // of values is zeroed, so unused fields of a partial group pack as 0.
        int index1 = 0;
        for (; index1 < this.eqch.GetInnerCount() - 8 * block; ++index1)
            values[index1] = (short)BitRotator.eqci((uint)((int)this.eqcg[8 * block + index1] & (int)ushort.MaxValue), (uint)this.eqch.GetTableSize());
        for (; index1 < 8; ++index1)
            values[index1] = (short)0;
        // Two values need 22 bits, which is 3 bytes, and four values need 44 bits, which is 6
        // bytes. Any other remainder leaves the tail bytes at their initial 0.
        switch (this.eqch.GetInnerCount() & 7)
        {
            case 2:
                packed[11 * block] = (byte)values[0];
                packed[11 * block + 1] = (byte)((uint)values[0] >> 8 | (uint)values[1] << 3);
                packed[11 * block + 2] = (byte)((uint)values[1] >> 5 | (uint)values[2] << 6);
                break;
            case 4:
                packed[11 * block] = (byte)values[0];
                packed[11 * block + 1] = (byte)((uint)values[0] >> 8 | (uint)values[1] << 3);
                packed[11 * block + 2] = (byte)((uint)values[1] >> 5 | (uint)values[2] << 6);
                packed[11 * block + 3] = (byte)(values[2] >> 2);
                packed[11 * block + 4] = (byte)(values[2] >> 10 | (values[3] & 127) << 1);
                packed[11 * block + 5] = (byte)(values[3] >> 7 | (values[4] & 15) << 4);
                break;
        }
        return packed;
    }

    public override void Unpack(byte[] data)
    {
        int length = this.eqcg.Length;
        int index1 = 0;
        // Every 11 bytes yield eight values. For example, value 0 is byte 0 plus the low 3 bits of
        // byte 1 shifted up by 8.
        for (; index1 < this.eqch.GetInnerCount() / 8; ++index1)
        {
            this.eqcg[8 * index1] = (ushort)((uint)data[11 * index1] & (uint)byte.MaxValue | ((uint)data[11 * index1 + 1] & 7U) << 8);
            this.eqcg[8 * index1 + 1] = (ushort)((uint)data[11 * index1 + 1] >> 3 | (uint)((ushort)((int)data[11 * index1 + 2] & (int)byte.MaxValue) & 63) << 5);
            this.eqcg[8 * index1 + 2] = (ushort)((uint)data[11 * index1 + 2] >> 6 | (uint)(ushort)((int)data[11 * index1 + 3] & (int)byte.MaxValue) << 2 | ((uint)data[11 * index1 + 4] & 1U) << 10);
            this.eqcg[8 * index1 + 3] = (ushort)((uint)data[11 * index1 + 4] >> 1 | (uint)((ushort)((int)data[11 * index1 + 5] & (int)byte.MaxValue) & 15) << 7);
            this.eqcg[8 * index1 + 4] = (ushort)((uint)data[11 * index1 + 5] >> 4 | (uint)((ushort)((int)data[11 * index1 + 6] & (int)byte.MaxValue) & 127) << 4);
            this.eqcg[8 * index1 + 5] = (ushort)((uint)data[11 * index1 + 6] >> 7 | (uint)(ushort)((int)data[11 * index1 + 7] & (int)byte.MaxValue) << 1 | ((uint)data[11 * index1 + 8] & 3U) << 9);
            this.eqcg[8 * index1 + 6] = (ushort)((uint)data[11 * index1 + 8] >> 2 | (uint)((ushort)((int)data[11 * index1 + 9] & (int)byte.MaxValue) & 31) << 6);
            this.eqcg[8 * index1 + 7] = (ushort)((uint)data[11 * index1 + 9] >> 5 | (uint)(ushort)((int)data[11 * index1 + 10] & (int)byte.MaxValue) << 3);
        }
        // Tail values are restored only for remainders of 2 and 4, the same cases Pack writes.
        switch (this.eqch.GetInnerCount() & 7)
        {
            case 2:
                this.eqcg[8 * index1] = (ushort)((uint)data[11 * index1] & (uint)byte.MaxValue | ((uint)data[11 * index1 + 1] & 7U) << 8);
                this.eqcg[8 * index1 + 1] = (ushort)((uint)data[11 * index1 + 1] >> 3 | (uint)((ushort)((int)data[11 * index1 + 2] & (int)byte.MaxValue) & 63) << 5);
                break;
            case 4:
                this.eqcg[8 * index1] = (ushort)((uint)data[11 * index1] & (uint)byte.MaxValue | ((uint)data[11 * index1 + 1] & 7U) << 8);
                this.eqcg[8 * index1 + 1] = (ushort)((uint)data[11 * index1 + 1] >> 3 | (uint)((ushort)((int)data[11 * index1 + 2] & (int)byte.MaxValue) & 63) << 5);
                this.eqcg[8 * index1 + 2] = (ushort)((uint)data[11 * index1 + 2] >> 6 | (uint)(ushort)((int)data[11 * index1 + 3] & (int)byte.MaxValue) << 2 | ((uint)data[11 * index1 + 4] & 1U) << 10);
                this.eqcg[8 * index1 + 3] = (ushort)((uint)data[11 * index1 + 4] >> 1 | (uint)((ushort)((int)data[11 * index1 + 5] & (int)byte.MaxValue) & 15) << 7);
                break;
        }
        // The final element of eqcg is set to 0 after decoding, replacing whatever was read into
        // it.
        this.eqcg[length - 1] = (ushort)0;
    }

    public override void adom(BitRotator other)
    {
        int length = this.eqcg.Length;
        // Copies as many elements as this array holds, so other.eqcg must be at least as long or
        // Array.Copy throws. eqck runs afterwards.
        Array.Copy((Array)other.eqcg, 0, (Array)this.eqcg, 0, length);
        this.eqck();
    }

    public override void adon(BitRotator other)
    {
        // Four new packers on this instance's layout go to the base eqci together with other. The
        // cast requires eqch to be a BorderedLayoutBase at run time.
        ElevenBitPacker first = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        ElevenBitPacker second = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        ElevenBitPacker third = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        ElevenBitPacker fourth = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        this.eqci(other, (BitRotator)first, (BitRotator)second, (BitRotator)third, (BitRotator)fourth);
    }

    public override void adoo(BitRotator other)
    {
        // Same pattern as adon, routed to the base eqcj.
        ElevenBitPacker first = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        ElevenBitPacker second = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        ElevenBitPacker third = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        ElevenBitPacker fourth = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        this.eqcj(other, (BitRotator)first, (BitRotator)second, (BitRotator)third, (BitRotator)fourth);
    }

    public override void adop(BitRotator other)
    {
        // Same pattern, routed to the base eqcl.
        ElevenBitPacker first = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        ElevenBitPacker second = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        ElevenBitPacker third = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        ElevenBitPacker fourth = new ElevenBitPacker((BorderedLayoutBase)(object)this.eqch);
        this.eqcl(other, (BitRotator)first, (BitRotator)second, (BitRotator)third, (BitRotator)fourth);
    }
}
