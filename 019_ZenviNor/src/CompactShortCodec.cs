/*
 * Packs a 16-bit value behind a two-bit prefix: 00 means two raw bytes follow, 01 means one byte,
 * 10 means the value 0 and 11 means 256. ReadCompactShort takes the prefix bits from bmul at
 * cursor bmum and moves the cursor past any payload it reads. WriteCompactShort picks the shortest
 * form and hands the prefix and payload bits to the owner.
 */
using System;

internal sealed class CompactShortCodec : CadObjectBase2
{
    /// <summary>
    /// read short
    /// </summary>
    public short ReadCompactShort()
    {
        long position;
        short num = 0;
        BitBuffer firstBits = bmul;
        position = bmum;
        bmum = position + 1;
        bool flag = firstBits[position];
        BitBuffer secondBits = bmul;
        long num2 = bmum;
        bmum = num2 + 1;
        bool flag2 = secondBits[num2];
        if (!flag && !flag2)
        {
            int num3 = 2;
            byte[] bytes = ByteConverter.ReadBytesFromBits(bmul, GetOffset(), num3);
            bmum += (long)(num3 * 8);
            num = ByteConverter.ReadInt16At(bytes, 0);
        }
        else if (!flag && flag2)
        {
            num = ByteConverter.ReadByteFromBits(bmul, GetOffset());
            bmum += 8L;
        }
        else if (flag && !flag2)
        {
            num = 0;
        }
        else
        {
            num = 256;
        }
        return num;
    }

    public void WriteCompactShort(short value)
    {
        int num = 2;
        // Values 1 to 255 fit in one byte. Negative values and values above 256 fall through to
        // the two-byte form, so 300 gets prefix 00 plus two bytes.
        if (value > 0 && value < 256)
        {
            GetOwner().bdkz(new bool[]
            {
                false,true
            });

            num = 1;
        }
        else if (value == 0)
        {
            GetOwner().bdkz(new bool[]
            {
                true,false
            });

            // Zero and 256 carry no payload, so the method returns before writing bytes or calling
            // RefreshData.
            return;
        }
        else if (value == 256)
        {
            GetOwner().bdkz(new bool[]
            {
                true,true
            });

            return;
        }
        else
        {
            GetOwner().bdkz(new bool[2]);
        }
        // Keeps the first num bytes from BitConverter, which are the low bytes on a little-endian
        // machine. For example, 200 becomes the single byte 0xC8.
        BitBuffer bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(BitConverter.GetBytes(value), false), 0L, num), false);
        GetOwner().bdla(bits);
        RefreshData();
    }
}
