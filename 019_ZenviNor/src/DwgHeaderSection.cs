/*
 * Reads and writes a bit-stream section holding a list of header entries: each entry's numeric
 * fields sit in the main stream, and its three labels sit in a separate string block found through
 * a stored offset. ReadBody works through a fixed layout: a size at bit 128, an optional extra
 * count that depends on the encoding, the string-block offset, an entry count, and then the
 * entries. It ends by comparing a stored CRC-16 with one computed over the payload. Process writes
 * that same layout with placeholder values, appends the strings, then goes back to fill in the
 * offsets, the size and the checksum.
 */
using System;
using System.IO;

internal sealed class DwgHeaderSection : BinaryRecord8
{
    /// <summary>
    /// Label table filled from the string block, holding three labels per entry in entry order.
    /// </summary>
    private readonly CompressedDataBuffer strings;

    /// <summary>
    /// Stays false unless ReadBody finds a matching checksum.
    /// </summary>
    private bool checksumValid;

    public DwgHeaderSection(byte[] data, DwgObjectList objects, DimensionData dimension)
        : base(data, objects, dimension)
    {
        strings = new CompressedDataBuffer();
    }

    public bool GetChecksumValid()
    {
        return checksumValid;
    }

    public void SetChecksumValid(bool value)
    {
        checksumValid = value;
    }

    public override void ReadBody()
    {
        VerifyPayload();
        SetStream(ByteConverter.BitVectorFromBytes(GetPayload(), 0, null));
        SetPosition(128L);
        int dataSize = ReadCount();
        // Bit offset added to the stored string offset, which becomes 191 when the extra count
        // below is present.
        int stringOffset = 159;
        if (GetEncoding().GetLabel() != ResourceStrings2.GetString(-923302336) || GetEncoding().GetWidth() > 3)
        {
            ReadCount();
            stringOffset = 191;
        }
        int stringPosition = ReadCount() + stringOffset;
        // The string block is read only when its position lies inside the stream and the bit there
        // is set; otherwise every label lookup goes to an unfilled buffer.
        if (stringPosition < GetStream().czfd() && GetStream()[stringPosition])
        {
            strings.Open(GetStream(), stringPosition, GetEncoding());
            strings.ReadStrings();
        }
        short entryCount = ReadShort();
        ReadByteValue();
        ReadByteValue();
        ReadBit();
        // The count is stored as the number of entries plus 499. For example, a stored 502 gives
        // lastIndex 2, so i runs from 0 to 2 and reads 3 entries.
        int lastIndex = entryCount - 500;
        for (int i = 0; i <= lastIndex; i++)
        {
            ObjectHeaderData entry = new ObjectHeaderData();
            entry.SetFirstCode(ReadShort());
            entry.SetSecondCode(ReadShort());
            // Entry i takes labels 3i, 3i+1 and 3i+2. Entry 1 uses 3, 4 and 5, and the second and
            // third go to the third and second label slots.
            int labelIndex = i * 3;
            entry.SetFirstLabel(strings[labelIndex]);
            entry.SetThirdLabel(strings[1 + labelIndex]);
            entry.SetSecondLabel(strings[2 + labelIndex]);
            entry.SetFourthFlag(ReadBit());
            entry.SetFifthCode(ReadShort());
            entry.SetSixthValue(ReadInt());
            entry.SetFourthCode((short)ReadInt());
            entry.SetSeventhCode((short)ReadInt());
            ReadInt();
            ReadInt();
            GetHeader().Add(entry);
        }
        byte[] payload = GetPayload();
        // The copy below takes dataSize + 8 bytes starting at byte 16, so it needs dataSize + 24
        // bytes or fewer. With a 100-byte payload, dataSize may be at most 76.
        if (dataSize < 0 || dataSize > payload.Length - 24)
        {
            throw new InvalidDataException("Header section size is out of range.");
        }
        byte[] checkedData = new byte[dataSize + 8];
        Array.Copy(payload, 16, checkedData, 0, checkedData.Length);
        // The checksum sits 64 bits past the end of the data: the 128-bit prefix, then dataSize
        // bytes, then two 32-bit fields.
        SetPosition(128 + dataSize * 8 + 32 + 32);
        ushort storedChecksum = (ushort)ReadShortFromHandle();
        Crc16Calculator crc = new Crc16Calculator();
        ushort computedChecksum = crc.UpdateChecksum(checkedData, 0L, dataSize + 8);
        if (storedChecksum == computedChecksum)
        {
            SetChecksumValid(true);
        }
        byte[] trailer = new byte[16];
        for (int j = 0; j < 16; j++)
        {
            trailer[j] = ReadByteValue();
        }
    }

    public override void Write(BitWriter5 writer)
    {
        // Writes each entry's fields in the same order ReadBody reads them. Labels are left out
        // because they go to the string block, and two zeros fill the two ints that ReadBody
        // discards.
        for (int i = 0; i < GetHeader().Count; i++)
        {
            ObjectHeaderData entry = GetHeader()[i];
            new CompactShortCodec(writer).WriteCompactShort(entry.GetFirstCode());
            new CompactShortCodec(writer).WriteCompactShort(entry.GetSecondCode());
            writer.WriteBit(entry.GetFourthFlag());
            new CompactShortCodec(writer).WriteCompactShort(entry.GetFifthCode());
            BitStreamCodec codec = new BitStreamCodec(writer);
            codec.WriteVarInt(entry.GetSixthValue());
            codec.WriteVarInt(entry.GetFourthCode());
            codec.WriteVarInt(entry.GetSeventhCode());
            codec.WriteVarInt(0);
            codec.WriteVarInt(0);
        }
    }

    public override void Process(BitWriter5 writer)
    {
        writer = reader.ccub();
        WritePrefix(writer);
        long sizePosition = reader.ccub().GetPosition();
        reader.__nc4400a5a91cc52a891dc203c(0L);
        ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion cadAcadVersion = ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion.Acad10;
        // Writes the extra zero placeholder under the same encoding test that makes ReadBody read
        // an extra count.
        if (GetEncoding().GetLabel() != cadAcadVersion.ToString() || GetEncoding().GetWidth() > 3)
        {
            reader.__nc4400a5a91cc52a891dc203c(0L);
        }
        long startPosition = reader.ccub().GetPosition();
        reader.__nc4400a5a91cc52a891dc203c(0L);
        writer.GetPosition();
        // Inverse of ReadBody's count: 3 entries are stored as 502.
        int entryCount = (short)(GetHeader().Count - 1 + 500);
        reader.ccum((short)entryCount);
        reader.ccul(0);
        reader.ccul(0);
        reader.ccui(true);
        Write(reader.ccub());
        long entriesEnd = reader.ccub().GetPosition();
        long stringsStart = writer.GetPosition();
        BitWriter5 stringWriter = new BitWriter5();
        WriteStringData(stringWriter);
        ByteConverter.ToByteArray(stringWriter.GetWrittenBits(), 0L);
        writer.AppendBits(stringWriter.GetWrittenBits());
        long stringsEnd = writer.GetPosition();
        writer.SetPosition(startPosition);
        // Back-patches the string offset at startPosition now that the end of the strings is
        // known.
        reader.__nc4400a5a91cc52a891dc203c(stringsEnd - startPosition + 1);
        writer.SetPosition(stringsEnd);
        long totalBits = entriesEnd - startPosition + stringsEnd - stringsStart;
        // Rounds bits up to whole bytes, so 17 bits gives 3 bytes.
        long totalBytes = totalBits % 8 == 0L ? (totalBits / 8) : (totalBits / 8 + 1);
        reader.ccub().SetPosition(sizePosition);
        reader.__nc4400a5a91cc52a891dc203c(totalBytes);
        reader.ccub().SetPosition(stringsEnd);
        reader.ccub().WriteBit(true);
        ComputeCrc(reader.ccub(), totalBytes - 1);
        WriteSuffix(writer);
        reader.__nc4400a5a91cc52a891dc203c(0L);
        reader.__nc4400a5a91cc52a891dc203c(0L);
    }

    public override ushort ComputeCrc(BitWriter5 writer, long length)
    {
        byte[] data = ByteConverter.ToByteArray(writer.GetWrittenBits(), 0L);
        Crc16Calculator crc = new Crc16Calculator();
        // The CRC covers length + 9 bytes starting at byte 16. Process passes totalBytes - 1, so
        // this is totalBytes + 8 bytes, which matches the dataSize + 8 bytes that ReadBody checks.
        ushort checksum = crc.UpdateChecksum(data, 16L, length + 8 + 1);
        reader.ccub().SetPosition(128L + length * 8L + 32L + 32L - 1L + 8L);
        reader.__n0ce13f119607a5a4a1acf586((short)checksum);
        return checksum;
    }

    private void WriteStringData(BitWriter5 writer)
    {
        long startPosition = writer.GetPosition();
        foreach (ObjectHeaderData item in GetHeader())
        {
            new StringRecord(writer).WriteUnicodeString(item.GetFirstLabel());
            new StringRecord(writer).WriteUnicodeString(item.GetThirdLabel());
            new StringRecord(writer).WriteUnicodeString(item.GetSecondLabel());
        }
        long length = writer.GetPosition() - startPosition;
        // The bit length is written after the strings. Above 32767 it is split into two shorts:
        // the high part first, then the low 15 bits with the top bit set. For example, 40000 bits
        // gives a high part of 1, then 7232 | 0x8000.
        if (length > 32767)
        {
            short highPart = (short)(length >> 15);
            length &= 0x7FFF;
            length |= 0x8000;
            new ShortStreamAccessor(writer).WriteShort(highPart, true);
            new ShortStreamAccessor(writer).WriteShort((short)length, true);
        }
        else
        {
            new ShortStreamAccessor(writer).WriteShort((short)length, true);
        }
    }
}
