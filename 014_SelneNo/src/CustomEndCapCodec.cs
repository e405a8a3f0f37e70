/*
 * Reads and writes a custom end cap as a 32-bit byte count followed by the line-cap data. On
 * reading, the bytes actually consumed must equal that count, otherwise an EmfException is thrown.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class CustomEndCapCodec
{
    public static EmfPlusCustomEndCapData ReadCustomEndCap(BinaryReader reader)
    {
        EmfPlusCustomEndCapData data = new EmfPlusCustomEndCapData();
        // The count covers only the cap data after this field, not the field itself.
        var datasize = reader.ReadInt32();
        int expectedDataItemsSize = datasize;
        long itemsStart = reader.BaseStream.Position;
        data.CustomEndCap = CustomLineCapSerializer2.ReadCustomLineCap(reader);

        int readSize = (int) (reader.BaseStream.Position - itemsStart);

        if (readSize != expectedDataItemsSize)
            throw new EmfException(StringDecoder.DecodeString(312939056));

        return data;
    }

    public static void WriteCustomEndCap(EmfPlusCustomEndCapData data, BinaryWriter writer)
    {
        // The cap is first written to a memory buffer, so its length is known and can be written
        // ahead of the bytes.
        var ms = new System.IO.MemoryStream();

        using (System.IO.BinaryWriter cacheWriter = new System.IO.BinaryWriter(ms))
        {
            CustomLineCapSerializer2.WriteCustomLineCap(data.CustomEndCap, cacheWriter);
        }

        var dataItemsBuff = ms.ToArray();
        writer.Write(dataItemsBuff.Length);
        writer.Write(dataItemsBuff, 0, dataItemsBuff.Length);
    }
}
