using System.IO;

internal static class PayloadSerializer
{
    /// <summary>
    /// The entity is buffered first so its byte length can be written as an Int32 prefix ahead of
    /// the bytes.
    /// </summary>
    public static void WritePayload(StyleHolder4 holder, BinaryWriter output) {
        using (var stream = new MemoryStream()) {
            // Create a temporary memory stream and writer to calculate the size of the record.
            using (BinaryWriter writer = new BinaryWriter(stream)) {
                CadFormatRecord record = holder.GetFillBrush();
                EntitySerializer2.WriteEntity(record, writer);
            }

            // Get the byte array of the memory stream.
            var byteArray = stream.ToArray();

            // Write the byte count to the binary writer.
            output.Write((int)byteArray.Length);

            // Write the byte array to the output writer.
            output.Write(byteArray, 0, byteArray.Length);
        }
    }

    public static StyleHolder4 ReadPayload(BinaryReader reader) {
        StyleHolder4 holder = new StyleHolder4();
        // The length prefix is read only to move past it; the entity reader consumes the bytes
        // that follow it.
        var length = reader.ReadInt32();
        holder.SetFillBrush(EntitySerializer2.ReadEntity(reader));
        return holder;
    }
}
