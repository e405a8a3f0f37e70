/*
 * Static helpers that read strings from a BinaryReader in several layouts: a byte or UInt16 length
 * prefix, an Int32 byte or character count, or a fixed-size field. Unicode text takes two bytes
 * per character and ANSI or code-page text one byte. The zero-terminated readers take counts that
 * include the terminator and drop it from the decoded text. Each call leaves the reader past
 * everything it consumed, so callers read fields in stream order.
 */
using System;
using System.IO;
using System.Text;

namespace ZenbeMex
{
    internal static class BinaryStringReader
    {
        internal static string ReadLengthPrefixedString(BinaryReader reader, bool isUnicode, bool skipTerminator)
        {
            if (isUnicode)
            {
                // The prefix counts characters, so a prefix of 5 becomes 10 bytes.
                int byteCount = reader.ReadUInt16() * 2;
                // When yY.e rejects the count, no bytes are read and the text is decoded from an
                // empty array.
                if (!yY.e(reader, byteCount))
                {
                    byteCount = 0;
                }

                byte[] unicodeBytes = reader.ReadBytes(byteCount);
                string unicodeText = vUb.c(isUnicode).GetString(unicodeBytes);
                // The terminator is two bytes here and one byte on the ANSI path below.
                if (skipTerminator) reader.ReadUInt16();
                return unicodeText;
            }

            // The ANSI prefix is a single byte, so this text is at most 255 bytes.
            int length = reader.ReadByte();
            byte[] bytes = reader.ReadBytes(length);
            string text = vUb.c(isUnicode).GetString(bytes);
            if (skipTerminator) reader.ReadByte();
            return text;
        }

        internal static string ReadFixedUnicodeString(BinaryReader reader, int size)
        {
            int start = (int)reader.BaseStream.Position;
            int byteCount = reader.ReadUInt16() * 2;
            // The two-byte prefix sits inside the field, so the text is capped at size - 2; with
            // size 64 and a prefix of 40 characters, 62 bytes are read.
            byteCount = Math.Min(byteCount, size - 2);
            byte[] bytes = reader.ReadBytes(byteCount);
            string text = vUb.c(true).GetString(bytes);
            // Seeking from the saved start leaves the reader at the field's end, whatever the
            // prefix said.
            reader.BaseStream.Position = start + size;
            return text;
        }

        internal static string ReadUnicodeZeroTerminated(BinaryReader reader, int byteCount)
        {
            if (byteCount == 0) return string.Empty;
            byte[] bytes = reader.ReadBytes(byteCount);
            // byteCount includes the two-byte terminator, which is read but left out of the
            // decoded text.
            return vUb.c(true).GetString(bytes, 0, byteCount - 2);
        }

        internal static string ReadUnicodeWithByteLength(BinaryReader reader)
        {
            int byteCount = reader.ReadInt32();
            return ReadUnicodeZeroTerminated(reader, byteCount);
        }

        internal static string ReadUnicodeWithCharLength(BinaryReader reader)
        {
            // The prefix counts characters including the terminator: 6 gives 12 bytes and 5
            // characters of text.
            int byteCount = reader.ReadInt32() * 2;
            return ReadUnicodeZeroTerminated(reader, byteCount);
        }

        internal static string ReadAnsiZeroTerminated(BinaryReader reader, int byteCount)
        {
            if (byteCount == 0) return string.Empty;
            byte[] bytes = reader.ReadBytes(byteCount);
            return vUb.c(false).GetString(bytes, 0, byteCount - 1);
        }

        internal static string ReadCodePageZeroTerminated(BinaryReader reader, int byteCount, int codePage)
        {
            if (byteCount == 0) return string.Empty;
            byte[] bytes = reader.ReadBytes(byteCount);
            return Encoding.GetEncoding(codePage).GetString(bytes, 0, byteCount - 1);
        }

        internal static string ReadAnsiWithByteLength(BinaryReader reader)
        {
            int byteCount = reader.ReadInt32();
            return ReadAnsiZeroTerminated(reader, byteCount);
        }

        internal static char[] ReadChars(BinaryReader reader, bool isUnicode, int count)
        {
            // count is in characters, not bytes.
            byte[] bytes = reader.ReadBytes(isUnicode ? count * 2 : count);
            return vUb.c(isUnicode).GetChars(bytes);
        }

        internal static string ReadCodePageString(BinaryReader reader, int length, int codePage)
        {
            // length includes the one-byte terminator, which is consumed separately and not
            // decoded.
            byte[] bytes = reader.ReadBytes(length - 1);
            reader.ReadByte();
            return Encoding.GetEncoding(codePage).GetString(bytes);
        }

        internal static string ReadCodePageStringWithInt16Length(BinaryReader reader, int codePage)
        {
            return ReadCodePageString(reader, reader.ReadInt16(), codePage);
        }
    }
}
