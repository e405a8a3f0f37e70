/*
 * Packs a table of paired values into a byte stream split into size-limited chunks. Close runs the
 * whole job: it encodes each entry with PackedIntegerCodec, adds entries to a chunk until a size
 * limit would be reached, then writes the chunk as a length, the chunk bytes and a CRC16. After
 * the final chunk it appends a fixed trailer, and GetData returns the result afterward.
 */
using System;
using System.IO;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class CadProxyObjectWriter : CadDwgStreamReader
{
    /// <summary>
    /// Stays null until Close has run.
    /// </summary>
    private byte[] data;
    private readonly IndexedEntityList entries;

    public CadProxyObjectWriter(IndexedEntityList sortentsTableEntries)
    {
        this.entries = sortentsTableEntries;
    }

    internal byte[] GetData()
    {
        return this.data;
    }

    public override void Close()
    {
        MemoryStream memoryStream = new MemoryStream();
        BitWriter5 chunkWriter = new BitWriter5();
        foreach (LongFieldGroup sortentsTableEntry in this.entries)
        {
            // Each entry goes into its own writer first, so that its size is known before it is
            // added to the current chunk.
            BitWriter5 entryWriter = new BitWriter5();
            PackedIntegerCodec entityGroup = new PackedIntegerCodec(entryWriter, false, true);
            entityGroup.WriteValue(sortentsTableEntry.GetFirstValue());
            PackedIntegerCodec entityGroup2 = new PackedIntegerCodec(entryWriter, true, false);
            entityGroup2.WriteValue(sortentsTableEntry.GetSecondValue());
            // A chunk is flushed before the entry that would bring it to 16256 or more, so no
            // chunk reaches that position.
            if (chunkWriter.GetPosition() + entryWriter.GetPosition() >= 16256)
            {
                byte[] buffer = chunkWriter.GetWrittenBits().ToBytes(0L);
                // The length field is the chunk byte count plus 2, so a 100-byte chunk is prefixed
                // with 102, stored in the reverse of ConvertInt16ToBytes order.
                byte[] lengthBytes = this.GetReversedBytes((short) (buffer.Length + 2));
                memoryStream.Write(lengthBytes, 0, lengthBytes.Length);
                memoryStream.Write(buffer, 0, buffer.Length);
                // The checksum covers only the chunk bytes, not the length prefix.
                ushort num = new Crc16Calculator().UpdateChecksum(buffer, 0L, buffer.Length);
                byte[] buffer2 = this.GetReversedBytes((short) num);
                memoryStream.Write(buffer2, 0, buffer2.Length);
                chunkWriter = new BitWriter5();
                entryWriter = new BitWriter5();
                // The entry that opens a new chunk is re-encoded from the third and fourth values
                // in place of the first and second.
                PackedIntegerCodec entityGroup3 = new PackedIntegerCodec(entryWriter, false, true);
                entityGroup3.WriteValue(sortentsTableEntry.GetThirdValue());
                PackedIntegerCodec entityGroup4 = new PackedIntegerCodec(entryWriter, true, false);
                entityGroup4.WriteValue(sortentsTableEntry.GetFourthValue());
            }

            byte[] buffer3 = entryWriter.GetWrittenBits().ToBytes(0L);
            BitBuffer bits = ByteConverter.BitVectorFromBytes(buffer3, 0, buffer3.Length);
            chunkWriter.AppendBits(bits);
        }

        // Writes the remaining chunk in the same length, data and CRC layout.
        if (chunkWriter.GetPosition() >= 0)
        {
            byte[] buffer = chunkWriter.GetWrittenBits().ToBytes(0L);
            int length = buffer.Length;
            byte[] array = this.GetReversedBytes((short) (length + 2));
            memoryStream.Write(array, 0, array.Length);
            memoryStream.Write(buffer, 0, buffer.Length);
            ushort num = new Crc16Calculator().UpdateChecksum(buffer, 0L, length);
            byte[] buffer2 = this.GetReversedBytes((short) num);
            memoryStream.Write(buffer2, 0, buffer2.Length);
        }


        // The trailer is the values 2 and 464, each in reversed byte order.
        byte[] buffer4 = this.GetReversedBytes(2);
        byte[] buffer5 = this.GetReversedBytes(464);
        memoryStream.Write(buffer4, 0, buffer4.Length);
        memoryStream.Write(buffer5, 0, buffer5.Length);
        this.data = memoryStream.ToArray();
    }

    private byte[] GetReversedBytes(short value)
    {
        byte[] array = ByteConverter.ConvertInt16ToBytes(value);
        Array.Reverse(array);
        return array;
    }
}
