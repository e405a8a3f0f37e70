/*
 * Static helpers reading and writing Int32 values through BinaryReader and BinaryWriter, four
 * little-endian bytes each. Arrays carry no length prefix, so the reader must be given the count.
 */
using System.IO;

internal sealed class Int32IO
{
    public Int32IO()
    {
    }

    public static int ReadInt(BinaryReader reader)
    {
        return reader.ReadInt32();
    }

    public static void WriteInt(int value, BinaryWriter writer)
    {
        writer.Write(value);
    }

    public static int[] ReadIntArray(int count, BinaryReader reader)
    {
        var values = new int[count];
        for (var i = 0; i < values.Length; i++)
        {
            values[i] = reader.ReadInt32();
        }

        return values;
    }

    public static void WriteIntArray(int[] values, BinaryWriter writer)
    {
        for (var j = 0; j < values.Length; j++)
        {
            writer.Write(values[j]);
        }
    }
}
