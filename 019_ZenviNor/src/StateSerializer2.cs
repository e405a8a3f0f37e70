/*
 * Reads and writes a ReaderHolder image as a single 32-bit integer holding its reader value.
 */
using System.IO;

internal sealed class StateSerializer2 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 tables)
    {
        // The incoming image is wrapped and then replaced through the ref parameter, so the caller
        // sees the new holder.
        ReaderHolder holder = new ReaderHolder(image);
        holder.SetReader((ReaderHolder.ZvqItem)reader.ReadInt32());
        image = holder;
        return true;
    }

    public override void Write(ImageWrapper2 image, BinaryWriter writer, ResourceHolder7 resources)
    {
        // The image must be a ReaderHolder; otherwise holder is null and the next line throws
        // NullReferenceException.
        ReaderHolder holder = image as ReaderHolder;
        writer.Write((int)holder.GetReader());
    }
}
