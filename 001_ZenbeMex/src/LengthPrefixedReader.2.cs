/*
 * Reads a length-prefixed format. Each field is an ASCII decimal length, a ':' terminator, and
 * then that many bytes, and a block is a run of such fields wrapped in '(' and ')'. The caller
 * reads the first byte of each field and passes it in, and the digit parser starts from that byte.
 * Bad digits or delimiters raise IOException, and several short-input cases raise
 * EndOfStreamException.
 */
using System;

using System.IO;

internal sealed class LengthPrefixedReader
{
    private LengthPrefixedReader()
    {
    }

    private static int ReadLength(Stream input, int firstByte)
    {
        var length = AppendDigit(0, firstByte);
        // Reading stops at ':' or at the end of the stream and consumes the terminator; reaching
        // the end here simply ends the length without an error.
        while ((firstByte = input.ReadByte()) >= 0 && firstByte != 58)
        {
            length = AppendDigit(length, firstByte);
        }

        // Only a seekable stream can be checked for whether the declared length fits in the
        // remaining bytes.
        if (input.CanSeek && length > input.Length - input.Position)
        {
            throw new EndOfStreamException();
        }

        return length;
    }

    private static int AppendDigit(int length, int value)
    {
        if (value < 0)
        {
            throw new EndOfStreamException();
        }

        if (value < 48 || value > 57)
        {
            throw new IOException(StringTable2.Lookup(-2077971994) + Convert.ToChar(value));
        }

        var digit = value - 48;
        // Guards against overflow before multiplying. Length 214748364 with digit 7 gives
        // 2147483647, but digit 8 fails because (2147483647 - 8) / 10 = 214748363 is below the
        // current length.
        if (length > (int.MaxValue - digit) / 10)
        {
            throw new IOException(StringTable2.Lookup(-2077971994) + Convert.ToChar(value));
        }

        return length * 10 + digit;
    }

    internal static string ReadString(Stream input, int firstByte)
    {
        var chars = new char[ReadLength(input, firstByte)];
        for (var index = 0; index != chars.Length; ++index)
        {
            // Each byte becomes the char with the same code. A -1 from the end of the stream makes
            // Convert.ToChar throw OverflowException.
            chars[index] = Convert.ToChar(input.ReadByte());
        }

        return new string(chars);
    }

    internal static byte[] ReadBytes(Stream input, int firstByte)
    {
        var length = ReadLength(input, firstByte);
        var buffer = new byte[length];
        if (length != Guard.CheckBuffer(input, buffer))
        {
            throw new EndOfStreamException();
        }

        return buffer;
    }

    internal static EmbeddedObjectHeader ReadBlock(Stream input)
    {
        ExpectOpenParen(input);
        // The leading string field is read and discarded. The data field follows, then the size as
        // a decimal string.
        ReadString(input, input.ReadByte());
        var data = ReadBytes(input, input.ReadByte());
        var length = long.Parse(ReadString(input, input.ReadByte()));
        ExpectCloseParen(input);
        return new SizedBlock(BlockKind.Binary, data, length);
    }

    internal static void ExpectOpenParen(Stream input)
    {
        var value = input.ReadByte();
        if (value != 40)
        {
            throw new IOException(StringTable2.Lookup(-2077971994) + (char)value);
        }
    }

    internal static void ExpectCloseParen(Stream input)
    {
        var value = input.ReadByte();
        if (value != 41)
        {
            throw new IOException(StringTable2.Lookup(-2077971994) + (char)value);
        }
    }

    private sealed class SizedBlock : EmbeddedObjectHeader
    {
        private readonly long length;

        internal SizedBlock(BlockKind kind, byte[] data, long size) : base(kind, data, (int)size)
        {
            length = size;
        }
    }
}
