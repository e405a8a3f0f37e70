/*
 * Reads length-prefixed strings whose length counts two-byte units, taking bytes from the
 * inherited buffer at the current position and moving that position past whatever it consumes.
 */
using System;

#pragma warning disable 1591

internal sealed class BinaryStringReader : CadBinaryReader
{
    protected override string ReadString()
    {
        if (!HasBytes(2))
        {
            return null;
        }

        // The prefix counts two-byte units, so a length of 5 means 10 payload bytes follow the
        // prefix.
        int length = ByteConverter.ReadUInt16At(buffer, position);
        int byteCount = length * 2;

        position += 2;

        if (!HasBytes(byteCount))
        {
            // When the payload runs past the buffer, the position jumps to the next non-zero byte,
            // or to the buffer end if there is none, and an empty string is returned; the
            // predicate is built once and cached in the static field.
            position = Array.FindIndex(buffer, position, NonZeroFilter.terminatorTest ?? (NonZeroFilter.terminatorTest = new Predicate<byte>(NonZeroFilter.Instance.IsNonZero)));
            if (position == -1)
            {
                position = buffer.Length;
            }

            return string.Empty;
        }

        if (!HasBytes(byteCount))
        {
            return null;
        }

        string result = null;

        try
        {
            byte[] bytes = new byte[byteCount];
            Array.Copy(buffer, position, bytes, 0, byteCount);

            result = ByteConverter.DecodeUnicodeString(bytes, length, context.GetEncoding(), out var decodedCount);
        }
        catch (Exception)
        {
        }

        // The position moves past the full payload even when decoding throws and null is returned.
        position += byteCount;

        return result;
    }

    [Serializable]
    private sealed class NonZeroFilter
    {
        public static Predicate<byte> terminatorTest;

        public static readonly NonZeroFilter Instance = new NonZeroFilter();

        internal bool IsNonZero(byte value)
        {
            return value != 0;
        }
    }
}
