/*
 * Reads and writes a page table payload made of a byte count, a highest object number and one
 * header entry per object, followed by a CRC-16 and 16 trailing bytes. ReadBody wraps the payload
 * in a bit buffer, starts at bit 128 (byte 16) and rebuilds the header list. It then checks the
 * stored CRC against one computed over the counted bytes. Process writes the same layout, with the
 * byte length written first as a placeholder and patched in once the entries have been written.
 */
using System;
using ZenviNor;

internal sealed class PageTableReader : BinaryRecord8 {
	private bool checksumValid;
		
	public bool IsChecksumValid() {
		return checksumValid;
	}
		
	public override void ReadBody() {
		// Cleared first so that a mismatch, or an exception thrown partway through, leaves the
		// checksum reported as invalid.
		checksumValid = false; 
		VerifyPayload();
						
		BitBuffer buffer = ByteConverter.BitVectorFromBytes(GetPayload(), 0, null);
		SetStream(buffer);
		SetPosition(128);
		var handlesSize = ReadCount();
		var fileOffset = GetPosition();

		// The highest object number minus 0x1F4 gives the last entry index, and the loop includes
		// it: 502 gives i = 0..2, three entries; anything below 500 gives none.
		var lastObject = ReadShort();
		ReadByteValue();
		ReadByteValue();
		ReadBit();
		fileOffset = (GetPosition() - fileOffset) / 8;
		if ((GetPosition() - fileOffset) % 8 > 0)
		{
			fileOffset++;
		}

		for (var i = 0; i <= lastObject - 0x1F4; i++)
		{
			var item = new ObjectHeaderData();
			item.SetFirstCode(ReadShort());
			item.SetSecondCode(ReadShort());
			item.SetFirstLabel(ReadText());
			item.SetFirstFlag(GetIsTruncated());
			item.SetThirdLabel(ReadText());
			item.SetThirdFlag(GetIsTruncated());
			item.SetSecondLabel(ReadText());
			item.SetSecondFlag(GetIsTruncated());
			item.SetFourthFlag(ReadBit());
			item.SetFifthCode(ReadShort());
			item.SetSixthValue(ReadInt());
			item.SetFourthCode(ReadShort());
			item.SetSeventhCode(ReadShort());
			ReadShort();
			ReadShort();
			GetHeader().Add(item);
		}

		var payloadLength = GetPayload().Length;
		// The counted bytes plus 4 more must fit after the 16-byte lead-in: a 100-byte payload
		// allows a handlesSize of at most 80.
		if (handlesSize < 0 || (long)handlesSize + 4 > (long)payloadLength - 16)
		{
			throw new ArgumentOutOfRangeException("handlesSize");
		}

		var bufCrc = new byte[handlesSize + 4];
		// Byte 16 is the same spot as bit 128, so the CRC covers exactly the counted region plus 4
		// bytes.
		Array.Copy(GetPayload(), 16, bufCrc, 0, handlesSize + 4);
		// Skips the counted bytes and 32 more bits to land on the stored CRC.
		SetPosition(128 + handlesSize * 8 + 32);

		var crcS = (ushort)ReadShortFromHandle();
		var crc16 = new Crc16Calculator();
		var crc = crc16.UpdateChecksum(bufCrc, 0, handlesSize + 4);
										
		if (crcS == crc) checksumValid = true;
									
		// Consumes the 16 bytes that follow the CRC so the stream position ends past them.
		var sentinel = new byte[16];
		for (var i = 0; i < sentinel.Length; i++)
		{
			sentinel[i] = ReadByteValue();
		}
	}

	public override void Process(BitWriter5 a) {
		WritePrefix(a);

		var handlesStartOffset = reader.GetBuffer().GetPosition();
		reader.WriteInt64(0L);
		// Inverse of the read loop bound: 3 entries give 502, which reads back as i = 0..2.
		var maxHandlesLength = (short)(GetHeader().Count - 1 + 0x1F4);
		reader.WriteSmallInt(maxHandlesLength);
		reader.WriteByte(0);
		reader.WriteByte(0);
		reader.WriteFlag(true);
		Write(reader.GetBuffer());
		var crcOffset = reader.GetBuffer().GetPosition();
		// Bits written after the placeholder, minus 32, rounded up to whole bytes: 100 bits gives
		// 12 bytes with 4 bits left over, so 13.
		var length = (((crcOffset - handlesStartOffset - 32 /* sentinel + CRC */) % 8 != 0)
			? (crcOffset - handlesStartOffset - 32) / 8 + 1
			: (crcOffset - handlesStartOffset - 32) / 8);
		// Jumps back to overwrite the zero placeholder with the real length, then returns to the
		// CRC position before computing it.
		reader.GetBuffer().SetPosition(handlesStartOffset);
		reader.WriteInt64(length);
		reader.GetBuffer().SetPosition(crcOffset);
        ComputeCrc(reader.GetBuffer(), length);
		WriteSuffix(a);

		reader.WriteInt64(0); // flags
		reader.WriteInt64(0); // unused
	}

	public override void Write(BitWriter5 a) {
		for (var i = 0; i < GetHeader().Count; i++)
		{
			var entry = GetHeader()[i];

			// Fields are written in the same order that ReadBody reads them; the two zero values
			// stand where the read skips two shorts.
			var shortCodec = new CompactShortCodec(a);
			shortCodec.WriteCompactShort(entry.GetFirstCode());
			shortCodec.WriteCompactShort(entry.GetSecondCode());
			var stringRecord = new StringRecord(a);
			stringRecord.WriteEncodedString(entry.GetFirstLabel(), entry.GetFirstFlag(), CodePages.Default);
			stringRecord.WriteEncodedString(entry.GetThirdLabel(), entry.GetThirdFlag(), CodePages.Default);
			stringRecord.WriteEncodedString(entry.GetSecondLabel(), entry.GetSecondFlag(), CodePages.Default);
			a.WriteBit(entry.GetFourthFlag());
			var fifthCodec = new CompactShortCodec(a);
			fifthCodec.WriteCompactShort(entry.GetFifthCode());
			var valueCodec = new BitStreamCodec(a);
			valueCodec.WriteVarInt(entry.GetSixthValue());
			var codeCodec = new CompactShortCodec(a);
			codeCodec.WriteCompactShort(entry.GetFourthCode());
			codeCodec.WriteCompactShort(entry.GetSeventhCode());
			var reservedCodec = new BitStreamCodec(a);
			reservedCodec.WriteVarInt(0);
			reservedCodec.WriteVarInt(0);
		}
	}
}
