/*
 * BinaryWriter subclass adding named helpers that forward to the base Write overloads.
 */
using System.IO;

internal class ExtendedBinaryWriter : BinaryWriter
{
    public void WriteInt32(int value)
    {
        Write(value);
    }

    /// <summary>
    /// Only the low 16 bits survive the cast, so 70000 is written as 4464.
    /// </summary>
    public void WriteInt16(int value)
    {
        Write((short)value);
    }

    public void WriteSingle(float value)
    {
        Write(value);
    }

    public void WriteByte(byte value)
    {
        Write(value);
    }

    public void WriteBytes(byte[] buffer, int index, int count)
    {
        Write(buffer, index, count);
    }
}
