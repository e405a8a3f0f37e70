/*
 * Reads and writes one 32-bit integer: Read wraps the value in TafHolder, stores the integer cast
 * to ValueSource and replaces the argument, while Write writes it back as an int.
 */
using System.IO;

internal sealed class UmqSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
    {
        TafHolder holder = new TafHolder(value);
        holder.SetValue((ValueSource)reader.ReadInt32());
        value = holder;
        return true;
    }

    public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
    {
        TafHolder holder = value as TafHolder;
        writer.Write((int)holder.GetValue());
    }
}
