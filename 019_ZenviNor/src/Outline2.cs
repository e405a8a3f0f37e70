/*
 * Reads a signed 16-bit value and then two bytes from a binary reader, returning the filled
 * struct.
 */
using System.IO;

internal struct Outline2
{
    public short Value;
    public byte First;
    public byte Second;

    public Outline2 Read(BinaryReader reader)
    {
        this.Value = reader.ReadInt16();
        this.First = reader.ReadByte();
        this.Second = reader.ReadByte();
        return this;
    }
}
