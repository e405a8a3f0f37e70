/*
 * Models a binary header record that adds flags, a count, two offsets, a second checksum, a data
 * size and a three-integer index to the base checksum, kind, length and width/height codes. A
 * record is built from defaults or parsed from a buffer whose length picks the layout. WriteFields
 * emits the long layout in read order, and the static ReadIndexValues fetches the index separately
 * from a stream.
 */
using ZenviNor;
using System;
using System.IO;

internal class ExtendedHeaderBlock : RecordHeader4
{
    private uint flags;
    private uint count;
    private int offsetX;
    private int offsetY;
    private uint checksum2;
    private uint dataSize;
    private int[] indexValues;

    internal ExtendedHeaderBlock()
    {
        // Defaults are checksum 40, height code 32 and width code 1; every other field stays zero,
        // and the index stays null.
        SetChecksum(40u);
        SetHeightCode(32);
        SetWidthCode(1);
    }

    internal ExtendedHeaderBlock(byte[] storage)
    {
        // The buffer length selects the layout. Exactly 12 bytes is the short form, with 16-bit
        // kind and length at offsets 4 and 6 and the codes at 8 and 10.
        switch (storage.Length)
        {
            case 12:
                SetChecksum(BitConverter.ToUInt32(storage, 0));
                SetKind(BitConverter.ToInt16(storage, 4));
                SetLength(BitConverter.ToInt16(storage, 6));
                SetWidthCode(BitConverter.ToUInt16(storage, 8));
                SetHeightCode(BitConverter.ToUInt16(storage, 10));
                break;
            default:
                {
                    // Any length below 16 other than 12 (for example 0, 10 or 14) parses nothing
                    // and leaves every field at zero.
                    if (storage.Length <= 12 || storage.Length < 16)
                    {
                        break;
                    }

                    SetChecksum(BitConverter.ToUInt32(storage, 0));
                    // In the long form, kind and length widen to 32 bits, which moves the width
                    // and height codes to offsets 12 and 14.
                    SetKind(BitConverter.ToInt32(storage, 4));
                    SetLength(BitConverter.ToInt32(storage, 8));
                    SetWidthCode(BitConverter.ToUInt16(storage, 12));
                    SetHeightCode(BitConverter.ToUInt16(storage, 14));
                    // The six extra 32-bit fields need 40 bytes; a buffer of 16 to 39 bytes fills
                    // only the base fields.
                    if (storage.Length >= 40)
                    {
                        SetFlags(BitConverter.ToUInt32(storage, 16));
                        SetCount(BitConverter.ToUInt32(storage, 20));
                        SetOffsetX(BitConverter.ToInt32(storage, 24));
                        SetOffsetY(BitConverter.ToInt32(storage, 28));
                        SetChecksum2(BitConverter.ToUInt32(storage, 32));
                        SetDataSize(BitConverter.ToUInt32(storage, 36));
                    }

                    break;
                }
        }
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public uint GetCount()
    {
        return count;
    }

    public void SetCount(uint value)
    {
        count = value;
    }

    public int GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(int value)
    {
        offsetX = value;
    }

    public int GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(int value)
    {
        offsetY = value;
    }

    public uint GetChecksum2()
    {
        return checksum2;
    }

    public void SetChecksum2(uint value)
    {
        checksum2 = value;
    }

    public uint GetDataSize()
    {
        return dataSize;
    }

    public void SetDataSize(uint value)
    {
        dataSize = value;
    }

    public int[] GetIndexValues()
    {
        return indexValues;
    }

    public void SetIndexValues(int[] value)
    {
        indexValues = value;
    }

    internal static void ReadIndexValues(ExtendedHeaderBlock header, ref TiffIfdEntry entry, StreamContainer stream)
    {
        byte[] array;
        // Flags 3 means a 12-byte index and flags 6 a 16-byte one; any other value returns without
        // reading or moving the entry's offset.
        if (header.GetFlags() == 3)
        {
            array = new byte[12];
        }
        else
        {
            if (header.GetFlags() != 6)
            {
                return;
            }

            array = new byte[16];
        }

        stream.Read(array, 0, array.Length);
        // Only the first three integers are kept. With 16 bytes, bytes 12 to 15 are consumed but
        // dropped, and the offset still grows by 16.
        header.SetIndexValues(new int[3]
        {
            BitConverter.ToInt32(array, 0),
            BitConverter.ToInt32(array, 4),
            BitConverter.ToInt32(array, 8)
        });
        entry.ValueOffset += (uint)array.Length;
    }

    internal virtual void WriteFields(StreamContainer stream)
    {
        ExtendedHeaderBlock header = this;
        // Output widths follow the getters' return types, and BinaryWriter writes them
        // little-endian to the container's stream; the index values are not written.
        BinaryWriter binaryWriter = new BinaryWriter(stream.Stream);
        binaryWriter.Write(header.GetChecksum());
        binaryWriter.Write(header.GetKind());
        binaryWriter.Write(header.GetLength());
        binaryWriter.Write(header.GetWidthCode());
        binaryWriter.Write(header.GetHeightCode());
        binaryWriter.Write(header.GetFlags());
        binaryWriter.Write(header.GetCount());
        binaryWriter.Write(header.GetOffsetX());
        binaryWriter.Write(header.GetOffsetY());
        binaryWriter.Write(header.GetChecksum2());
        binaryWriter.Write(header.GetDataSize());
    }
}
