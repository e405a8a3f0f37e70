/*
 * Writes the shared record header, then the holder's item through HeaderWriter8.
 */
using System.IO;

internal sealed class LinkWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey obj, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(obj, writer);
        ItemHolder5 holder = (ItemHolder5)obj;
        new HeaderWriter8().WriteBinary(writer, holder.GetItem());
        return true;
    }
}
