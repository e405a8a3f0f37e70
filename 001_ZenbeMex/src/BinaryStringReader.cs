/*
 * Static helpers that read strings from a BinaryReader in several layouts: count-prefixed text,
 * fixed-size fields, byte counts that include a terminator, and text in an explicit code page. The
 * prefixed readers read their length and then delegate to ReadUnicodeString or ReadAnsiString,
 * which leave the trailing terminator out of the decoded range. Encodings come from
 * EncodingProvider for the unicode flag, or from Encoding.GetEncoding for a given code page.
 */
using System;
using System.IO;
using System.Text;

internal static class BinaryStringReader
{
    internal static string ReadEncodedString(BinaryReader reader, bool isUnicode, bool hasTerminator)
    {
        int length;
        byte[] bytes;
        if (isUnicode)
        {
            // The prefix counts characters and is doubled to bytes. If StreamUtil.CanRead rejects
            // that length, it drops to 0 and an empty string is decoded.
            length = reader.ReadUInt16() * 2;
            if (!StreamUtil.CanRead(reader, length))
            {
                length = 0;
            }

            bytes = reader.ReadBytes(length);
            string text = EncodingProvider.GetEncoding(isUnicode).GetString(bytes);
            if (hasTerminator)
            {
                // The terminator is consumed and discarded so that the reader ends past it.
                reader.ReadUInt16();
            }

            return text;
        }
        length = reader.ReadByte();
        byte[] ansiBytes = reader.ReadBytes(length);
        string ansiText = EncodingProvider.GetEncoding(isUnicode).GetString(ansiBytes);
        if (hasTerminator)
        {
            reader.ReadByte();
        }

        return ansiText;
    }

    internal static string ReadFixedUnicodeString(BinaryReader reader, int fieldSize)
    {
        int start = (int)reader.BaseStream.Position;
        int length = reader.ReadUInt16() * 2;
        // Caps the read at the field size minus the 2-byte prefix. For example, a prefix of 40
        // characters (80 bytes) in a 64-byte field reads only 62 bytes.
        length = System.Math.Min(length, fieldSize - 2);
        byte[] bytes = reader.ReadBytes(length);
        string result = EncodingProvider.GetEncoding(true).GetString(bytes);
        // Seeks to the end of the field whatever length was read, so the next read starts at start
        // + fieldSize.
        reader.BaseStream.Position = start + fieldSize;
        return result;
    }

    internal static string ReadUnicodeString(BinaryReader reader, int byteCount)
    {
        if (byteCount == 0)
        {
            return string.Empty;
        }

        byte[] array = reader.ReadBytes(byteCount);
        // byteCount includes a 2-byte terminator, which is read but not decoded. For example, 10
        // bytes decode only the first 8.
        return EncodingProvider.GetEncoding(true).GetString(array, 0, byteCount - 2);
    }

    internal static string ReadLengthPrefixedUnicode(BinaryReader reader)
    {
        int byteCount = reader.ReadInt32();
        return ReadUnicodeString(reader, byteCount);
    }

    internal static string ReadWideLengthPrefixedString(BinaryReader reader)
    {
        // This prefix counts characters, so it is doubled into a byte count that still includes
        // the terminator.
        int byteCount = reader.ReadInt32() * 2;
        return ReadUnicodeString(reader, byteCount);
    }

    internal static string ReadAnsiString(BinaryReader reader, int byteCount)
    {
        if (byteCount == 0)
        {
            return string.Empty;
        }

        byte[] array = reader.ReadBytes(byteCount);
        // The last byte is a one-byte terminator and is left out of decoding.
        return EncodingProvider.GetEncoding(false).GetString(array, 0, byteCount - 1);
    }

    internal static string ReadStringWithCodePage(BinaryReader reader, int byteCount, int codePage)
    {
        if (byteCount == 0)
        {
            return string.Empty;
        }

        byte[] array = reader.ReadBytes(byteCount);
        return Encoding.GetEncoding(codePage).GetString(array, 0, byteCount - 1);
    }

    internal static string ReadLengthPrefixedAnsi(BinaryReader reader)
    {
        int byteCount = reader.ReadInt32();
        return ReadAnsiString(reader, byteCount);
    }

    internal static char[] ReadChars(BinaryReader reader, bool isUnicode, int charCount)
    {
        byte[] bytes = reader.ReadBytes(isUnicode ? (charCount * 2) : charCount);
        return EncodingProvider.GetEncoding(isUnicode).GetChars(bytes);
    }

    internal static string ReadTerminatedString(BinaryReader reader, int byteCount, int codePage)
    {
        // byteCount includes one terminator byte, which is read separately and dropped.
        byte[] bytes = reader.ReadBytes(byteCount - 1);
        reader.ReadByte();
        return Encoding.GetEncoding(codePage).GetString(bytes);
    }

    internal static string ReadShortLengthString(BinaryReader reader, int codePage)
    {
        // The Int16 prefix is the byte count including the terminator.
        return ReadTerminatedString(reader, reader.ReadInt16(), codePage);
    }
}
