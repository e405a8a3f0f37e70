/*
 * Converts between byte arrays and text in several layouts: Base64, UTF-8, big-endian UTF-16 and
 * strings prefixed by a one-byte length. It also sums a byte range as big-endian 32-bit words and
 * keys a sequence by its positions. Each method works only on its arguments and shares no state,
 * so calls can come in any order.
 */
using System;
using System.Text;

internal static class BinaryHelpers
{
    public static string ToBase64(byte[] data)
    {
        return System.Convert.ToBase64String(data);
    }
    public static string ToUtf8String(byte[] data)
    {
        return Encoding.UTF8.GetString(data);
    }
    /// <summary>
    /// Reads each pair of bytes as one char, high byte first, so {0x00, 0x41} gives "A"; an odd
    /// length makes data[index + 1] run past the end and throw IndexOutOfRangeException.
    /// </summary>
    public static string DecodeUtf16BigEndian(byte[] data)
    {
        string result = string.Empty;
        int index = 0, length = data.Length;
        while (index < length)
        {
            result += System.Convert.ToChar((data[index] << 8) + data[index + 1]);
            index += 2;
        }
        return result;
    }
    /// <summary>
    /// Writes each UTF-16 code unit as two bytes, high then low, so 'é' (0x00E9) becomes 0x00,
    /// 0xE9; a surrogate pair is written as its two separate units.
    /// </summary>
    public static byte[] EncodeUtf16BigEndian(string text)
    {
        System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
        int index = 0, length = text.Length;
        while (index < length)
        {
            char character = text[index];
            bytes.Add((byte)(character >> 8));
            bytes.Add((byte)character);
            index++;
        }
        return bytes.ToArray();
    }
    /// <summary>
    /// The result is the count byte followed by one byte per character, with any character at or
    /// above 0x80 replaced by '*': "Añb" gives {3, 'A', '*', 'b'}, and null or empty gives just
    /// {0}.
    /// </summary>
    public static byte[] EncodeShortAscii(string text)
    {
        int index;
        System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
        char character;
        // Count byte is capped at 255, and only that many characters are written.
        byte count = !string.IsNullOrEmpty(text) ? text.Length < 0xff ? (byte)text.Length : (byte)0xff : (byte)0;
        bytes.Add(count);
        for (index = 0; index < count; index++)
        {
            character = text[index];
            bytes.Add(character < 0x80 ? (byte)character : (byte)'*');
        }
        return bytes.ToArray();
    }
    /// <summary>
    /// Each record is a count byte followed by that many bytes; zero bytes are dropped and the
    /// others become chars 0 to 255 directly, so {2, 'h', 'i', 1, 'x'} gives ["hi", "x"], and a
    /// count that reaches past the end yields a shorter final string.
    /// </summary>
    public static string[] DecodeStringArray(byte[] data)
    {
        System.Collections.Generic.List<string> strings = new System.Collections.Generic.List<string>();
        for (int index = 0, length = data.Length; index < length;)
        {
            byte count = data[index++];
            string text = string.Empty;
            while (count-- > 0 && index < length)
            {
                byte value = data[index++];
                if (value != 0)
                {
                    text += System.Convert.ToChar(value);
                }
            }
            strings.Add(text);
        }
        return strings.ToArray();
    }
    public static uint ComputeChecksum(byte[] data, uint offset, uint length)
    {
        // A length of 0 means the whole array, which passes the range check below only when offset
        // is also 0.
        if (length == 0)
        {
            length = (uint)data.Length;
        }
        if (offset + length > data.Length)
        {
            throw new Exception(ResourceStrings.GetString(-1405740053));
        }
        int index;
        byte[] word;
        ulong sum;
        int remaining;
        decimal wordCount = Math.Floor((decimal)length / 4);
        sum = 0;
        for (index = 0; wordCount > index; index++)
        {
            word = new byte[4];
            word[0] = data[offset + 4 * index];
            word[1] = data[offset + 4 * index + 1];
            word[2] = data[offset + 4 * index + 2];
            word[3] = data[offset + 4 * index + 3];
            // Reversing on little-endian hosts makes ToUInt32 read the four bytes in big-endian
            // order.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(word);
            }
            sum += (BitConverter.ToUInt32(word, 0));
        }
        // Leftover 1 to 3 bytes count as if zero-padded on the right: bytes {0,0,0,1, 0,0,0,2,
        // 0xFF} with length 9 sum to 1 + 2 + 0xFF000000 = 0xFF000003.
        remaining = (int)((decimal)length - wordCount * 4);
        if (remaining != 0)
        {
            offset += (uint)wordCount * 4;
            int shift = 24;
            for (; remaining > 0; remaining--)
            {
                sum += (uint)(data[offset] << shift);
                shift -= 8;
                ++offset;
            }
        }
        // The total is kept in a ulong and masked, so the result is the sum modulo 2^32.
        return (uint)(sum & 0xffffffff);
    }
    public static System.Collections.Generic.Dictionary<string, object> ToIndexedDictionary<T>(System.Collections.Generic.IEnumerable<T> items)
    {
        System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
        int count = 0;
        foreach (var item in items)
        {
            dictionary.Add((count++).ToString(), item);
        }
        return dictionary;
    }
}
