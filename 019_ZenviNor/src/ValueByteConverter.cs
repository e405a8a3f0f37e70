/*
 * Converts the supported value kinds to bytes and reports their byte length. Strings are encoded
 * as ASCII, byte arrays are returned as given, and ushort, uint and int become BitConverter bytes
 * in machine byte order. Other types raise NotSupportedException, and null raises
 * ArgumentNullException.
 */
using System;
using System.Text;

internal static class ValueByteConverter
{
    /// <summary>
    /// ASCII gives one byte per character, so a string's size equals its length; characters outside
    /// ASCII are encoded as '?'.
    /// </summary>
    private static readonly Encoding encoding = Encoding.ASCII;
    public static int GetByteSize(object value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923663914));
        }
        if (value is string text)
        {
            return encoding.GetByteCount(text);
        }
        if (value is byte[] bytes)
        {
            return bytes.Length;
        }
        // The checks match the exact boxed type, so a short, long or byte value is not accepted.
        if (value is ushort)
        {
            return 2;
        }
        if (value is uint)
        {
            return 4;
        }
        if (value is int)
        {
            return 4;
        }
        throw new NotSupportedException(String.Format(ResourceStrings2.GetString(-923663909), value.GetType().FullName));
    }
    public static byte[] GetBytes(object value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923663995));
        }
        if (value is string text)
        {
            return encoding.GetBytes(text);
        }
        if (value is byte[] bytes)
        {
            // The caller's array is returned itself, not a copy.
            return bytes;
        }
        // Each element contributes two bytes in machine order; on a little-endian machine,
        // {0x1234} becomes 34 12.
        if (value is ushort[] words)
        {
            byte[] result = new byte[words.Length * 2];
            for (int i = 0; i < words.Length; i++)
            {
                byte[] wordBytes = BitConverter.GetBytes(words[i]);
                result[i * 2] = wordBytes[0];
                result[i * 2 + 1] = wordBytes[1];
            }

            return result;
        }
        if (value is ushort)
        {
            return BitConverter.GetBytes((ushort)value);
        }
        if (value is uint)
        {
            return BitConverter.GetBytes((uint)value);
        }
        if (value is int)
        {
            return BitConverter.GetBytes((int)value);
        }
        throw new NotSupportedException(String.Format(ResourceStrings2.GetString(-923663909), value.GetType().FullName));
    }
}
