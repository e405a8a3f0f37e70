/*
 * Reads and writes the custom start cap as a 32-bit byte length followed by the cap body. Writing
 * serializes the cap first into a memory buffer so its length is known before it is written.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusCustomStartCapSerializer
{
    public static EmfPlusCustomStartCapData ReadCustomStartCapData(BinaryReader reader)
    {
        EmfPlusCustomStartCapData result = new EmfPlusCustomStartCapData();
        // The length prefix is read and discarded, and the cap reader must consume exactly the
        // cap's bytes.
        reader.ReadInt32();
        result.CustomStartCap = CustomLineCapSerializer2.ReadCustomLineCap(reader);
        return result;
    }

    public static void WriteCustomStartCapData(EmfPlusCustomStartCapData data, BinaryWriter writer)
    {
        MemoryStream stream = new MemoryStream();
        using (BinaryWriter capWriter = new BinaryWriter(stream))
        {
            CustomLineCapSerializer2.WriteCustomLineCap(data.CustomStartCap, capWriter);
        }

        // ToArray still works after disposing the writer closed the MemoryStream.
        byte[] bytes = stream.ToArray();
        writer.Write(bytes.Length);
        writer.Write(bytes, 0, bytes.Length);
    }
}
