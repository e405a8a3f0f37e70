/*
 * Reads and writes a length-prefixed record made of a 4-byte int size, a 16-byte type Guid and the
 * object's own bytes, with the size counting all three parts.
 */
using System;
using System.IO;

internal sealed class BinaryBlockIO
{
    public BinaryBlockIO()
    {
    }

    internal static PersistableObject ReadHeader(BinaryReader reader, int remainingBytes)
    {
        // A zero size means there is no record, so nothing is read.
        if (remainingBytes == 0)
            return null;
        int optionEnd = (int)reader.BaseStream.Position;

        var result = PersistableObject.Create(new Guid(reader.ReadBytes(16)));
        result.ReadFrom(reader);
        // Seeks past the record no matter how much ReadFrom consumed; with a size of 30 read just
        // before, a 10-byte payload ends at start + 30 - 4 = start + 26, that is 16 + 10.
        reader.BaseStream.Position = optionEnd + remainingBytes - 4;
        return result;
    }

    internal static void WriteHeader(BinaryWriter disData, PersistableObject option)
    {
        MemoryStream memoryStream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(memoryStream);
        option.WriteTo(writer);
        int optionSize = (int)memoryStream.Length;
        // Payload length plus 16 for the Guid and 4 for this int itself.
        disData.Write(optionSize + 16 + 4);
        byte[] buffereOptionData = memoryStream.ToArray();
        disData.Write(option.GetTypeId().ToByteArray());
        disData.Write(buffereOptionData, 0, buffereOptionData.Length);
    }
}
