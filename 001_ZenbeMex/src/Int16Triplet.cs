/*
 * Reads and writes three values as consecutive 16-bit integers in the order First, Second, Third.
 * The values are held as int but cast to short on write, so anything outside -32768..32767 does
 * not read back unchanged.
 */
using System.IO;

internal sealed class Int16Triplet : IBinarySerializable
{
    internal int FirstValue;

    internal int SecondValue;

    internal int ThirdValue;
    internal static bool Loaded;

    internal Int16Triplet()
    {
    }

    internal Int16Triplet(BinaryReader reader)
    {
        ReadFields(reader);
    }

    internal void ReadFields(BinaryReader reader)
    {
        FirstValue = reader.ReadInt16();
        SecondValue = reader.ReadInt16();
        ThirdValue = reader.ReadInt16();
    }

    void IBinarySerializable.WriteTo(BinaryWriter writer)
    {
        writer.Write((short)FirstValue);
        writer.Write((short)SecondValue);
        writer.Write((short)ThirdValue);
    }
}
