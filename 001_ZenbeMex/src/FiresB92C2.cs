/*
 * Writes strings into a BinaryWriter in several binary layouts. These are a length-prefixed form
 * in two-byte or one-byte units with an optional terminator, a fixed-size zero-padded two-byte
 * field, raw encoded bytes with an int count in front, and a code-page string ending in a zero
 * byte. Each helper writes at the writer's current position and does not seek; OpaqueBase is an
 * empty abstract base with only a protected constructor.
 */
using System;
using System.IO;
using System.Text;
internal abstract class OpaqueBase
{
    protected OpaqueBase()
    {
    }
}
internal static class BinaryStringWriter
{
    /// <summary>
    /// Returns the number of bytes written, measured from the stream position before and after, so
    /// BaseStream must support Position. Null becomes empty, and text longer than maxLength is cut
    /// to maxLength characters.
    /// </summary>
    internal static int WriteStringWithLength(string text, int maxLength, BinaryWriter writer, bool unicode, bool terminate)
    {
        int start = (int)writer.BaseStream.Position;
        text = text != null?text:string.Empty;
        if (text.Length > maxLength)
        {
            text = text.Substring(0, maxLength);
        }

        if (unicode)
        {
            writer.Write((ushort)text.Length);
            byte[] unicodeBytes = EncodingProvider.GetEncoding(true).GetBytes(text);
            writer.Write(unicodeBytes);
            if (terminate)
            {
                writer.Write((ushort)0);
            }
        }
        else
        {
            // The one-byte prefix caps the count at 255, and only that many encoded bytes are
            // written, so a 300-character string gives a 255 prefix followed by 255 bytes.
            int count = Math.Min(text.Length, 255);
            writer.Write((byte)count);
            byte[] singleBytes = EncodingProvider.GetEncoding(false).GetBytes(text);
            writer.Write(singleBytes, 0, count);
            if (terminate)
            {
                writer.Write((byte)0);
            }
        }

        return (int)writer.BaseStream.Position - start;
    }

    internal static void WriteFixedLengthUnicode(string text, BinaryWriter writer, int size)
    {
        // One two-byte slot is kept for the count prefix, so a 64-byte field holds at most 31
        // characters (2 + 62 bytes, padding 0); 10 characters give 2 + 20 bytes plus 42 zero
        // bytes, always filling exactly size bytes.
        int maxChars = size / 2 - 1;
        int charCount = Math.Min(text.Length, maxChars);
        writer.Write((ushort)charCount);
        byte[] bytes = EncodingProvider.GetEncoding(true).GetBytes(text);
        int byteCount = charCount * 2;
        writer.Write(bytes, 0, byteCount);
        int padding = size - byteCount - 2;
        writer.Write(new byte[padding]);
    }

    internal static int WriteStringBytes(string text, BinaryWriter writer)
    {
        byte[] bytes = new byte[EncodingProvider.GetByteCount(text)];
        EncodingProvider.GetEncoding(true).GetBytes(text, 0, text.Length, bytes, 0);
        writer.Write(bytes);
        return bytes.Length;
    }

    internal static void WriteLengthPrefixedString(string text, BinaryWriter writer)
    {
        // The int prefix here counts characters, whereas WriteLengthPrefixedUnicode writes the
        // byte count; both then write the same encoded bytes.
        writer.Write(EncodingProvider.GetCharCount(text));
        WriteStringBytes(text, writer);
    }

    internal static void WriteLengthPrefixedUnicode(string text, BinaryWriter writer)
    {
        writer.Write(EncodingProvider.GetByteCount(text));
        WriteStringBytes(text, writer);
    }

    internal static void WriteCodePageString(BinaryWriter writer, string text, int codePage, bool withLength)
    {
        if (withLength)
        {
            // The short prefix is the character count plus one for the trailing zero byte, not the
            // encoded byte count.
            writer.Write((short)(text.Length + 1));
        }

        writer.Write(Encoding.GetEncoding(codePage).GetBytes(text));
        writer.Write((byte)0);
    }
}
