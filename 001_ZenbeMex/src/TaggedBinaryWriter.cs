/*
 * Writes tagged fields to a stream: every field is its SprmCode as a little-endian 16-bit value,
 * then the value narrowed to the width the method names; the base writer uses UTF-16 for any text.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

internal sealed class TaggedBinaryWriter : BinaryWriter
{
    internal TaggedBinaryWriter(Stream output) : base(output, Encoding.Unicode)
    {
    }

    internal void WriteByteField(SprmCode option, int value)
    {
        WriteFieldId(option);
        // The cast keeps only the low byte, so 300 is written as 44.
        Write((byte)value);
    }

    internal void WriteShortField(SprmCode option, int value)
    {
        WriteFieldId(option);
        Write((short)value);
    }

    internal void WriteUShortField(SprmCode option, int value)
    {
        WriteFieldId(option);
        Write((ushort)value);
    }

    internal void WriteIntField(SprmCode option, int value)
    {
        WriteFieldId(option);
        Write(value);
    }

    internal void WriteBoolField(SprmCode option, bool value)
    {
        WriteByteField(option, value ? 1 : 0);
    }

    internal void WriteFieldId(SprmCode option)
    {
        Write((ushort)option);
    }
}
