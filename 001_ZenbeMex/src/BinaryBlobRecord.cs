/*
 * Holds a binary payload, read from a stream or wrapped from a byte array, and writes it back as a
 * record. Reading and writing share a tail: a size that counts eight extra bytes, two ints, then
 * the payload. The byte-array constructor leaves both leading ints at zero.
 */
using System.Text;
using System.IO;

internal sealed class BinaryBlobRecord : BinaryRecord
{
    private readonly int mWidthEmu;
    private readonly int mHeightEmu;
    private readonly byte[] mData;

    internal BinaryBlobRecord(BinaryReader dataReader)
    {
        mWidthEmu = dataReader.ReadInt32();
        mHeightEmu = dataReader.ReadInt32();

        int totalSize = dataReader.ReadInt32();
        // A size below 8 cannot cover the two ints that follow, so the stream is rejected.
        if (totalSize < 8)
        {
            throw new InvalidDataException();
        }
        dataReader.ReadInt32();
        dataReader.ReadInt32();

        mData = ReadBlock(dataReader, totalSize - 8);
    }

    private static byte[] ReadBlock(BinaryReader reader, int count)
    {
        // Reads at most 81920 bytes per step, so 100000 requested bytes arrive as 81920 then
        // 18080. A short read ends the loop, so the result can be shorter than count.
        const int chunkSize = 81920;
        using (MemoryStream buffer = new MemoryStream())
        {
            while (count > 0)
            {
                int requested = count < chunkSize ? count : chunkSize;
                byte[] chunk = reader.ReadBytes(requested);
                buffer.Write(chunk, 0, chunk.Length);
                if (chunk.Length < requested)
                {
                    break;
                }

                count -= chunk.Length;
            }

            return buffer.ToArray();
        }
    }

    internal BinaryBlobRecord(byte[] data)
    {
        mData = data;
    }

    internal override void WriteTo(BinaryWriter writer)
    {
        writer.Write(0x501);
        writer.Write(5);

        OleContainerBuilder.WriteOptionalString(writer, StringTable.GetString(1247306172));
        writer.Write(0);
        writer.Write(0);

        // Adds back the 8 bytes of the two zero ints, matching the reader's subtraction.
        writer.Write(mData.Length + 8);
        writer.Write(0);
        writer.Write(0);

        writer.Write(mData);
    }

    internal int GetVersionMajor()
    {
        return mWidthEmu;
    }

    internal int GetVersionMinor()
    {
        return mHeightEmu;
    }

    internal byte[] GetPayload()
    {
        return mData;
    }
}
