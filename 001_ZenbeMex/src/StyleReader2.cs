/*
 * Walks a binary section by reading and discarding its fields, so as to find where the section
 * ends and which Int32 fields hold offsets. ReadHeader does the walk and collects the stream
 * positions of those fields. ExtractSection copies a section out of a stream and rebases its
 * offsets to the copy's start; Relocate copies a section and adds a shift to its offsets. The
 * reader and the offset list are shared instance state, so one instance handles one walk at a
 * time. Strings are UTF-16, each preceded by a one-byte count of code units.
 */
using System.IO;
using System.Text;

internal sealed class StyleReader2
{
    private BinaryReader reader;

    /// <summary>
    /// Stream positions of offset fields found by the latest walk, measured in the walk's own
    /// stream.
    /// </summary>
    private readonly IntList offsets = new IntList();

    internal byte[] ExtractSection(BinaryReader binaryReader)
    {
        reader = binaryReader;
        int num = (int)reader.BaseStream.Position;
        ReadHeader();
        // The bytes the walk consumed give the section length; a section starting at 100 whose
        // walk ends at 340 is 240 bytes long.
        int num2 = (int)reader.BaseStream.Position - num;
        reader.BaseStream.Position = num;
        byte[] array = reader.ReadBytes(num2);
        // A new base of 0 makes the copied offsets relative to the copy's first byte.
        RelocateOffsets(array, num, 0);
        return array;
    }

    internal byte[] Relocate(byte[] data, int num)
    {
        if (data == null || data.Length == 0)
        {
            return null;
        }

        // The walk starts at position 0 of data, so the recorded positions are also indexes into
        // data and into the copy.
        reader = new BinaryReader(new MemoryStream(data));
        ReadHeader();
        // Working on a copy leaves the caller's array unchanged.
        byte[] array = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            array[i] = data[i];
        }

        RelocateOffsets(array, 0, num);
        return array;
    }

    private void RelocateOffsets(byte[] data, int num, int num2)
    {
        // Offsets are cleared before each walk, so only those from the current walk are rebased.
        if (offsets.Count() == 0)
        {
            return;
        }

        MemoryStream output = new MemoryStream(data);
        BinaryReader binaryReader = new BinaryReader(output);
        BinaryWriter binaryWriter = new BinaryWriter(output);
        for (int i = 0; i < offsets.Count(); i++)
        {
            // A position minus the section start gives the field's index in data. A field at
            // stream position 140 in a section starting at 100 is at index 40, and its value 260
            // becomes 260 − 100 + 0 = 160. Relocate with num = 500 then turns 160 into 660.
            int num3 = offsets[i] - num;
            binaryReader.BaseStream.Position = num3;
            int value = binaryReader.ReadInt32() - num + num2;
            // The reader and writer share one MemoryStream, so rewinding makes the write replace
            // the four bytes just read.
            binaryReader.BaseStream.Position = num3;
            binaryWriter.Write(value);
        }
    }

    private void ReadHeader()
    {
        offsets.Clear();
        reader.ReadByte();
        reader.ReadInt16();
        reader.ReadByte();
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        // Count of blocks; it is followed by a byte run with a length prefix, which is skipped.
        int num = reader.ReadInt16();
        int count = reader.ReadInt32();
        reader.ReadBytes(count);
        for (int i = 0; i < num; i++)
        {
            ReadBlock();
        }
    }

    private void ReadBlock()
    {
        int num = reader.ReadInt32();
        reader.ReadInt16();
        // The Int16 count is used only for entry blocks; a block whose leading Int32 is zero holds
        // a style table instead.
        int num2 = reader.ReadInt16();
        if (num == 0)
        {
            ReadStyleTable();
            return;
        }

        for (int i = 0; i < num2; i++)
        {
            ReadEntry();
        }
    }

    private void ReadEntry()
    {
        reader.ReadByte();
        reader.ReadByte();
        reader.ReadInt32();
        reader.ReadInt32();
        // Each entry is 18 bytes long. The Int32 at byte 10 is an offset when bit 0 of the flag
        // word after it is set.
        int position = (int)reader.BaseStream.Position;
        reader.ReadInt32();
        ushort num = reader.ReadUInt16();
        reader.ReadUInt16();
        if ((num & 1) != 0)
        {
            offsets.Add(position);
        }
    }

    private void ReadStyleTable()
    {
        BinaryStringReader.ReadEncodedString(reader, true, false);
        int num = reader.ReadInt32();
        // The size counts its own 4 bytes, so the table body consumes exactly num bytes; a size
        // below 4 makes ReadBytes throw.
        reader.ReadBytes(num - 4);
        int num2 = reader.ReadInt32();
        for (int i = 0; i < num2; i++)
        {
            ReadRecord();
        }
    }

    private void ReadRecord()
    {
        RecordHeader header = new RecordHeader(reader);
        // Records with ids 1 and 4177 have no extra Int32 after the header.
        if (header.Id != 1 && header.Id != 4177)
        {
            reader.ReadInt32();
        }

        // Kind22 records end after the header; every other kind has a flag byte, and some kinds
        // have a body after it.
        if (header.Kind != RecordKind.Kind22)
        {
            ReadRecordFlags();
            switch (header.Kind)
            {
                case RecordKind.Kind5:
                case RecordKind.Kind7:
                case RecordKind.Kind8:
                case RecordKind.Kind11:
                case RecordKind.Kind15:
                case RecordKind.Kind17:
                case RecordKind.Kind18:
                case RecordKind.Kind19:
                    break;
                case RecordKind.Kind1:
                case RecordKind.Kind16:
                    ReadOptionalData();
                    break;
                case RecordKind.Kind10:
                case RecordKind.Kind12:
                case RecordKind.Kind13:
                case RecordKind.Kind14:
                    ReadOptionalString();
                    break;
                case RecordKind.Kind2:
                case RecordKind.Kind3:
                case RecordKind.Kind4:
                case RecordKind.Kind6:
                case RecordKind.Kind9:
                case RecordKind.Kind20:
                    // The string list is present only when the record id is 1.
                    if (header.Id == 1)
                    {
                        ReadStringList();
                    }

                    break;
            }
        }
    }

    private void ReadRecordFlags()
    {
        // Bit 0 adds one string, bit 1 adds two strings and bit 2 adds an extended-info block,
        // read in that order.
        byte b = reader.ReadByte();
        if ((b & 1) != 0)
        {
            ReadString();
        }

        if ((b & 2) != 0)
        {
            ReadString();
            ReadString();
        }

        if ((b & 4) != 0)
        {
            ReadExtendedInfo();
        }
    }

    private void ReadExtendedInfo()
    {
        ReadString();
        reader.ReadInt32();
        ReadString();
        ReadString();
        ReadString();
        reader.ReadByte();
        reader.ReadByte();
    }

    private void ReadOptionalData()
    {
        // The parts are read in the order bit 8, then 0x10, then 4, which is not the numeric order
        // of the bits.
        byte b = reader.ReadByte();
        if ((b & 8) != 0)
        {
            SkipSizedBlock();
            SkipSizedBlock();
        }

        if ((b & 0x10) != 0)
        {
            reader.ReadUInt16();
        }

        if ((b & 4) != 0)
        {
            ReadString();
        }
    }

    private void SkipSizedBlock()
    {
        int num = reader.ReadInt32();
        // num − 10 bytes are skipped after the four-byte size, so a size of 10 skips nothing and a
        // smaller size makes ReadBytes throw.
        reader.ReadBytes(num - 10);
    }

    private void ReadOptionalString()
    {
        // A string follows only when the Int32 equals 1.
        if (reader.ReadInt32() == 1)
        {
            ReadString();
        }
    }

    private void ReadStringList()
    {
        // An Int16 count of strings, then four Int16 values and one last string.
        int num = reader.ReadInt16();
        for (int i = 0; i < num; i++)
        {
            ReadString();
        }

        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        ReadString();
    }

    private string ReadString()
    {
        // The count is in UTF-16 code units, so 5 means 10 bytes, and one string can hold at most
        // 255 units.
        int count = reader.ReadByte() * 2;
        byte[] bytes = reader.ReadBytes(count);
        return Encoding.Unicode.GetString(bytes);
    }
}
