/*
 * Holds a 256-entry byte table and a 16-bit flags value, read from a stream and written back as
 * raw bytes. Accept reads a length word and drops it, then reads the flags and the 256 entries,
 * and only then passes the stream to the base record, so this read order must be kept.
 * ComputeOffset returns the entry at an index, and the list method collects the indices whose
 * entry differs from the PackedColor default.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ColorLookupTable2 : NameRecord2
{
    private byte[] entries;
    private ushort flags;

    internal override void Accept(BinaryStreamReader aedStream)
    {
        aedStream.ReadUInt16(); // color table length

        this.flags = aedStream.ReadUInt16();

        this.entries = new byte[256];
        for (int i = 0; i < this.entries.Length; i++)
        {
            this.entries[i] = aedStream.ReadByte();
        }

        base.Accept(aedStream);
    }

    public override uint ComputeOffset(uint index)
    {
        // Indices above 255 return 0 instead of throwing.
        return ((index >= 0) && (index <= 255)) ? (uint)this.entries[index] : 0;
    }

    internal override void GetRawData(out byte[] dataBytes, out uint dataBytesLength)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryStreamWriter2 imageDataWriter = new BinaryStreamWriter2(memoryStream, false))
            {
                imageDataWriter.WriteUInt16(0);
                // The bytes written come to 2 + 2 + 2 + 256 = 262, which is 0x106. The first word
                // is always written as zero, not the length that Accept read.
                imageDataWriter.WriteUInt16(0x106); //file header length always constant
                imageDataWriter.WriteUInt16(this.flags);
                imageDataWriter.WriteBytes(this.entries);
            }

            dataBytesLength = (uint)memoryStream.Length;
            dataBytes = new byte[dataBytesLength];
            memoryStream.Position = 0;
            memoryStream.Read(dataBytes, 0, dataBytes.Length);
        }
    }

    public override List<uint> __n7a48ca671349c303325edad2()
    {
        List<uint> transparentIndex = new List<uint>();
        for (int i = 0; i < this.entries.Length; i++)
        {
            PackedColor colorTable = new PackedColor(this.entries[i]);

            if (colorTable != PackedColor.GetDefault())
            {
                transparentIndex.Add((uint)i);
            }
        }

        return transparentIndex;
    }
}
