/*
 * Stores a BlobContainer's float values as an Int32 count followed by that many singles. WriteBlob
 * writes exactly the count that ReadBlob reads back.
 */
using ZenviNor;
using System.IO;

internal static class BlobSerializer4
{
    public static BlobContainer ReadBlob(BinaryReader reader)
    {
        BlobContainer blob = new BlobContainer();
        int count = reader.ReadInt32();
        blob.SetValues(BinaryHelpers.ReadSingleArray(count, reader));
        return blob;
    }

    public static void WriteBlob(BlobContainer blob, BinaryWriter writer)
    {
        writer.Write(blob.GetValues().Length);
        BinaryHelpers.WriteSingleArray(blob.GetValues(), writer);
    }
}
