/*
 * Static helpers for raw bytes: copying ranges, uppercase hex, reading 16, 32 and 64-bit integers,
 * spotting a few file signatures, measuring an image, and small padding routines. The integer
 * readers hand only a fresh copy of the bytes to BufferUtil.kyp before BitConverter converts it,
 * so the caller's array is not passed on.
 */
using System;
using System.IO;

#nullable disable
internal sealed class BinaryUtil
{
    public static byte[] CopyRange(byte[] source, long offset, long length)
    {
        // Offset and length are cast to int; a range past the end of the source makes Array.Copy
        // throw ArgumentException.
        byte[] numArray = new byte[(int) length];
        Array.Copy((Array) source, (int) offset, (Array) numArray, 0, (int) length);
        return numArray;
    }

    public static byte[] CopyRangeFromSource(ByteBuffer3 source, long offset, long length)
    {
        byte[] numArray = new byte[(int) length];
        Array.Copy((Array) source.ToArray(false), (int) offset, (Array) numArray, 0, (int) length);
        return numArray;
    }

    public static string ToHexString(byte[] data, uint offset, uint length)
    {
        char[] chArray = new char[length * 2U];
        int index = 0;
        while ((long) length > (long) (ulong) index)
        {
            // Branch-free nibble to digit: (n - 10) >> 31 is -1 below 10 and 0 otherwise, so the
            // mask subtracts 7 for digits. Example: byte 0x3C gives 55 + 3 - 7 = 51, '3', then 55
            // + 12 = 67, 'C'.
            int num = (int) data[(int) offset + index] >> 4;
            chArray[index * 2] = (char) (55 + num + (num - 10 >> 31 & -7));
            num = (int) data[(int) offset + index] & 15;
            chArray[index * 2 + 1] = (char) (55 + num + (num - 10 >> 31 & -7));
            ++index;
        }
        return new string(chArray);
    }

    public static System.Drawing.Size GetImageSize(byte[] data)
    {
        System.Drawing.Size size;
        // System.Drawing decodes the whole image to read its size and throws ArgumentException for
        // data it cannot decode.
        using (System.Drawing.Image image = System.Drawing.Image.FromStream((Stream) new MemoryStream(data)))
            size = image.Size;
        return size;
    }

    public static long ReadInt64(byte[] data, long offset)
    {
        byte[] numArray = BinaryUtil.CopyRange(data, offset, 8L);
        byte[] sourceArray = numArray;
        BufferUtil.kyp(sourceArray);
        long num1 = BitConverter.ToInt64(numArray, 0);
        return num1;
    }

    public static uint ReadUInt32(byte[] data, uint offset)
    {
        byte[] numArray = BinaryUtil.CopyRange(data, (long) offset, 4L);
        byte[] sourceArray = numArray;
        BufferUtil.kyp(sourceArray);
        uint num = BitConverter.ToUInt32(numArray, 0);
        return num;
    }

    public static ushort ReadUInt16(byte[] data, uint offset)
    {
        byte[] numArray = BinaryUtil.CopyRange(data, (long) offset, 2L);
        byte[] sourceArray = numArray;
        BufferUtil.kyp(sourceArray);
        ushort num = BitConverter.ToUInt16(numArray, 0);
        return num;
    }

    public static byte ReadByte(byte[] data, uint offset) => data[(int) offset];

    public static string DetectFileType(byte[] data)
    {
        // Fewer than four bytes gives null; a first pair 0xFF 0xD8 wins before the two
        // four-character ASCII comparisons.
        if (data.Length < 4)
            return (string) null;
        if ((int) data[0] == (int) byte.MaxValue && (int) data[1] == 216)
            return StringPool.Lookup(-187704887);
        if (System.Text.Encoding.ASCII.GetString(data, 0, 4) == StringPool.Lookup(-187948370))
            return StringPool.Lookup(-187705071);
        return System.Text.Encoding.ASCII.GetString(data, 0, 4) == StringPool.Lookup(-187948365) ? StringPool.Lookup(-187705033) : (string) null;
    }

    public static string ExtractSegment(string text, string tag)
    {
        // The opening marker is the pooled prefix plus the tag; only its first occurrence is used.
        int num1 = text.IndexOf(StringPool.Lookup(-187698629) + tag);
        if (num1 < 0)
            return (string) null;
        // The closing marker is searched from the opening marker on; without one the result is
        // null. The end is taken as its start plus 3 plus the tag length, so the substring runs
        // through the whole closing marker.
        int num2 = text.IndexOf(StringPool.Lookup(-187698670) + tag + StringPool.Lookup(-187698678), num1);
        if (num2 < 0)
            return (string) null;
        num2 += 3 + tag.Length;
        return text.Substring(num1, num2 - num1);
    }

    public static long ParseBase32(string text)
    {
        long num = 0;
        foreach (char index in text)
        {
            uint num1;
            if (char.IsDigit(index))
                num1 = (uint) ((int) index - 48);
            else
                num1 = (uint) ((int) index - 65 + 10);
            num = num * 32L + (long) num1;
        }
        return num;
    }

    public static string ToFourDigitString(int value) => BinaryUtil.PadNumber(value, 4);

    public static string PadNumber(int value, int width)
    {
        string str = value.ToString();
        // A value already at least width characters long is returned unchanged.
        for (int index = width - str.Length; index > 0; --index)
            str = StringPool.Lookup(-187721598) + str;
        return str;
    }

    public static void PadStreamToFour(Stream stream)
    {
        // ~p + 1 equals -p, and masking with 3 gives the bytes needed to reach the next multiple
        // of four. Example: position 5 writes 3 zero bytes, ending at 8; position 8 writes none.
        uint num = (uint) (~stream.Position + 1L) & 3U;
        for (int index = 0; (long) num > (long) (ulong) index; ++index)
            stream.WriteByte((byte) 0);
    }
}
