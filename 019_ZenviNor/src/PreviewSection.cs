/// <summary>
/// Reads and writes a section of header entries. ReadBody checks the payload, wraps it as a bit
/// stream starting at position 128, reads a count and then decodes entries until a computed end
/// position, adding each to GetHeader(). Write serializes those entries in the same field order,
/// and Process wraps that output with a prefix, padding, a checksum and a suffix.
/// </summary>
internal sealed class PreviewSection : BinaryRecord8
{
    public override void ReadBody()
    {
        VerifyPayload();
        SetStream(ByteConverter.BitVectorFromBytes(GetPayload(), 0, default(int?)));
        SetPosition(128L);
        ObjectHeaderData header;
        int count = ReadCount();
        // The upper bound keeps the later copy of count + 4 bytes from byte 16 inside the payload,
        // since 16 + count + 4 is at most the payload length.
        if (count < 0 || count > GetPayload().Length - 20)
        {
            throw new System.IO.InvalidDataException("Preview section entry count does not fit the section data.");
        }

        // The end lies count * 8 - 8 positions past the point just after the count; for a count of
        // 10, that is 72 positions on.
        long end = GetPosition() + (long)count * 8 - 8L;
        byte[] crcData = new byte[count + 4];
        System.Array.Copy(GetPayload(), 16, crcData, 0, count + 4);
        while (GetPosition() < end)
        {
            header = new ObjectHeaderData();
            header.SetFirstCode(ReadShort());
            header.SetFourthCode(ReadShort());
            header.SetFirstLabel(ReadText());
            header.SetThirdLabel(ReadText());
            header.SetSecondLabel(ReadText());
            header.SetFourthFlag(ReadBit());
            header.SetFifthCode(ReadShort());
            GetHeader().Add(header);
        }

        // Jumps to position 128 + count * 8 + 32 whatever position the entry loop stopped at, so
        // entries that do not fill the region exactly do not shift the fields that follow.
        SetPosition(128 + count * 8 + 32);
        ReadShortFromHandle();
        Crc16Calculator crc = new Crc16Calculator();
        crc.UpdateChecksum(crcData, 0L, count + 4);
        byte[] trailer = new byte[16];
        for (int i = 0; i < 16; i++)
        {
            trailer[i] = ReadByteValue();
        }
    }

    public override void Process(BitWriter5 writer)
    {
        WritePrefix(writer);
        BitWriter5 body = new BitWriter5();
        Write(body);
        // The body is written to its own BitWriter5 first, so its padded length is known before
        // its bits are appended and the checksum is computed.
        long paddedLength = GetPaddedLength(body);
        reader.GetBuffer().AppendBits(body.GetWrittenBits());
        ComputeCrc(reader.GetBuffer(), paddedLength);
        WriteSuffix(body);
    }

    public override void Write(BitWriter5 writer)
    {
        // Fields are written in the exact order ReadBody reads them, so a change to either method
        // must be made to both.
        foreach (ObjectHeaderData header in GetHeader())
        {
            CompactShortCodec codes = new CompactShortCodec(writer);
            codes.WriteCompactShort(header.GetFirstCode());
            codes.WriteCompactShort(header.GetFourthCode());
            StringRecord labels = new StringRecord(writer, GetEncoding());
            labels.WriteString(header.GetFirstLabel());
            labels.WriteString(header.GetThirdLabel());
            labels.WriteString(header.GetSecondLabel());
            writer.WriteBit(header.GetFourthFlag());
            CompactShortCodec fifthCode = new CompactShortCodec(writer);
            fifthCode.WriteCompactShort(header.GetFifthCode());
        }
    }
}
