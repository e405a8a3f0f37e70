/*
 * Reads big-endian integers, fixed-point numbers, strings and timestamps from a stream opened by a
 * StreamSourceBase. It throws EndOfStreamException when fewer bytes remain than a value needs.
 * Each fixed-width integer reader does one Read into a fresh array, and the signed, fixed-point
 * and date readers are built on ReadUInt16, ReadUInt32 and ReadInt64. The stream position is the
 * only shared state: every read advances it, and SetPosition moves it to an absolute offset.
 */
using System;
using System.IO;
using System.Text;


internal sealed class BinaryStreamReader3 : IDisposable

{

    private Stream stream;
    private StreamSourceBase source;

    public BinaryStreamReader3(StreamSourceBase streamSource)

    {

        stream = streamSource.OpenStream();
        source = streamSource;
    }

    public long GetPosition()

    {


        return stream.Position;
    }

    public long GetLength()

    {


        return stream.Length;
    }

    public bool IsAtEnd()

    {

        // True once the position reaches the length, so an empty stream is at its end straight
        // away.
        return GetPosition() > GetLength() - 1;
    }

    public void SetPosition(long offset)

    {


        stream.Seek(offset, SeekOrigin.Begin);
    }

    public byte ReadByte()

    {

        int value = stream.ReadByte();
        if (value == -1)
        {
            throw new EndOfStreamException();
        }
        return (byte)value;
    }

    public sbyte ReadSignedByte()

    {

        int value = stream.ReadByte();
        if (value == -1)
        {
            throw new EndOfStreamException();
        }
        return (sbyte)value;
    }

    /// <summary>
    /// Allocates a new array of exactly count bytes and fills it from the current position.
    /// </summary>
    public byte[] ReadBytes(int count)
    {
        byte[] array = new byte[count];
        ReadBytes(count, array, 0);
        return array;
    }

    public void ReadBytes(int count, byte[] target, int offset)

    {

        // Any read shorter than the requested count throws.
        if (stream.Read(target, offset, count) < count)
        {
            throw new EndOfStreamException();
        }
    }

    /// <summary>
    /// Encoding.ASCII turns any byte above 127 into '?'.
    /// </summary>
    public string ReadAsciiString(int length)

    {

        byte[] array = new byte[length];
        int read = stream.Read(array, 0, length);
        // A zero-length request reads nothing, so read == 0 throws even when no bytes were wanted.
        if (read == 0 || read < length)
        {
            throw new EndOfStreamException();
        }
        return Encoding.ASCII.GetString(array);
    }

    public string ReadString(int length, string encodingName)
    {
        return ReadString(length, encodingName, false);
    }

    /// <summary>
    /// With allowShortRead, bytes that could not be read stay zero in the buffer instead of
    /// throwing; a length of 0 skips the read and decodes an empty buffer.
    /// </summary>
    public string ReadString(int length, string encodingName, bool allowShortRead)
    {
        byte[] array = new byte[length];
        if (length != 0)
        {
            int read = stream.Read(array, 0, length);
            if (!allowShortRead && (read == 0 || read < length))
            {
                throw new EndOfStreamException();
            }
        }
        // For this one encoding name, zero bytes are stripped before decoding and an unknown
        // encoding gives an empty string; any other name goes straight to Encoding.GetEncoding,
        // which throws ArgumentException for a name it does not know.
        if (encodingName == ResourceStrings2.GetString(-923321126))
        {
            byte[] filtered = new byte[length];
            int count = 0;
            byte[] source = array;
            // Keeps only non-zero bytes, and count ends as the number kept; e.g. 41 00 42 decodes
            // from two bytes.
            foreach (byte item in source)
            {
                if (item != 0)
                {
                    filtered[count++] = item;
                }
            }
            Encoding encoding = null;
            try
            {
                encoding = Encoding.GetEncoding(encodingName);
            }
            catch (ArgumentException)
            {
            }
            if (encoding == null)
            {
                return string.Empty;
            }
            return encoding.GetString(filtered, 0, count);
        }
        return Encoding.GetEncoding(encodingName).GetString(array);
    }

    public DateTime ReadDateTime()

    {

        return ReadDateTime(false);
    }

    public DateTime ReadDateTime(bool ignoreOutOfRange)
    {
        // The value is a signed big-endian count of seconds added to the base date built on the
        // next line; e.g. 86400 moves it forward one day.
        long seconds = ReadInt64();
        DateTime result = new DateTime(1904, 1, 1);
        try
        {
            result = result.AddSeconds(seconds);
        }
        catch (ArgumentOutOfRangeException)
        {
            // When ignoring, an out-of-range count returns the unchanged base date instead of
            // throwing.
            if (!ignoreOutOfRange)
            {
                throw;
            }
        }
        return result;
    }

    public float ReadFloat()

    {

        // Signed 16.16 fixed point, integer part first and then the fraction over 65536; e.g.
        // 0x0001 then 0x8000 gives 1.5, and 0xFFFF then 0x8000 gives -0.5.
        return (float)ReadInt16() + ReadUInt16() / 65536f;
    }

    public ushort ReadUShort()

    {

        return ReadUInt16();
    }

    public short ReadShort()

    {

        return ReadInt16();
    }

    public sbyte ReadSByte()

    {

        byte value = ReadUInt8();
        // Values from 128 to 255 come out negative; e.g. 200 gives -56.
        return (sbyte)((value >= 127) ? (value - 256) : value);
    }

    public double ReadPackedDouble()

    {

        short value = ReadInt16();
        // Packed 2.14 format: the arithmetic shift keeps the signed top two bits (-2 to 1) and the
        // low 14 bits are a fraction over 16384; e.g. 0x6000 gives 1 + 8192/16384 = 1.5.
        return (double)(value >> 14) + (double)(value & 0x3FFF) / 16384.0;
    }

    public double ReadScaledInt()

    {

        // Fixed point with six fraction bits; e.g. 160 gives 2.5.
        return (double)ReadInt32() / 64.0;
    }

    public short ReadInt16()

    {

        return (short)ReadUInt16();
    }

    public int ReadInt32()

    {

        return (int)ReadUInt32();
    }

    public long ReadInt64()
    {
        byte[] array = new byte[8];
        int read = stream.Read(array, 0, 8);
        if (read == 0 || read < 8)
        {
            throw new EndOfStreamException();
        }
        // Byte 0 is most significant, and each byte is widened to long before shifting so that
        // shifts past 31 bits work.
        return ((long)array[0] << 56) + ((long)array[1] << 48) + ((long)array[2] << 40) + ((long)array[3] << 32) + ((long)array[4] << 24) + ((long)array[5] << 16) + ((long)array[6] << 8) + array[7];
    }

    public byte ReadUInt8()

    {


        int value = stream.ReadByte();
        if (value >= 0)
        {
            return (byte)value;
        }
        throw new EndOfStreamException();
    }

    public ushort ReadUInt16()
    {
        byte[] array = new byte[2];
        int read = stream.Read(array, 0, 2);
        if (read == 0 || read < 2)
        {
            throw new EndOfStreamException();
        }
        // Big-endian: the bytes 01 02 give 258.
        return (ushort)((array[0] << 8) + array[1]);
    }

    public uint ReadUInt32()
    {
        byte[] array = new byte[4];
        int read = stream.Read(array, 0, 4);
        if (read == 0 || read < 4)
        {
            throw new EndOfStreamException();
        }
        // Big-endian: byte 0 lands in the top eight bits.
        return ((uint)array[0] << 24) + ((uint)array[1] << 16) + ((uint)array[2] << 8) + array[3];
    }

    void IDisposable.Dispose()

    {

        // The stream is closed only when the source's __n4833cfc6874f27cdad89ff2a call returns
        // true; otherwise it stays open.
        if (source.__n4833cfc6874f27cdad89ff2a())
        {

            stream.Close();
        }
    }
}
