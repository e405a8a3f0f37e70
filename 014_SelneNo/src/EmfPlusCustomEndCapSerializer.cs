/// <summary>
/// Reads and writes a custom end cap as a 32-bit byte count followed by the line cap data. Writing
/// serializes into memory first, so the count can be written before the data.
/// </summary>
internal static class EmfPlusCustomEndCapSerializer
{
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCustomEndCapData ReadCustomEndCap(System.IO.BinaryReader reader)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCustomEndCapData data = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCustomEndCapData();
        int size = reader.ReadInt32();
        long start = reader.BaseStream.Position;
        data.CustomEndCap = EmfPlusCustomLineCapSerializer.Read(reader);
        int readSize = (int)(reader.BaseStream.Position - start);
        // For example, a declared size of 48 with 44 bytes actually consumed throws EmfException
        // instead of leaving the stream misaligned for the next record.
        if (size != readSize)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringTable.GetString(1522682754));
        }

        return data;
    }

    public static void WriteCustomEndCap(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCustomEndCapData data, System.IO.BinaryWriter writer)
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter capWriter = new System.IO.BinaryWriter((System.IO.Stream)stream);
        try
        {
            EmfPlusCustomLineCapSerializer.Write(data.CustomEndCap, capWriter);
        }
        finally
        {
            ((System.IDisposable)capWriter).Dispose();
        }

        // ToArray still works after disposing the writer has also disposed the MemoryStream.
        byte[] bytes = stream.ToArray();
        writer.Write(bytes.Length);
        writer.Write(bytes, 0, bytes.Length);
    }
}
