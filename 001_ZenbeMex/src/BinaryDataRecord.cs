/*
 * Holds a byte array that is read as a signed 16-bit length followed by that many bytes, and
 * written by the base class.
 */
using System.IO;

internal sealed class BinaryDataRecord : vya
{
    internal BinaryDataRecord(byte[] data) : base(data)
    {
    }

    internal static BinaryDataRecord Read(BinaryReader reader)
    {
        int length = reader.ReadInt16();
        byte[] bytes = reader.ReadBytes(length);
        return new BinaryDataRecord(bytes);
    }

    internal void Write(BinaryWriter writer)
    {
        this.uya1RIb(writer, false);
    }
}
