/*
 * Reads typed records into a SectionCollection. A 398 record fills its header fields, each 411
 * record adds a ListenerHub holding a new FileMetadata, and a 403 record ends reading. Both
 * readers take the rest of the current record as bytes and parse it at fixed offsets.
 */
using System;

internal sealed class RecordReader4
{
	private SectionCollection sections;
	private int recordType;
	private byte[] buffer;
	private ByteSource source;
	internal RecordReader4(SectionCollection sections)
	{
		this.sections = sections;
	}
	internal void ReadRecords(ByteSource source)
	{
		this.source = source;
		while (true)
		{
			// Types other than 398, 403 and 411 are skipped, and the loop ends only on 403.
			this.recordType = source.Fill();
			switch (this.recordType)
			{
			case 398:
				this.ReadHeader();
				break;
			case 403:
				return;
			case 411:
				this.ReadMetadata();
				break;
			}
		}
	}
	private void ReadHeader()
	{
		this.buffer = this.source.ReadRemaining();
		int offset = 0;
		// Bit 1 of byte 0 can set isCompressed but never clears it.
		if ((this.buffer[offset] & 2) != 0)
		{
			this.sections.isCompressed = true;
		}
		// Byte 1 is skipped. The id fills bytes 2–17, the key 18–33, the count 34–37 and the
		// version 38–41.
		offset = 2;
		this.sections.sectionId = new byte[16];
		Array.Copy(this.buffer, offset, this.sections.sectionId, 0, 16);
		offset += 16;
		this.sections.sectionKey = new byte[16];
		Array.Copy(this.buffer, offset, this.sections.sectionKey, 0, 16);
		offset += 16;
		this.sections.sectionCount = BitConverter.ToInt32(this.buffer, offset);
		offset += 4;
		this.sections.majorVersion = BitConverter.ToInt32(this.buffer, offset);
		offset += 4;
		// A clear bit 0 of byte 42 means readable. Byte 43 is skipped before the timeout.
		this.sections.isReadable = ((this.buffer[offset] & 1) == 0);
		this.sections.isSigned = ((this.buffer[offset] & 2) != 0);
		offset += 2;
		this.sections.timeoutSeconds = BitConverter.ToInt16(this.buffer, offset);
	}
	internal static DateTime ReadDateTime(byte[] data, int offset)
	{
		// Reads a 16-bit year, then one byte each for month, day, hour, minute and second.
		// DateTime throws ArgumentOutOfRangeException on values such as month 0.
		return new DateTime((int)BitConverter.ToInt16(data, offset), (int)data[offset + 2], (int)data[offset + 3], (int)data[offset + 4], (int)data[offset + 5], (int)data[offset + 6]);
	}
	private void ReadMetadata()
	{
		ListenerHub hub = new ListenerHub(this.sections);
		this.sections.AddItem(hub);
		FileMetadata metadata = new FileMetadata();
		hub.items = metadata;
		this.buffer = this.source.ReadRemaining();
		int offset = 14;
		metadata.bgep = new byte[16];
		Array.Copy(this.buffer, offset, metadata.bgep, 0, 16);
		offset += 16;
		metadata.Timestamp = RecordReader4.ReadDateTime(this.buffer, offset);
		// Advances 8 bytes, although ReadDateTime reads 7.
		offset += 8;
		metadata.bges = BitConverter.ToInt16(this.buffer, offset);
		offset += 2;
		metadata.bger = BitConverter.ToInt32(this.buffer, offset);
		offset += 4;
		metadata.Offset = BitConverter.ToInt32(this.buffer, offset);
		offset += 4;
		metadata.bget = BinaryCodec.ReadBoundedString(this.buffer, offset);
		// Skips 4 bytes plus two per character, or just 4 when the string is null, so "ab"
		// consumes 8.
		offset += 4 + ((metadata.bget == null) ? 0 : (metadata.bget.Length * 2));
		metadata.bgex = BinaryCodec.ReadBoundedString(this.buffer, offset);
		offset += 4 + ((metadata.bgex == null) ? 0 : (metadata.bgex.Length * 2));
		int count = BitConverter.ToInt32(this.buffer, offset);
		offset += 4;
		// Rejects counts the remaining bytes cannot hold: with 10 bytes left, at most 5 two-byte
		// entries pass. A zero or negative count leaves Indices unassigned.
		if (count > (this.buffer.Length - offset) / 2)
		{
			throw new ArgumentOutOfRangeException("count");
		}
		if (count > 0)
		{
			metadata.Indices = new int[count];
			for (int i = 0; i < count; i++)
			{
				metadata.Indices[i] = (int)BitConverter.ToUInt16(this.buffer, offset);
				offset += 2;
			}
		}
		count = BitConverter.ToInt32(this.buffer, offset);
		offset += 4;
		// Same guard, with 4-byte entries.
		if (count > (this.buffer.Length - offset) / 4)
		{
			throw new ArgumentOutOfRangeException("count");
		}
		if (count > 0)
		{
			metadata.Offsets = new int[count];
			for (int i = 0; i < count; i++)
			{
				metadata.Offsets[i] = BitConverter.ToInt32(this.buffer, offset);
				offset += 4;
			}
		}
	}
}
