/*
 * Reads and writes 32-bit integers singly or as arrays through BinaryReader and BinaryWriter, four
 * little-endian bytes per value; arrays carry no length prefix, so the reader must pass the count.
 */
using System.IO;

internal sealed class BinaryIntIO
{
    public static int ReadInt(BinaryReader reader)
    {
        return reader.ReadInt32();
    }

    public static void WriteInt(int value, BinaryWriter writer)
    {
        writer.Write(value); ;
    }

    public static int[] ReadIntArray(int count, BinaryReader reader)
    {
        var dt = new int[count];
        for (int i = 0; i < dt.Length; i++)
        {
            dt[i] = reader.ReadInt32();
        }

        return dt;
    }

    public static void WriteIntArray(int[] values, BinaryWriter writer)
    {
        for (int i = 0; i < values.Length; i++)
        {
            writer.Write(values[i]);
        }
    }
}
