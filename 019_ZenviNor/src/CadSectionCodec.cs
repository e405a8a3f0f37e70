/*
 * Reads and writes a bit-level section of object header records. ReadBody skips a 128-bit prefix,
 * reads a count, a string-area size and per-record codes, takes three labels per record from a
 * separately decoded string area, then checks a CRC-16 over the payload and sets the ready flag on
 * a match. Process writes the same layout, leaving placeholder sizes, writing records through
 * Write and labels through WriteLabels, then patches both sizes and stores the checksum through
 * ComputeCrc. The record count is stored offset by 500 in both directions.
 */
using System;

/// <summary>
/// Reads and writes a section of named object records with a checksum.
/// </summary>
internal sealed class CadSectionCodec : BinaryRecord8
{
    /// <summary>
    /// Holds the decoded strings; record i takes entries 3i, 3i+1 and 3i+2.
    /// </summary>
    private readonly CompressedDataBuffer m_stringBuffer;
    /// <summary>
    /// False until ReadBody finds the stored checksum equal to the computed one; SetReady can also
    /// set it directly.
    /// </summary>
    private bool m_isThumbnailDataValid;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadSectionCodec" /> class.
    /// </summary>
    /// <param name="data">Data to parse.</param>
    /// <param name="objects">Object list to process.</param>
    /// <param name="dimensionData">Section settings.</param>
    public CadSectionCodec(byte[] data, DwgObjectList objects, DimensionData dimensionData) : base(data, objects, dimensionData)
    {
        m_stringBuffer = new CompressedDataBuffer();
    }

    public bool IsReady()
    {
        return m_isThumbnailDataValid;
    }

    public void SetReady(bool value)
    {
        m_isThumbnailDataValid = value;
    }

    /// <inheritdoc/>
    public override void ReadBody()
    {
        VerifyPayload();
        SetStream(ByteConverter.BitVectorFromBytes(GetPayload(), 0, null));
        // Bit 128, byte 16 of the payload, is where the counted data begins; the CRC range below
        // starts at the same byte.
        SetPosition(128L);

        int count = ReadCount();
        // limit marks the position before the string size is read; adding size − 1 points at the
        // bit that flags whether a string area exists.
        long limit = GetPosition();
        int stringDataSize = ReadCount();
        limit += stringDataSize - 1;

        // Strings are decoded only when that bit lies within the stream and is set; otherwise the
        // buffer is never opened.
        if (limit < GetStream().GetLength())
        {
            if (GetStream()[limit])
            {
                m_stringBuffer.Open(GetStream(), limit, GetEncoding());
                m_stringBuffer.ReadStrings();
            }
        }

        int objectsCount = ReadInt();
        ReadBit();

        // The stored count is 499 more than the record count: 502 gives lastIndex 2 and three
        // records, matching Process, which writes Count − 1 + 500.
        int lastIndex = objectsCount - 500;
        for (int i = 0; i <= lastIndex; i++)
        {
            ObjectHeaderData header = new ObjectHeaderData();

            header.SetFirstCode(ReadShort());
            header.SetSecondCode(ReadShort());

            int k = i * 3;

            // Labels come in first, third, second order, which WriteLabels reproduces.
            header.SetFirstLabel(m_stringBuffer[k]);
            header.SetThirdLabel(m_stringBuffer[1 + k]);
            header.SetSecondLabel(m_stringBuffer[2 + k]);

            header.SetFourthFlag(ReadBit());
            header.SetFifthCode(ReadShort());
            header.SetSixthValue(ReadInt());
            // These two fields are read as ints and truncated to short.
            header.SetFourthCode((short)ReadInt());
            header.SetSeventhCode((short)ReadInt());

            // Two further ints per record are read and dropped; Write emits two zeros in their
            // place.
            ReadInt();
            ReadInt();

            GetHeader().Add(header);
        }

        byte[] payload = GetPayload();
        // count + 4 bytes starting at byte 16 must fit in the payload, hence count ≤ Length − 20;
        // a 100-byte payload allows count up to 80.
        if (count >= 0 && payload != null && count <= payload.Length - 20)
        {
            byte[] crcData = new byte[count + 4];
            Array.Copy(payload, 16, crcData, 0, count + 4);

            // 128 + count·8 + 32 bits is byte 16 + count + 4, just past the checksummed bytes,
            // where the stored checksum is read.
            SetPosition(128 + count * 8 + 32);
            var storedCheckSum = (ushort)ReadShortFromHandle();

            Crc16Calculator crc = new Crc16Calculator();
            var checksum = crc.UpdateChecksum(crcData, 0L, count + 4);

            if (storedCheckSum == checksum)
            {
                SetReady(true);
            }
        }

        // Reading the 16 trailing bytes advances the stream past them; their values are not kept.
        byte[] trailer = new byte[16];
        for (int i = 0; i < 16; i++)
        {
            trailer[i] = ReadByteValue();
        }
    }

    /// <inheritdoc/>
    public override void Write(BitWriter5 writer)
    {
        // Field order and encodings mirror ReadBody's per-record reads, with the labels left to
        // WriteLabels.
        for (int i = 0; i < GetHeader().Count; i++)
        {
            ObjectHeaderData item = GetHeader()[i];

            var codes = new CompactShortCodec(writer);
            codes.WriteCompactShort(item.GetFirstCode());
            codes.WriteCompactShort(item.GetSecondCode());

            writer.WriteBit(item.GetFourthFlag());

            var fifthCode = new CompactShortCodec(writer);
            fifthCode.WriteCompactShort(item.GetFifthCode());

            var sixthValue = new BitStreamCodec(writer);
            sixthValue.WriteVarInt(item.GetSixthValue());

            var tailCodes = new BitStreamCodec(writer);
            tailCodes.WriteVarInt(item.GetFourthCode());
            tailCodes.WriteVarInt(item.GetSeventhCode());

            var reserved = new BitStreamCodec(writer);
            reserved.WriteVarInt(0);
            reserved.WriteVarInt(0);
        }
    }

    /// <inheritdoc/>
    public override void Process(BitWriter5 writer)
    {
        // From here on writer is the reader's bit writer, so the argument passed in is not written
        // to.
        writer = reader.GetBitWriter();
        WritePrefix(writer);

        long dataStart = reader.GetBitWriter().GetPosition();
        // Placeholder for the total data size, patched once the records and strings are written.
        reader.WriteRawLong(0L);

        long sizePosition = reader.GetBitWriter().GetPosition();
        // Placeholder for the string-area size that ReadBody reads back.
        reader.WriteRawLong(0L);

        // The short cast keeps 16 bits, so the stored value round-trips only while Count + 499
        // fits in a short.
        int lastIndex = (short)(GetHeader().Count - 1 + 500);
        reader.WriteRawInt(lastIndex);
        reader.WriteFlag(true);

        Write(reader.GetBitWriter());

        // Bits written after the 32-bit field, rounded up to whole bytes: 77 bits give 10 bytes.
        long dataSize = reader.GetBitWriter().GetPosition() - dataStart - 32L;
        dataSize = dataSize % 8L != 0L ? dataSize / 8L + 1L : dataSize / 8L;

        long stringsStart = writer.GetPosition();

        // Labels are built in a separate writer and then appended.
        var stringsWriter = new BitWriter5();
        WriteLabels(stringsWriter);
        writer.AppendBits(stringsWriter.GetWrittenBits());

        long stringsEnd = writer.GetPosition();

        writer.SetPosition(sizePosition);
        // Patches the string-size field; ReadBody adds this value minus one to its position to
        // find the flag bit.
        reader.WriteRawLong(stringsEnd - dataStart - 31L);
        writer.SetPosition(stringsEnd);

        long stringsSize = (stringsEnd - stringsStart) / 8L;
        if ((stringsEnd - stringsStart) % 8L != 0L)
        {
            stringsSize++;
        }

        dataSize += stringsSize;

        reader.GetBitWriter().SetPosition(dataStart);
        reader.WriteRawLong(dataSize);
        reader.GetBitWriter().SetPosition(stringsEnd);
        // Sets the bit ReadBody tests before decoding strings.
        reader.GetBitWriter().WriteBit(true);

        // Uses the final dataSize, so it runs only after both sizes are settled.
        ComputeCrc(reader.GetBitWriter(), dataSize);

        WriteSuffix(writer);

        reader.WriteRawLong(0L);
        reader.WriteRawLong(0L);
    }

    private void WriteLabels(BitWriter5 writer)
    {
        // Size is measured in bits from where this call starts writing.
        long start = writer.GetPosition();

        foreach (ObjectHeaderData item in GetHeader())
        {
            var record = new StringRecord(writer);
            record.WriteUnicodeString(item.GetFirstLabel());
            record.WriteUnicodeString(item.GetThirdLabel());
            record.WriteUnicodeString(item.GetSecondLabel());
        }

        long size = writer.GetPosition() - start;

        // Sizes above 32767 take two shorts: the low 16 bits with bit 15 forced on, then size >>
        // 15. Example: 70000 writes 37232, then 2.
        if (size > 32767L)
        {
            short high = (short)(size >> 15);
            size &= 65535L;
            size |= 32768L;

            var longSize = new ShortStreamAccessor(writer);
            longSize.WriteShort((short)size, true);
            longSize.WriteShort(high, true);
            return;
        }

        // Otherwise a single short holds the size.
        var shortSize = new ShortStreamAccessor(writer);
        shortSize.WriteShort((short)size, true);
    }

    /// <inheritdoc/>
    public override ushort ComputeCrc(BitWriter5 writer, long dataSize)
    {
        Crc16Calculator crc = new Crc16Calculator();

        byte[] data = ByteConverter.ToByteArray(writer.GetWrittenBits(), 0L);
        // Covers dataSize + 4 bytes from byte 16, the same range ReadBody checks.
        ushort checksum = crc.UpdateChecksum(data, 16L, dataSize + 4L);

        // The checksum is stored at bit 128 + dataSize·8 + 31.
        reader.GetBitWriter().SetPosition(128L + dataSize * 8L + 32L - 1L);
        reader.WriteRawShort((short)checksum);

        return checksum;
    }
}
