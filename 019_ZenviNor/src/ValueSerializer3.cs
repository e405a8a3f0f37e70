/*
 * Provides a shared header writer plus an abstract Write2 that subclasses implement for
 * record-specific data. WriteHeader writes the tag as a ushort, followed by the flags, size and
 * offset.
 */
using System.IO;

internal abstract class ValueSerializer3
{
    internal static void WriteHeader(PacketHeader3 _contentOwner, Stream _stream)
    {
        BinaryWriter binaryWriter = new BinaryWriter(_stream);
        binaryWriter.Write((ushort)_contentOwner.Tag());
        binaryWriter.Write(_contentOwner.Flags());
        binaryWriter.Write(_contentOwner.Size());
        binaryWriter.Write(_contentOwner.Offset());
    }

    internal abstract void Write2(PacketHeader3 p0, Stream p1);
}
