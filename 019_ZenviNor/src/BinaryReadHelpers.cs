/*
 * Reads little-endian primitive arrays and UTF-16 strings from a BinaryReader, and moves a stream
 * forward to an alignment boundary.
 */
using System.IO;
using System.Text;

internal static class BinaryReadHelpers
{
    public static short[] ReadInt16Array(int count, BinaryReader reader)
    {
        short[] result = new short[count];
        for (int i = 0; i < result.Length; i ++) {
            result[i] = reader.ReadInt16();
        }

        return result;
    }

    public static ushort[] ReadUInt16Array(int count, BinaryReader reader)
    {
        ushort[] result = new ushort[count];
        for (int i = 0; i < result.Length; i ++) {
            result[i] = reader.ReadUInt16();
        }

        return result;
    }

    public static uint[] ReadUInt32Array(uint count, BinaryReader reader)
    {
        uint[] result = new uint[(int)count];
        for (int i = 0; i < result.Length; i ++) {
            result[i] = reader.ReadUInt32();
        }

        return result;
    }

    public static void AlignStream(Stream stream, int alignment)
    {
        // Moves to the next multiple of alignment. Position 13 with alignment 4 leaves remainder
        // 1, so it seeks 3 bytes to reach 16. A position that is already aligned does not move.
        int remainder = (int)(stream.Position % alignment);
        if (remainder > 0) {
            remainder = alignment - remainder;
            stream.Seek(remainder, SeekOrigin.Current);
        }
    }

    public static float[] ReadSingleArray(int count, BinaryReader reader)
    {
        float[] result = new float[count];
        for (int i = 0; i < result.Length; i ++) {
            result[i] = reader.ReadSingle();
        }

        return result;
    }

    public static float[] ReadSingleArray(uint count, BinaryReader reader)
    {
        return ReadSingleArray((int)count, reader);
    }

    public static string ReadUnicodeString(int length, BinaryReader reader)
    {
        // The length counts UTF-16 code units, so twice as many bytes are read: 5 reads 10 bytes.
        byte[] bytes = reader.ReadBytes(length << 1);
        return Encoding.Unicode.GetString(bytes);
    }

    public static string ReadUnicodeString(uint length, BinaryReader reader)
    {
        return ReadUnicodeString((int)length, reader);
    }

    public static string DecodeUnicodeString(byte[] bytes)
    {
        // Decodes up to the first zero code unit found at an even offset, or the whole even-length
        // prefix if there is none. For example, bytes 41 00 00 00 42 00 give one character, and a
        // trailing odd byte is always dropped.
        int end = bytes.Length - (bytes.Length % 2);
        for (int i = 0; i < bytes.Length - 1; i += 2) {
            if (bytes[i] == 0 && bytes[i + 1] == 0) {
                end = i;
                break;
            }
        }

        return Encoding.Unicode.GetString(bytes, 0, end);
    }

    public static string EncodeUnicodeString(short[] chars)
    {
        // Each short becomes its low byte and then its high byte, which is the little-endian order
        // that Encoding.Unicode decodes.
        byte[] bytes = new byte[chars.Length << 1];
        for (int i = 0; i < chars.Length; i ++) {
            bytes[i << 1] = (byte)chars[i];
            bytes[(i << 1) + 1] = (byte)(chars[i] >> 8);
        }

        return Encoding.Unicode.GetString(bytes);
    }
}
