/*
 * Reads and writes a custom start cap as a 32-bit byte length followed by the cap's own encoding
 * from EmfPlusCustomLineCapSerializer.
 */
using System;

internal static class CustomStartCapSerializer {
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCustomStartCapData ReadCustomStartCap(System.IO.BinaryReader reader) {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCustomStartCapData data = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCustomStartCapData();
        // The length prefix is read and discarded, and the cap reader consumes the bytes that
        // follow.
        reader.ReadInt32();
        data.CustomStartCap = EmfPlusCustomLineCapSerializer.Read(reader);
        return data;
    }
    public static void WriteCustomStartCap(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCustomStartCapData data, System.IO.BinaryWriter writer) {
        // The cap goes to a memory buffer first so its length is known before the prefix is
        // written; MemoryStream.ToArray still works after the writer has closed the stream.
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.BinaryWriter capWriter = new System.IO.BinaryWriter(stream);
        try {
            EmfPlusCustomLineCapSerializer.Write(data.CustomStartCap, capWriter);
        } finally {
            ((System.IDisposable)capWriter).Dispose();
        }
        byte[] buffer = stream.ToArray();
        writer.Write(buffer.Length);
        writer.Write(buffer, 0, buffer.Length);
    }
}
