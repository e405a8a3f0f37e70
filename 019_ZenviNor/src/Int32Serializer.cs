/*
 * Reads and writes single Int32 values and Int32 arrays through BinaryReader and BinaryWriter.
 * Arrays carry no length prefix, so the reader must be given the count the writer used.
 */
using System.IO;

internal sealed class Int32Serializer
{
    public static int ReadInt(BinaryReader reader)
    {
        return reader.ReadInt32();
    }

    public static void WriteInt(int data, BinaryWriter writer)
    {
        writer.Write(data);
    }

    /// <summary>
    /// A count of 0 returns an empty array without reading; a negative count throws when the array
    /// is allocated.
    /// </summary>
    public static int[] ReadIntArray(int count, BinaryReader reader)
    {
        int[] numArray = new int[count];
        for (int index = 0; index < numArray.Length; ++index)
            numArray[index] = reader.ReadInt32();
        return numArray;
    }

    public static void WriteIntArray(int[] data, BinaryWriter writer)
    {
        for (int index = 0; index < data.Length; ++index)
            writer.Write(data[index]);
    }
}
