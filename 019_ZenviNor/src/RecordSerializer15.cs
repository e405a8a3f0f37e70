/*
 * Reads and writes a PixelBuffer7 as an Int32 count, followed by that many floats and then that
 * many ints.
 */
using System.IO;

internal static class RecordSerializer15
{
    public static PixelBuffer7 Read(BinaryReader reader)
    {
        PixelBuffer7 buffer = new PixelBuffer7();
        int count = reader.ReadInt32();
        buffer.SetValues(BinaryHelpers.ReadSingleArray(count, reader));
        buffer.SetPixels(Int32Serializer.ReadIntArray(count, reader));
        return buffer;
    }

    public static void Write(PixelBuffer7 buffer, BinaryWriter writer)
    {
        // Only the length of the values array is written, so the pixels array must be the same
        // length for Read to get it back.
        writer.Write(buffer.GetValues().Length);
        BinaryHelpers.WriteSingleArray(buffer.GetValues(), writer);
        Int32Serializer.WriteIntArray(buffer.GetPixels(), writer);
    }
}
