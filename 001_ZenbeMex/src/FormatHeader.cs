/*
 * Holds a small fixed-layout header record and stores it in a property bag under key 31220, where
 * IsPresent looks for it. The record is a byte, an Int16, a byte, an Int16 and a UInt32, followed
 * by an ASCII label with a one-byte length prefix.
 */
using System.IO;
using System.Text;

internal sealed class FormatHeader
{
    private const int PropertyKey = 31220;

    private byte byteValue1;
    private short shortValue1;
    private byte byteValue2;
    private short shortValue2;
    private uint uintValue;
    private string label;

    public FormatHeader()
    {
    }

    internal static void ReadFrom(BinaryReader reader, PropertyBag properties)
    {
        FormatHeader header = new FormatHeader();
        header.Read(reader);
        properties.Set(PropertyKey, (object)header);
    }

    internal void WriteTo(BinaryWriter writer)
    {
        // Fields go out in exactly the order Read takes them in, so a written header reads back
        // field for field.
        writer.Write(byteValue1);
        writer.Write(shortValue1);
        writer.Write(byteValue2);
        writer.Write(shortValue2);
        writer.Write(uintValue);
        byte[] labelBytes = Encoding.ASCII.GetBytes(label);
        writer.Write((byte)labelBytes.Length);
        writer.Write(labelBytes);
    }

    internal static bool IsPresent(PropertyBag properties)
    {
        return properties.Contains(PropertyKey);
    }

    private void Read(BinaryReader reader)
    {
        byteValue1 = reader.ReadByte();
        shortValue1 = reader.ReadInt16();
        byteValue2 = reader.ReadByte();
        shortValue2 = reader.ReadInt16();
        uintValue = reader.ReadUInt32();
        // The label length is a single byte, so a label read here is at most 255 ASCII bytes.
        int length = reader.ReadByte();
        byte[] labelBytes = reader.ReadBytes(length);
        label = Encoding.ASCII.GetString(labelBytes);
    }
}
