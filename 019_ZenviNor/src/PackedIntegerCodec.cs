/*
 * Encodes and decodes integers in a variable-length byte format over bit buffers. The first bit of
 * each byte is a continuation flag, set on every byte except the last, and the remaining bits
 * carry the value. In signed mode, bit 0x40 of the last byte marks a negative value. The first
 * constructor reads from a BitBuffer at a bit position, and ReadValue advances that position past
 * each value. The second constructor writes through a given BitWriter5, with applyPadding
 * selecting signed mode.
 */
using System;
using System.Collections.Generic;

internal sealed class PackedIntegerCodec
{
    private readonly BitBuffer bits;

    private long position;

    private readonly bool hasSign;

    protected BitWriter5 writer;

    private readonly bool consumeBuffer;

    public PackedIntegerCodec(BitBuffer bits, long position, bool hasSign)
    {
        this.position = position;
        this.bits = bits;
        this.hasSign = hasSign;
        this.writer = new BitWriter5();
    }

    public PackedIntegerCodec(BitWriter5 bitBuffer, bool applyPadding = false, bool consumeBuffer = false)
    {
        this.writer = bitBuffer;
        this.hasSign = applyPadding;
        this.consumeBuffer = consumeBuffer;
    }

    public long GetPosition()
    {
        return this.position;
    }

    public long ReadValue()
    {
        // FindValueEnd returns the bit just past the byte whose flag is clear, so num2 is the byte
        // count. For example, three bytes flagged 1, 1 and 0 span 24 bits and give num2 = 3.
        long num = this.FindValueEnd();
        long num2 = (num - this.position) / 8L;
        byte[] bytes = ByteConverter.ReadBytesFromBits(this.bits, this.position, (int)num2);
        bool flag = false;
        if (this.hasSign)
        {
            // The sign bit is cleared before unpacking so it does not become part of the
            // magnitude.
            flag = this.HasSignBit(bytes[num2 - 1L]);
            if (flag) bytes[num2 - 1L] = (byte)(bytes[num2 - 1L] ^ 64);
        }

        // After reversing, the terminating byte comes first and its seven bits lead. The first
        // num2 bits stay zero, so num2 padding bits plus 7 bits per byte fill exactly num2 * 8
        // bits.
        System.Array.Reverse(bytes);
        BitBuffer unpacked = new BitBuffer(num2 * 8L, false);
        for (long index = 0; index < num2; ++index)
            unpacked[index] = false;
        for (int index1 = 0; index1 < num2; ++index1)
        {
            int num3 = 6;
            int index2 = 0;
            while (num3 >= 0)
            {
                unpacked[num2 + index1 * 7 + index2] = ((int)bytes[index1] >> num3 & 1) == 1;
                --num3;
                ++index2;
            }
        }

        byte[] numArray1 = ByteConverter.ReadBytesFromBits(unpacked, 0L, (int)num2);
        System.Array.Reverse(numArray1);
        // The repacked bytes are summed as base-256 digits after another reverse, with index 0 as
        // the least significant digit.
        long num4 = 0;
        int index3 = 0;
        while ((long)index3 < num2)
        {
            num4 += (long)numArray1[index3] * (long)Math.Pow(256.0, index3);
            ++index3;
        }

        this.position = num;
        bool negative = flag && this.hasSign;
        long num5;
        if (negative)
            num5 = num4 * -1L;
        else
            num5 = num4;
        return num5;
    }

    public void WriteValue(long value)
    {
        bool flag = value < 0L;
        if (this.hasSign && flag)
            value *= -1L;
        BitBuffer valueBits = this.ToBitArray(value);
        // Capacity rounds the bit count, plus one sign slot in signed mode, up to whole 8-bit
        // bytes that each carry 7 bits. The value 5 has 3 bits and gives 8, a 9-bit value gives
        // 16, and -5 in signed mode needs 4 bits and gives 8.
        int capacity = (int)(Math.Ceiling((this.hasSign ? (double)valueBits.GetBitLength() + 1.0 : (double)valueBits.GetBitLength()) / 7.0) * 8.0);
        bool[] flagArray = new bool[capacity];
        long num1 = valueBits.GetBitLength() - 1L;
        int index1 = capacity - 1;
        int index2;
        for (index2 = index1; index2 >= 0; --index2)
        {
            // Filling runs from the last slot back. Slot 0 is the cleared end flag, slot 1 holds
            // the sign in signed mode, and slots at multiples of 8 get a set flag. The remaining
            // slots take value bits from the last one backwards and become zero once the bits run
            // out. For the value 5, the three value bits fill slots 5 to 7.
            flagArray[index2] = index2 != 0 ? (!this.hasSign || index2 != 1 ? (index2 % 8 == 0 ? true : num1 >= 0L && valueBits[num1--]) : flag) : false;
        }

        int num2 = (int)Math.Ceiling((Decimal)flagArray.Length / 8M);
        List<bool> boolList1 = new List<bool>((IEnumerable<bool>)flagArray);
        List<bool> boolList2 = new List<bool>();
        // Inserting each 8-slot group at the front reverses the group order, so the group holding
        // the end flag is written last.
        for (int index3 = 0; index3 < num2; ++index3)
        {
            boolList2.InsertRange(0, (IEnumerable<bool>)boolList1.GetRange(index3 * 8, 8));
        }

        this.writer.WriteBits(boolList2.ToArray());
    }

    /// <summary>
    /// Trims the bits to the highest set one, keeping a single bit for zero, then reverses them so
    /// the bit at index 0 ends up last.
    /// </summary>
    protected BitBuffer ToBitArray(long num)
    {
        BitBuffer result = new BitBuffer(BitConverter.GetBytes(num), false);
        int index1 = 0;
        int index2;
        for (index2 = 0; index2 < result.GetBitLength(); ++index2)
        {
            if (result[index2])
                index1 = index2;
        }

        BitBuffer bitArray1 = new BitBuffer((long)(index1 + 1), false);
        for (int index3 = 0; index3 < bitArray1.GetBitLength(); ++index3)
            bitArray1[index3] = result[index3];
        result = new BitBuffer(bitArray1.GetBitLength(), false);
        long num1 = result.GetBitLength() - 1L;
        long index4 = 0;
        while (num1 >= 0L)
        {
            result[index4] = bitArray1[num1];
            --num1;
            ++index4;
        }

        return result;
    }

    private long FindValueEnd()
    {
        long end = this.position;
        while (this.bits[end] && end < this.bits.GetBitLength())
            end += 8L;
        end += 8L;
        return end;
    }

    private bool HasSignBit(byte num)
    {
        return ((int)num >> 6 & 1) == 1;
    }

    private List<bool> FlipSignBit(List<bool> bits)
    {
        List<bool> boolList = new List<bool>();
        int length = bits.ToArray().Length;
        int num1 = length / 8;
        BitBuffer buffer = new BitBuffer((long)length, false);
        for (int index1 = 0; index1 < length; ++index1)
            buffer[index1] = bits[index1];

        byte[] numArray = ByteConverter.ReadBytesFromBits(buffer, 0L, num1);
        // Toggles bit 0x40 of the last byte, the position that ReadValue treats as the sign.
        numArray[num1 - 1] = (byte)((uint)numArray[num1 - 1] ^ 64U);
        BitBuffer bitArray = ByteConverter.ToBitVector(numArray);
        for (int index2 = 0; index2 < bitArray.GetBitLength(); ++index2)
            boolList.Add(bitArray[index2]);
        return boolList;
    }

    private List<bool> UnpackBits(List<bool> bits)
    {
        // The input is returned unchanged when it is exactly 8 bits or when any of its last 8 bits
        // is set. Otherwise its 7-bit groups are regrouped as in ReadValue, and the first 8 bits
        // of the result are dropped.
        if (bits.Count == 8)
            return bits;
        int num;
        for (num = bits.Count - 1; num >= bits.Count - 8; --num)
        {
            if (bits[num])
                return bits;
        }

        List<bool> boolList = new List<bool>();
        int length = bits.ToArray().Length;
        int num1 = length / 8;
        BitBuffer unpacked = new BitBuffer((long)length, false);
        BitBuffer source = new BitBuffer((long)length, false);
        for (int index = 0; index < length; ++index)
            source[index] = bits[index];
        byte[] numArray = ByteConverter.ReadBytesFromBits(source, 0L, num1);
        System.Array.Reverse(numArray);
        for (int index = 0; index < num1; ++index)
        {
            int num2 = 6;
            int num3 = 0;
            while (num2 >= 0)
            {
                unpacked[(long)(num1 + index * 7 + num3)] = ((int)numArray[index] >> num2 & 1) == 1;
                --num2;
                ++num3;
            }
        }

        byte[] array = ByteConverter.ReadBytesFromBits(unpacked, 0L, num1);
        System.Array.Reverse(array);
        for (int index = 8; index < unpacked.GetBitLength(); ++index)
            boolList.Add(unpacked[index]);
        return boolList;
    }
}
